/*
 * Loads TMX maps written for each test and checks where each terrain tile is placed and how
 * Tiled's flip and rotation bits turn it. It also checks which zone a new, continued or onboarding
 * game starts in, how LoadNextLevel fades, saves and goes through a zone's levels, and what the
 * grid queries return. Tiles are read back by map coordinates, and positions are compared within
 * 0.001.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1 to 3: starting a game, changing levels and the grid queries.
/// </summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// This is √3. The placements below put columns 2 × InRadius apart, shift odd rows by one
    /// InRadius and put rows 3 apart along -z, so (1,1) sits at x 3√3, z -3.
    /// </summary>
    private const float InRadius = 1.7320508f;

    [Fact]
    public void NewGameLoadsALevelOfTheFirstZoneWithEachElementInPlace()
    {
        // Ground flipped horizontally and rotated 60°, flipped vertically, both flips and rotated
        // 120°, an unknown id, an empty cell; a boulder and a tree on top.
        Zone("0-onboarding", Map("1"));
        // The flags sit in each id's top bits: 2684354561 is 1 plus bits 31 and 29, 1073741825 is
        // 1 plus bit 30, and 3489660929 is 1 plus bits 31, 30 and 28.
        Zone("1", Map("1 2684354561 1/1073741825 3489660929 99/0 1 1", "0 0 4/5 0 0/0 0 0"));
        bool level_loaded = false;
        Play(setup: () => LevelManager.Instance.LevelLoaded += _ => level_loaded = true);

        Assert.True(level_loaded);
        Assert.Equal(GamePhase.Morning, GameManager.Instance.currentPhase);
        Assert.Equal(1, GameManager.Instance.currentZoneIndex);
        // Without onboarding the game starts at zone 1, and the onboarding folder does not count
        // as zone 0.
        Assert.Null(LevelManager.Instance.GetZone(0));
        Assert.Equal(1, LevelManager.Instance.GetZone(1).zoneIndex);

        // A horizontal flip shows as -1 on x of the turned child's scale, and a vertical flip as
        // -1 on z.
        AssertPlaced(TileAt(1, 0), 2 * InRadius, 0, 60, new Vector3(-1, 1, 1));
        AssertPlaced(TileAt(0, 1), InRadius, -3, 0, new Vector3(1, 1, -1));
        AssertPlaced(TileAt(1, 1), 3 * InRadius, -3, 120, new Vector3(-1, 1, -1));
        // Id 99 matches no tile and gets the fallback; id 0 leaves the cell empty.
        Assert.Equal("FallbackTile", TileAt(2, 1).name);
        Assert.Null(TileAt(0, 2));
        Assert.Equal(0, LevelManager.Instance.GetObstacleTile(new Vector2Int(2, 0)).transform.position.y, 3);
        Assert.Equal(0, TileAt(0, 1).interactable.transform.position.y, 3);

        Vector4 bounds = LevelManager.Instance.currentLevelBounds;
        Assert.Equal(new[] { 0, 4 * InRadius, -6, 0 }, new[] { bounds.x, bounds.y, bounds.z, bounds.w }, new FloatComparer());
    }

    [Fact]
    public void ContinueStartsInTheSavedZoneAndOnboardingAtTheFirstZone()
    {
        Zone("0-onboarding", Map("1"));
        Zone("1", Map("1 1"));
        Zone("2", Map("1 1 1"));
        // The saved index is set before the load, so continuing starts in zone 2 even with
        // onboarding; the new game after it starts on the onboarding level.
        Play(continue_game: true, use_onboarding: true, setup: () => PlayerPrefs.SetInt("zoneIndex", 2));
        Assert.Equal(2, LevelManager.Instance.currentLoadedLevel.linkedZone.zoneIndex);

        Play(use_onboarding: true);
        Assert.True(LevelManager.Instance.isCurrentLevelOnboarding);
    }

    [Fact]
    public void NextLevelSavesFadesAndLoadsEveryLevelOfTheZoneBeforeRepeatingOne()
    {
        Zone("0", Map("1"), Map("1 1"), Map("1 1 1"));
        Zone("1", Map("1/1"));
        Play();
        CanvasGroup loading_screen = Find<CanvasGroup>("LoadingScreen");
        List<Level_ScriptableObject> levels = new() { LevelManager.Instance.currentLoadedLevel };
        // On each pass the loading screen is opaque after 1 s, and after 6 more the old tile is
        // destroyed and the screen is clear; three distinct levels afterwards show that none
        // repeated before all were used.
        for (int i = 0; i < 2; i++)
        {
            Tile previous_tile = TileAt(0, 0);
            LevelManager.Instance.LoadNextLevel(0);
            Run("wait 1");
            Assert.Equal(1, loading_screen.alpha);
            Run("wait 6");
            Assert.False(previous_tile);
            Assert.Equal(0, loading_screen.alpha);
            levels.Add(LevelManager.Instance.currentLoadedLevel);
        }
        Assert.Equal(3, levels.Distinct().Count());
        Assert.Equal(0, PlayerPrefs.GetInt("zoneIndex"));

        LevelManager.Instance.LoadNextLevel(1);
        Run("wait 7");
        Assert.Equal(1, GameManager.Instance.currentZoneIndex);
    }

    [Fact]
    public void GridQueriesAnswerFromTheLoadedLevel()
    {
        // A tree on ground and a tree on water, which cannot receive it.
        Zone("0", Map("1 1 1/1 2 1/1 1 1", "5 0 0/0 5 0/0 0 0"));
        List<(Vector2Int, bool)> initialized = new();
        Play(setup: () => LevelManager.Instance.InteractableInitialized += (interactable, tile, was_initialized) => initialized.Add((tile.mapCoordinates, was_initialized)));

        // The tree on water is reported as not initialized, and its tile keeps no interactable.
        Assert.Equal(new[] { (new Vector2Int(0, 0), true), (new Vector2Int(1, 1), false) }, initialized);
        Assert.Null(TileAt(1, 1).interactable);
        // A tile has six neighbours inside the map, four on the last row and two at the corner,
        // listed by row then column.
        Assert.Equal(new[] { (1, 0), (2, 0), (0, 1), (2, 1), (1, 2), (2, 2) }, Neighbours(1, 1));
        Assert.Equal(new[] { (0, 1), (1, 1), (0, 2), (2, 2) }, Neighbours(1, 2));
        Assert.Equal(new[] { (1, 0), (0, 1) }, Neighbours(0, 0));
        Assert.Null(TileAt(3, 0));
        Assert.Null(LevelManager.Instance.GetObstacleTile(new Vector2Int(0, -1)));
        // The point is 2 from the centres of both (0,0), which holds a tree, and (0,1); (0,1) is
        // the expected answer.
        Assert.Equal(TileAt(0, 1), LevelManager.Instance.GetClosestTileAvailable(TileAt(0, 0).transform.position + new Vector3(0, 0, -2)));
        Assert.True(LevelManager.Instance.DoesZoneExist(0));
        Assert.False(LevelManager.Instance.DoesZoneExist(1));
        Assert.Null(LevelManager.Instance.GetZone(1));
    }

    [Fact]
    public void TiledParserReadsEachLayerAndTheFourFlagBits()
    {
        // 4026531850 is 10 plus all four flag bits; terrainTiles holds one list per layer.
        TiledParser parser = new TiledParser(Map("1 2684354561", "0 4026531850"));

        Assert.Equal((2, 1, 2), (parser.terrainWidth, parser.terrainHeight, parser.terrainTiles.Count));
        TerrainTile rotated = parser.terrainTiles[0][1];
        Assert.Equal((1u, true, false, true, false), (rotated.tileIdentifier, rotated.flippedHorizontally, rotated.flippedVertically, rotated.hexagonalRotated60, rotated.hexagonalRotated120));
        TerrainTile flagged = parser.terrainTiles[1][1];
        Assert.Equal((10u, true, true, true, true), (flagged.tileIdentifier, flagged.flippedHorizontally, flagged.flippedVertically, flagged.hexagonalRotated60, flagged.hexagonalRotated120));
        Assert.Equal(0u, parser.terrainTiles[1][0].tileIdentifier);
    }

    private static IEnumerable<(int, int)> Neighbours(int x, int y) =>
        LevelManager.Instance.GetTileNeighbours(TileAt(x, y)).Select(tile => (tile.mapCoordinates.x, tile.mapCoordinates.y));

    private static void AssertPlaced(Tile tile, float x, float z, float rotation, Vector3 scale)
    {
        Assert.Equal(new[] { x, 0, z, rotation }, new[] { tile.transform.position.x, tile.transform.position.y, tile.transform.position.z, tile.transform.rotation.eulerAngles.y }, new FloatComparer());
        Assert.Equal(scale, tile.transformRotatedByTiled.localScale);
    }

    private class FloatComparer : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) => System.Math.Abs(a - b) < 0.001f;
        /// <summary>
        /// The hash is fixed because values that are equal within the tolerance must hash alike.
        /// </summary>
        public int GetHashCode(float value) => 0;
    }
}
