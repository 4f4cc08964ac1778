using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: reads input lines "frames [tokens]" from standard input or a file, runs the
/// frames and prints one status line of what the screen shows after each line.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        Scenes.Start("loader");
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Play(line);
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// Holds the line's keys ("space", "joystick_button_7", "mouse0") and axes ("Horizontal=-1")
    /// for its frames; "click:name" clicks that UI button on the first frame.
    /// </summary>
    public static void Play(string line)
    {
        string[] tokens = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        List<string> keys = new List<string>();
        Dictionary<string, float> axes = new Dictionary<string, float>();
        string click = null;
        foreach (string token in tokens.Skip(1))
        {
            string[] axis = token.Split('=');
            if (token.StartsWith("click:"))
                click = token.Substring("click:".Length);
            else if (axis.Length == 2)
                axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            else
                keys.Add(token.Replace('_', ' '));
        }
        Input.SetInput(keys, axes);
        int frames = int.Parse(tokens[0]);
        for (int i = 0; i < frames; i++)
        {
            UiButton.s_clicked = i == 0 ? click : null;
            Engine.Frame();
        }
        UiButton.s_clicked = null;
    }

    public static string Status()
    {
        string scene = SceneManager.GetActiveScene().name;
        List<string> parts = new List<string> { "frame " + Time.frameCount, scene };
        if (scene == "comics")
            parts.Add(string.Join(" ", new[] { "start comic", "end comic", "authors" }.Where(n => GameObject.Find(n))));
        GameObject player = GameObject.Find("player");
        if (scene != "game" || player == null || Dog.instance == null)
            return string.Join(" | ", parts);

        Transform ui = GameObject.Find("UI").transform;
        Dog dog = Dog.instance;
        Transform gameOver = ui.Find("game_over");
        parts.Add("hero " + player.transform.position);
        parts.Add("hearts " + ui.Find("hearts").GetComponentsInChildren<HeroHPHeart>().Count(h => !h.GetLost()));
        parts.Add("food " + ui.Find("drops/food").GetComponent<Text>().text);
        parts.Add("poo " + ui.Find("drops/poo").GetComponent<Text>().text);
        parts.Add(ui.Find("enemies_left").GetComponent<Text>().text);
        parts.Add(string.Format("dog {0} eat {1} poop {2} stroking {3} play {4} mood {5:0.#} face {6}",
            typeof(Dog).GetField("m_currentStateType", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dog),
            dog.needEat, dog.needPoop, dog.needStroking, dog.needPlay, dog.mood,
            ui.Find("dog_smile").Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf)?.name));
        if (gameOver.gameObject.activeSelf)
            parts.Add("GAME OVER " + string.Join(" ", gameOver.Find("fail_icons").Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)));
        return string.Join(" | ", parts);
    }
}
