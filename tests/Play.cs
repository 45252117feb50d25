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

    /// <summary>What the commands print on standard output.</summary>
    protected static string Printed(params string[] commands)
    {
        TextWriter before = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        try
        {
            Do(commands);
        }
        finally
        {
            System.Console.SetOut(before);
        }
        return output.ToString();
    }
}
