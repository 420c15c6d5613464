/*
 * Chases the target Transform on a NavMesh while hp is above zero, loops its sound, and sets the
 * attack trigger once within 1.75 units. FixedUpdate steers and animates on each physics step. Hit
 * lowers this enemy's hp. OnTriggerEnter lowers the hp of the FPSShoot found at Start and loads
 * the Replay scene when that hp reaches zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;


public class GalmeviaMove2 : MonoBehaviour
{
    Rigidbody rb;
    Animator anim;
    private NavMeshAgent agent;

    public Transform target;

    public float hp;

    const float animationTime = 0.1f;
    public ParticleSystem ps;

    FPSShoot player;

    PostProcessVolume volume;
    Camera cam;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();

        player = FindObjectOfType<FPSShoot>();

        cam = Camera.main;
        volume = Camera.main.GetComponent<PostProcessVolume>();
    }

    // Update is called once per frame
    void Update()
    {
            
    }
      private void FixedUpdate()
    {
        if (hp > 0)
        {
            AudioSource audio = GetComponent<AudioSource>();
            if (!audio.isPlaying)
            {
                audio.Play();
            }
            agent.SetDestination(target.position);
            // The agent faces along its path only while its x or z speed exceeds 0.2. A nearly
            // stopped agent turns to look at the target instead of snapping to the direction of a
            // tiny velocity.
            if ((Mathf.Abs(agent.velocity.x) > 0.2f) || (Mathf.Abs(agent.velocity.z) > 0.2f))
            {
                agent.transform.forward = agent.velocity.normalized;
            }
            else
            {
                agent.transform.LookAt(target);
            }
            // Current speed as a share of the agent's top speed, clamped to 0–1. For example, 1.75
            // of 3.5 gives 0.5, which the animator eases toward over 0.1 s.
            float speedPercent = Mathf.Clamp(agent.velocity.magnitude / agent.speed, 0, 1);
            anim.SetFloat("speedPercent", speedPercent, animationTime, Time.deltaTime);

            float dist = Vector3.Distance(transform.position, target.position);
            // A target 1.5 units away halts the agent by resetting the destination to its own
            // position, while one 2 units away keeps it chasing. The attack trigger is set again
            // on every physics step while it stays close.
            if (dist < 1.75f)
            {
                agent.SetDestination(agent.transform.position);
                agent.transform.LookAt(target);
                anim.SetFloat("speedPercent", 0, animationTime, Time.deltaTime);
                anim.SetTrigger("attack");
            }
        }
        else
        {
            agent.SetDestination(agent.transform.position);
        }
      }

    public void Hit()
    {
        hp--;
        ps.Play();

        // Death plays only on the call that brings hp to exactly zero.
        if (hp == 0)
        {
            anim.SetTrigger("death");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only a living enemy touching a collider tagged Player costs the player one hp, and the
        // player's hp never drops below zero here.
        if (hp > 0 && other.CompareTag("Player"))
        {
            Debug.Log("cop");
            if (player.hp > 0)
            {
                player.hp--;
            }
            if (player.hp == 0)
            {
                Debug.Log("mort");
                SceneManager.LoadScene("Replay");
            }
        }
    }
}
