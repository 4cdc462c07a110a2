using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a new scene as the start builds it, with saved records of its own.
/// </summary>
public abstract class Scene
{
    protected Scene()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        Highscores.scoreUpgrades = 0;
        Program.Build();
    }

    protected static Player player => Get<Player>("player");

    protected static GameObject Find(string name) => Engine.objects.First(go => go.name == name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<TextMeshProUGUI>(name).text;
    protected static int Count(string name) => Engine.objects.Count(go => go.name == name);
    protected static int Count(string heard, string what) => Regex.Matches(heard, what).Count;
    protected static float Volume(string heard, string sound) => float.Parse(Regex.Match(heard, sound + " volume ([0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

    protected static void Put(string name, float x, float y)
    {
        Find(name).transform.position = new Vector3(x, y);
    }

    protected static float Bearing(Vector3 from, Vector3 to) => Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;

    /// <summary>
    /// Brings the cure to "island_home", as Cure hands it on once found.
    /// </summary>
    protected static void Win()
    {
        player.PlayerFoundCure();
        Put("player", 0f, 8f);
        Program.Play(1);
    }

    /// <summary>
    /// What the speaker played and the log said meanwhile.
    /// </summary>
    protected static string Heard(Action play)
    {
        var (output, error) = (Console.Out, Console.Error);
        var heard = new StringWriter();
        Console.SetOut(heard);
        Console.SetError(heard);
        try
        {
            play();
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
        }
        return heard.ToString();
    }
}
