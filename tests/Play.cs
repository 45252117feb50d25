using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from wiped PlayerPrefs and a freshly loaded scene of the start.</summary>
public abstract class Play
{
    protected Play()
    {
        Scenes.Register();
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        (NewGameButtons.map_type, EnemyManager.wavetimes) = (0, 30);
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Run(command);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;
    protected static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

    protected static GameObject Player => Find("player");
    protected static Chat Chat => All<Chat>()[0];
    protected static NdMapGenerator Map => All<NdMapGenerator>()[0];

    /// <summary>The XP that the orbs on the ground are worth.</summary>
    protected static int XpOnTheGround()
    {
        int xp = 0;
        foreach (XpAI orb in All<XpAI>())
            xp += orb.name == "verybigxp(Clone)" ? 10 : orb.name == "bigxp(Clone)" ? 5 : 1;
        return xp;
    }

    /// <summary>Lets the run settle, removes what it spawned and, unless kept, stops the power shot.</summary>
    protected static void Quiet(bool keepShots = false)
    {
        Engine.Run(1);
        foreach (SpriteRenderer sprite in All<SpriteRenderer>())
            if (sprite.name.EndsWith("(Clone)"))
                Object.Destroy(sprite.gameObject);
        if (!keepShots)
            Object.Destroy(All<AttackController>()[0]);
        Engine.Step();
    }

    /// <summary>An active copy of a template, this far from the player.</summary>
    protected static GameObject Spawn(GameObject template, float dx, float dy)
    {
        GameObject copy = Object.Instantiate(template, Player.transform.position + new Vector3(dx, dy), Quaternion.identity);
        copy.SetActive(true);
        return copy;
    }

    /// <summary>Types a line into the chat and sends it; returns the chat's output.</summary>
    protected static string Say(string line)
    {
        Do("key Return", "type " + line, "key Return");
        return Text("chat output");
    }

    /// <summary>What the commands print on standard output.</summary>
    protected static string Printed(params string[] commands) => Captured(System.Console.Out, System.Console.SetOut, commands);

    /// <summary>What the commands log on standard error.</summary>
    protected static string Logged(params string[] commands) => Captured(System.Console.Error, System.Console.SetError, commands);

    static string Captured(TextWriter before, System.Action<TextWriter> redirect, string[] commands)
    {
        StringWriter output = new StringWriter();
        redirect(output);
        try
        {
            Do(commands);
        }
        finally
        {
            redirect(before);
        }
        return output.ToString();
    }
}
