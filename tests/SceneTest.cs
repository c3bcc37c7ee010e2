using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in keeps one active scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in an empty Prototype scene with no key held and reads the log lines written.
/// </summary>
public abstract class SceneTest
{
    protected readonly StringWriter log = new StringWriter();
    protected readonly StringWriter errors = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut(log);
        Console.SetError(errors);
        SceneManager.buildScenes = Prototype.buildScenes;
        SceneManager.LoadScene("Prototype");
        Engine.Frame();
    }

    protected static void Frames(int count, params KeyCode[] held)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(held);
        }
    }

    // The word leaves the target's trigger.
    protected static void Exit(Prototype scene, GameObject word)
    {
        scene.target.SendMessage("OnTriggerExit", word.GetComponent<Collider>());
    }

    // The player runs into the word.
    protected static void Touch(GameObject player, GameObject word)
    {
        player.SendMessage("OnCollisionEnter", new Collision(word, Vector3.left));
    }
}
