using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Writes the zones' maps, builds the example's scene on them and drives it as the player would.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Landing site, ground, ground / ground, ground, water / ground, ground, ground; on them a tree,
    /// a breakable wall, pollution, fertile ground, a crew member, a ship piece and a boulder.
    /// </summary>
    protected static readonly string StandardMap = Map("3 1 1/1 1 2/1 1 1", "5 6 7/8 9 0/10 4 0");

    protected ExampleHost host;
    private readonly DirectoryInfo _levels = Directory.CreateTempSubdirectory();

    /// <summary>
    /// A TMX map: each layer's rows separated by '/', its global tile ids by spaces.
    /// </summary>
    protected static string Map(params string[] layers)
    {
        string[] rows = layers[0].Split('/');
        return $"<map orientation=\"hexagonal\" width=\"{rows[0].Split(' ').Length}\" height=\"{rows.Length}\"><tileset firstgid=\"1\"/>"
            + string.Concat(layers.Select(layer => $"<layer><data encoding=\"csv\">{layer.Replace(' ', ',').Replace("/", ",\n")}</data></layer>"))
            + "</map>";
    }

    protected void Zone(string folder, params string[] maps)
    {
        DirectoryInfo zone = _levels.CreateSubdirectory(folder);
        for (int i = 0; i < maps.Length; i++) { File.WriteAllText(Path.Combine(zone.FullName, $"level{i}.tmx"), maps[i]); }
    }

    /// <summary>
    /// Builds the scene, lets the test set it up, then runs until the level is loaded.
    /// </summary>
    protected void Play(bool continue_game = false, bool use_onboarding = false, Action setup = null)
    {
        host = new ExampleHost(_levels.FullName, continue_game, use_onboarding);
        setup?.Invoke();
        Run("wait 4");
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands) { host.Execute(command); }
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Text(string name) => GameObject.Find(name)?.GetComponent<TMP_Text>().text;

    protected static Tile TileAt(int x, int y) => LevelManager.Instance.GetTerrainTile(new Vector2Int(x, y));

    public void Dispose() => _levels.Delete(true);
}
