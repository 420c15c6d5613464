using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's live objects and active scene are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the ten enemy scripts, over all ten, in the scene the start builds: the enemy at the
/// origin, the player 10 units away along -z.
/// </summary>
public class EnemyScriptTests
{
    /// <summary>
    /// Yields GalmeviaMove and GalmeviaMove1 to GalmeviaMove9, each wrapped in a one-element array,
    /// the row shape MemberData passes to a theory.
    /// </summary>
    public static IEnumerable<object[]> Scripts =>
        new[] { "GalmeviaMove" }.Concat(Enumerable.Range(1, 9).Select(i => "GalmeviaMove" + i))
            .Select(name => new object[] { name });

    static Level Started(string scriptName)
    {
        Level level = Level.Build(scriptName);
        // Sent directly rather than through Level.Deliver, so no audio or particles are stopped
        // between steps and each assertion sees what the messages themselves left.
        level.enemy.SendMessage("Start");
        return level;
    }

    [Theory, MemberData(nameof(Scripts))]
    public void ChasesFacingTargetOrTravel(string scriptName)
    {
        Level level = Started(scriptName);
        NavMeshAgent agent = level.enemy.GetComponent<NavMeshAgent>();

        level.enemy.SendMessage("FixedUpdate");
        Assert.Equal(level.player.transform.position, agent.destination);
        // The player sits at (0, 0, -10) and the enemy at the origin, so facing the target
        // normalizes (0, 0, -10) to (0, 0, -1).
        Assert.Equal(new Vector3(0, 0, -1), level.enemy.transform.forward);
        AudioSource audio = level.enemy.GetComponent<AudioSource>();
        Assert.True(audio.isPlaying);
        // Play resets time to 0, so finding 0.5 after the next step shows the clip was not
        // restarted.
        audio.time = 0.5f;

        agent.velocity = new Vector3(1.75f, 0, 0);
        level.enemy.SendMessage("FixedUpdate");
        Assert.Equal(0.5f, audio.time);
        Assert.Equal(new Vector3(1, 0, 0), level.enemy.transform.forward);
        // Expected as agent speed over NavMeshAgent's default speed: 1.75 / 3.5 = 0.5.
        Assert.Equal(0.5f, level.enemy.GetComponent<Animator>().GetFloat("speedPercent"));
    }

    // GalmeviaMove's reach is 1 unit, the nine others' 1.75: at 1.5 only the nine attack.
    [Theory, MemberData(nameof(Scripts))]
    public void AttacksOnlyInReach(string scriptName)
    {
        // At exactly the reach no attack is expected; at reach - 0.25 (0.75 or 1.5) one is.
        float reach = scriptName == "GalmeviaMove" ? 1f : 1.75f;

        Level level = StepWithPlayerAt(scriptName, reach);
        Animator anim = level.enemy.GetComponent<Animator>();
        Assert.False(anim.GetBool("attack"));
        Assert.Equal(level.player.transform.position, level.enemy.GetComponent<NavMeshAgent>().destination);
        Assert.Equal(0.5f, anim.GetFloat("speedPercent"));

        level = StepWithPlayerAt(scriptName, reach - 0.25f);
        anim = level.enemy.GetComponent<Animator>();
        Assert.True(anim.GetBool("attack"));
        // A destination equal to the enemy's own position means the enemy is expected to stop
        // chasing.
        Assert.Equal(level.enemy.transform.position, level.enemy.GetComponent<NavMeshAgent>().destination);
        Assert.Equal(new Vector3(0, 0, -1), level.enemy.transform.forward);
        Assert.Equal(0f, anim.GetFloat("speedPercent"));
    }

    // The agent moves along +x, so in reach only LookAt turns the enemy toward the player.
    static Level StepWithPlayerAt(string scriptName, float distance)
    {
        Level level = Started(scriptName);
        level.player.transform.position = new Vector3(0, 0, -distance);
        level.enemy.GetComponent<NavMeshAgent>().velocity = new Vector3(1.75f, 0, 0);
        level.enemy.SendMessage("FixedUpdate");
        return level;
    }

    [Theory, MemberData(nameof(Scripts))]
    public void HoldsStillAndHarmlessWhenDead(string scriptName)
    {
        Level level = Started(scriptName);
        level.script.hp = 0;
        // Moving the enemy off the origin lets the destination check tell staying put apart from
        // heading to the player.
        level.enemy.transform.position = new Vector3(5, 0, 0);

        level.enemy.SendMessage("FixedUpdate");
        Assert.Equal(new Vector3(5, 0, 0), level.enemy.GetComponent<NavMeshAgent>().destination);
        Assert.False(level.enemy.GetComponent<AudioSource>().isPlaying);

        level.enemy.SendMessage("OnTriggerEnter", level.player.GetComponent<Collider>());
        // Still the 3 that Level.Build gave the player.
        Assert.Equal(3f, level.player.GetComponent<FPSShoot>().hp);
    }

    [Theory, MemberData(nameof(Scripts))]
    public void HitsLowerHpAndDeathComesAtZero(string scriptName)
    {
        Level level = Started(scriptName);
        Animator anim = level.enemy.GetComponent<Animator>();
        level.script.hp = 2;

        level.enemy.SendMessage("Hit");
        // hp is read through dynamic, so the cast makes the comparison a float one against 1f.
        Assert.Equal(1f, (float)level.script.hp);
        Assert.True(level.enemy.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(anim.GetBool("death"));

        level.enemy.SendMessage("Hit");
        Assert.Equal(0f, (float)level.script.hp);
        Assert.True(anim.GetBool("death"));
    }

    [Theory, MemberData(nameof(Scripts))]
    public void TouchHurtsThePlayerAndSendsItToReplayAtZero(string scriptName)
    {
        Level level = Started(scriptName);
        FPSShoot player = level.player.GetComponent<FPSShoot>();
        Collider touch = level.player.GetComponent<Collider>();
        player.hp = 2;

        // A new GameObject keeps the Untagged tag, so this touch is expected to do nothing.
        level.enemy.SendMessage("OnTriggerEnter", new GameObject("Wall").AddComponent<Collider>());
        Assert.Equal(2f, player.hp);

        level.enemy.SendMessage("OnTriggerEnter", touch);
        Assert.Equal(1f, player.hp);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);

        level.enemy.SendMessage("OnTriggerEnter", touch);
        Assert.Equal(0f, player.hp);
        // The loaded scene clears the live objects, but the test still holds the player component
        // and can read its hp.
        Assert.Equal("Replay", SceneManager.GetActiveScene().name);

        level.enemy.SendMessage("OnTriggerEnter", touch);
        Assert.Equal(0f, player.hp);
    }
}
