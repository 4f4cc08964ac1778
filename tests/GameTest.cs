using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh world, fresh script statics (as a new play session) and a fixed
/// seed, and fails if a script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Console.SetError(TextWriter.Null);
        foreach (Type type in typeof(Player).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
        }
        UnityEngine.Random.InitState(1);
    }

    public void Dispose()
    {
        Assert.Equal(0, Engine.errors);
    }

    protected static void Play(string line) { Program.Play(line); }

    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

    protected static GameObject Find(string name) { return GameObject.Find(name); }

    /// <summary>
    /// Boots from the loader and goes through the menu and the start comic into the game scene.
    /// </summary>
    protected static void EnterGame()
    {
        Scenes.Start("loader");
        Play("2");
        Play("1 joystick_button_7");
        Play("1");
        Play("1 joystick_button_0");
        Assert.Equal("game", Scene);
    }

    /// <summary>
    /// Enters the game and waits until the hero and the dog have landed on the first platform.
    /// </summary>
    protected static void Land()
    {
        EnterGame();
        Until(() => !Camera.inFastFall && Dog.instance.GetComponent<Rigidbody2D>() == null);
    }

    protected static MyCamera Camera { get { return Find("Main Camera").GetComponent<MyCamera>(); } }

    protected static Transform Hero { get { return Find("player").transform; } }

    protected static Transform UI(string path) { return Find("UI").transform.Find(path); }

    protected static string Text(string path) { return UI(path).GetComponent<UnityEngine.UI.Text>().text; }

    protected static int StateId(GameObject go) { return go.GetComponent<Animator>().GetInteger("state_id"); }

    /// <summary>
    /// Runs frames, holding the tokens, until the condition holds, and fails if it never does.
    /// </summary>
    protected static void Until(Func<bool> condition, int maxFrames = 3000, string tokens = "")
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
            Play("1 " + tokens);
        Assert.True(condition(), "not reached in " + maxFrames + " frames");
    }
}
