using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the Unity engine's part for one enemy script: builds the level's scene, delivers the
/// engine's messages to the script and prints what came of each.
/// </summary>
public class Level
{
    public GameObject player;
    public GameObject enemy;
    // The enemy script. The ten are classes of their own, so their Inspector fields are set by name.
    public dynamic script;

    /// <summary>
    /// The scene as the level holds it, with the fields the Inspector sets: the enemy at the origin,
    /// the player 10 units away along -z.
    /// </summary>
    public static Level Build(string scriptName)
    {
        SceneManager.LoadScene("Level");
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<PostProcessVolume>();

        Level level = new Level();
        level.player = new GameObject("Player") { tag = "Player" };
        level.player.transform.position = new Vector3(0, 0, -10);
        level.player.AddComponent<Collider>();
        level.player.AddComponent<FPSShoot>().hp = 3;

        Type scriptType = typeof(FPSShoot).Assembly.GetType(scriptName)
            ?? throw new ArgumentException("No enemy script is named " + scriptName);
        level.enemy = new GameObject(scriptName);
        level.enemy.AddComponent<Rigidbody>();
        level.enemy.AddComponent<Animator>();
        level.enemy.AddComponent<NavMeshAgent>();
        level.enemy.AddComponent<AudioSource>();
        level.script = level.enemy.AddComponent(scriptType);
        level.script.target = level.player.transform;
        level.script.ps = level.enemy.AddComponent<ParticleSystem>();
        level.script.hp = 3;
        return level;
    }

    void Deliver(string what, string message, object value = null)
    {
        // The sound and the particles of the step before have ended.
        AudioSource audio = enemy.GetComponent<AudioSource>();
        ParticleSystem particles = enemy.GetComponent<ParticleSystem>();
        audio.Stop();
        particles.Stop();

        enemy.SendMessage(message, value);

        Animator anim = enemy.GetComponent<Animator>();
        Console.WriteLine($"{what}: destination {enemy.GetComponent<NavMeshAgent>().destination}, "
            + $"forward {enemy.transform.forward}, speedPercent {anim.GetFloat("speedPercent"):F2}, "
            + $"attack {anim.GetBool("attack")}, death {anim.GetBool("death")}, audio {audio.isPlaying}, "
            + $"particles {particles.isPlaying}, enemy hp {script.hp}, "
            + $"player hp {player.GetComponent<FPSShoot>().hp}, scene {SceneManager.GetActiveScene().name}");
    }

    static void Main(string[] args)
    {
        string scriptName = args.Length > 0 ? args[0] : "GalmeviaMove";
        Level level = Build(scriptName);
        NavMeshAgent agent = level.enemy.GetComponent<NavMeshAgent>();

        level.Deliver("Start", "Start");
        level.Deliver("FixedUpdate, player far, agent still", "FixedUpdate");
        agent.velocity = new Vector3(1.75f, 0, 0);
        level.Deliver("FixedUpdate, agent moving at (1.75, 0, 0)", "FixedUpdate");
        agent.velocity = new Vector3(0, 0, 0);
        level.player.transform.position = new Vector3(0, 0, -0.5f);
        level.Deliver("FixedUpdate, player in reach", "FixedUpdate");
        Collider wall = new GameObject("Wall").AddComponent<Collider>();
        level.Deliver("OnTriggerEnter, untagged collider", "OnTriggerEnter", wall);
        while (level.script.hp > 0)
        {
            level.Deliver("Hit", "Hit");
        }
        level.Deliver("FixedUpdate, dead", "FixedUpdate");
        level.Deliver("OnTriggerEnter, player, enemy dead", "OnTriggerEnter", level.player.GetComponent<Collider>());
        // A live enemy touches the player last, in the level built anew: at 0 hp Replay loads,
        // which ends the level's objects.
        level = Build(scriptName);
        level.Deliver("Start", "Start");
        FPSShoot player = level.player.GetComponent<FPSShoot>();
        while (player.hp > 0)
        {
            level.Deliver("OnTriggerEnter, player", "OnTriggerEnter", level.player.GetComponent<Collider>());
        }
    }
}
