/*
 * Builds each level from Tiled map data: it parses the level, starts one coroutine per cell that
 * loads the cell's prefab through Addressables and places it on a pointy-top hex grid, then waits
 * for every load before initializing the spawned elements, scanning the pathfinding graph and
 * raising LevelLoaded and LateLevelLoaded. The tiles and _obstacles grids, the spawned list and
 * the asset handles are shared state rebuilt on each load and emptied by ClearCurrentLevel. Zones
 * are read from Addressables once at bootstrap, levels within a zone are played in shuffled order,
 * and LoadNextLevel fades out, clears the old level and loads the next one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Pathfinding;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using Random = UnityEngine.Random;

public class LevelManager : Singleton<LevelManager>
{
	#region Variables
	/*----------------------------------------
	 *	VARIABLES
	 *---------------------------------------*/
	#region Settings
	[Header("Settings")]
	[Tooltip("Diameter of a tile (m)")]
	public float tileDiameter = 4f;

	/// <summary>
	/// Length in seconds of each drop or rise tween in the level transitions.
	/// </summary>
	public float transitionMoveDuration = 1f;
	/// <summary>
	/// New elements spawn this far below the grid and rise by its negation, and cleared elements
	/// sink to this absolute height. With -10 they start at y -10 and tween up to y 0.
	/// </summary>
	public float yTransitionOffset = -10f;
	#endregion
	
	#region References
	[Header("References")]
	public GameSettings_ScriptableObject gameSettings;
	/// <summary>
	/// A Tiled tile identifier n maps to element n - 1. Identifier 0 means an empty cell, and
	/// identifiers past the end use tilePrefabFallback.
	/// </summary>
	[Tooltip("Tiled->Prefab translation table")]
	public AssetReference[] tilesetToAssetReferences;
	[Tooltip("Fallback if ID is unknown")]
	public Tile tilePrefabFallback;
	#endregion
	
	#region Delegates
	/*----------------------------------------
	 *	DELEGATES
	 *---------------------------------------*/
	public delegate void InteractableTileBoolHandler(InteractableBase interactable, Tile tile, bool was_initialized);
	#endregion

	#region Events
	/*----------------------------------------
	 *	EVENTS
	 *---------------------------------------*/
	public delegate void LevelScriptableHandler(Level_ScriptableObject level_scriptable);
	public event LevelScriptableHandler LevelStartedLoading;
	public event LevelScriptableHandler LevelLoaded;
	public event LevelScriptableHandler LateLevelLoaded;
	/// <summary>
	/// Raised through InvokeInteractableInitialized, so code outside this class can notify
	/// listeners that an interactable was set up on a tile.
	/// </summary>
	public event InteractableTileBoolHandler InteractableInitialized;
	#endregion

	#region Properties
	/*----------------------------------------
	 *	PROPERTIES
	 *---------------------------------------*/
	public Tile[,] tiles { get; private set; }
	/// <summary>
	/// Grid of obstacles parallel to tiles, sized from the same map width and height and indexed by
	/// the same map coordinates.
	/// </summary>
	private Obstacle[,] _obstacles;
	/// <summary>
	/// Holds (top z, right x, bottom z, left x) of the tile grid, set by SetLevelBounds once a
	/// level has finished spawning.
	/// </summary>
	public Vector4 currentLevelBounds { get; private set; }
	public Level_ScriptableObject currentLoadedLevel { get; private set; }
	#endregion

	#region Privates
	/*----------------------------------------
	 *	PRIVATES
	 *---------------------------------------*/
	private List<Zone_ScriptableObject> _zones = new();
	/// <summary>
	/// Levels of the current zone still to be played, in shuffled order; the next level loaded is
	/// always element 0.
	/// </summary>
	private List<Level_ScriptableObject> _currentShuffledLevels = new();
	private Transform _generatedLevelParent;
	/// <summary>
	/// Time.time at the start of LoadLevel, used to keep the loading phase at least waitDuration
	/// long before LevelLoaded fires.
	/// </summary>
	private float _timeLevelStartedLoading;
	/// <summary>
	/// Every element instantiated for the current level, tiles and others, in the order their spawn
	/// coroutines reached instantiation.
	/// </summary>
	private List<Spawnable> _spawnedElements = new();
	/// <summary>
	/// Asset loads started during spawning. PostGenerationCoroutine waits on all of them before
	/// initializing anything; ClearCurrentLevel releases them with the level.
	/// </summary>
	private readonly List<AsyncOperationHandle<GameObject>> _spawnableHandles = new List<AsyncOperationHandle<GameObject>>();
	/// <summary>
	/// Per-cell spawn coroutines of the level being loaded, kept so PostGenerationCoroutine can
	/// wait on each of them and then clear the list.
	/// </summary>
	private readonly List<Coroutine> _spawnCoroutines = new List<Coroutine>();
	#endregion
	#endregion

	#region Getters
	/*----------------------------------------
	 *	GETTERS
	 *---------------------------------------*/
	public bool DoesZoneExist(int zone_index) {
		// The null check skips the null entries inserted at the front of _zones for skipped
		// onboarding zones.
		return _zones.Exists(zone => zone && zone.zoneIndex == zone_index);
	}

	public Zone_ScriptableObject GetZone(int index) {
		// Existence is tested by zoneIndex, but the result is read by list position, so this
		// relies on positions in _zones lining up with zoneIndex values. The null padding at the
		// front of _zones shifts later zones by the number of skipped onboarding zones.
		if (!DoesZoneExist(index)) { return null; }
		return _zones[index];
	}

	/// <summary>
	/// Reads currentLoadedLevel, so it is only usable once LoadLevel has run.
	/// </summary>
	public bool isCurrentLevelOnboarding => currentLoadedLevel.linkedZone.IsOnBoarding();

	public Tile GetTerrainTile(Vector2Int coordinates) {
		// Out-of-range coordinates give null instead of throwing, which lets GetTileNeighbours
		// probe past the grid edges.
		if (coordinates.x < 0 || coordinates.y < 0 || coordinates.x >= tiles.GetLength(0) || coordinates.y >= tiles.GetLength(1)) {
			return null;
		}
		return tiles[coordinates.x, coordinates.y];
	}
	
	public Obstacle GetObstacleTile(Vector2Int coordinates) {
		if (coordinates.x < 0 || coordinates.y < 0 || coordinates.x >= _obstacles.GetLength(0) || coordinates.y >= _obstacles.GetLength(1)) {
			return null;
		}
		return _obstacles[coordinates.x, coordinates.y];
	}
	#endregion
	
	#region Public Methods
	/*----------------------------------------
	 *	PUBLIC METHODS
	 *---------------------------------------*/
	public void LoadNextLevel(int zone_index) {
		// Saving happens before the transition coroutine starts, so the save reflects the level
		// being left.
		SaveManager.Instance.Save();
		StartCoroutine(NextLevelTransitionCoroutine());

		IEnumerator NextLevelTransitionCoroutine() {
			TransitionManager.Instance.FadeToLoadingScreen(gameSettings.newLevelTransition.fadeInDuration);
			yield return new WaitForSeconds(gameSettings.newLevelTransition.fadeInDuration);
			// The old level is fully cleared, including the release of its asset handles, before
			// the next one starts loading.
			yield return ClearCurrentLevel();
			
			// If the shuffled list is empty, we re-shuffle it. When the game gets loaded, it will already be shuffled
			// thanks to BootstrapManager OnLoadFinalized
			_currentShuffledLevels.Remove(currentLoadedLevel);
			// Reshuffle when every level of the zone has been played or when moving to another
			// zone. Otherwise the next unplayed level of the current shuffle is used.
			if (_currentShuffledLevels.Count == 0 || currentLoadedLevel.linkedZone.zoneIndex != zone_index)
			{
				_currentShuffledLevels = GetShuffledLevelListForZone(zone_index);
			}
			
			LoadLevel(_currentShuffledLevels[0]);
		}
	}

	/// <summary>
	/// Scans the whole grid and returns null when no tile is empty and able to receive an
	/// interactable. Squared distances give the same ordering as distances without a square root.
	/// </summary>
	public Tile GetClosestTileAvailable(Vector3 position) {
		Tile closest_free_tile = null;
		float closest_magnitude = float.PositiveInfinity;
		
		foreach (Tile tile in tiles) {
			if (tile == null) { continue; }
			if (tile.interactable != null) { continue; }
			if (!tile.canReceiveInteractable) { continue; }

			float magnitude = (tile.transform.position - position).sqrMagnitude;
			if (magnitude < closest_magnitude) {
				closest_free_tile = tile;
				closest_magnitude = magnitude;
			}
		}

		return closest_free_tile;
	}

	public List<Tile> GetTileNeighbours(Tile tile) {
		Vector2Int tile_position = tile.mapCoordinates;
		// Odd rows are spawned shifted right by the tile in-radius. So the neighbours in the rows
		// above and below are at x and x+1 for odd rows and at x-1 and x for even rows. Example:
		// for (3,1) they are (3,0), (4,0), (3,2) and (4,2), plus (2,1) and (4,1) in the same row.
		bool is_ordinate_even = tile_position.y % 2 == 0;
		List<Tile> tile_neighbours = new ();
		if (!is_ordinate_even) {
			tile_neighbours.Add(GetTerrainTile(new Vector2Int(tile_position.x, tile_position.y - 1)));
			tile_neighbours.Add(GetTerrainTile(new Vector2Int(tile_position.x + 1, tile_position.y - 1)));
		}
		else {
			tile_neighbours.Add(GetTerrainTile(new Vector2Int(tile_position.x - 1, tile_position.y - 1)));
			tile_neighbours.Add(GetTerrainTile(new Vector2Int(tile_position.x, tile_position.y - 1)));
		}
		tile_neighbours.Add(GetTerrainTile(new Vector2Int(tile_position.x - 1, tile_position.y)));
		tile_neighbours.Add(GetTerrainTile(new Vector2Int(tile_position.x + 1, tile_position.y)));
		
		if (!is_ordinate_even) {
			tile_neighbours.Add(GetTerrainTile(new Vector2Int(tile_position.x, tile_position.y + 1)));
			tile_neighbours.Add(GetTerrainTile(new Vector2Int(tile_position.x + 1, tile_position.y + 1)));
		}
		else {
			tile_neighbours.Add(GetTerrainTile(new Vector2Int(tile_position.x - 1, tile_position.y + 1)));
			tile_neighbours.Add(GetTerrainTile(new Vector2Int(tile_position.x, tile_position.y + 1)));
		}
		
		// Cells off the grid or without a tile come back null and are dropped, so edge tiles have
		// fewer than six neighbours.
		tile_neighbours.RemoveAll(neighbour => neighbour == null);

		return tile_neighbours;
	}
	#endregion

	#region Setup
	/*----------------------------------------
	 *	PRIVATE METHODS : SETUP
	 *---------------------------------------*/

	private void SetLevelBounds() {
		// Must run after spawning finishes; each bound throws when the grid holds no tile at all.
		currentLevelBounds = new Vector4(GetTopBound(), GetRightBound(), GetBottomBound(), GetLeftBound());
	}
	
	/// <summary>
	/// Rows run toward negative z as y grows, so the first occupied row from y = 0 gives the
	/// largest z.
	/// </summary>
	private float GetTopBound() {
		for (int y = 0; y < tiles.GetLength(1); y++)
		{
			for (int x = 0; x < tiles.GetLength(0); x++)
			{
				if (!tiles[x, y]) { continue; }
				return tiles[x, y].transform.position.z;
			}
		}

		throw new Exception("No top bound was found");
	}
	
	/// <summary>
	/// Scans columns from the highest x down and takes the x position of the first tile found in
	/// that column.
	/// </summary>
	private float GetRightBound() {
		for (int x = tiles.GetLength(0) - 1; x >= 0; x--)
		{
			for (int y = 0; y < tiles.GetLength(1); y++)
			{
				if (!tiles[x, y]) { continue; }
				return tiles[x, y].transform.position.x;
			}
		}

		throw new Exception("No right bound was found");
	}
	
	/// <summary>
	/// Scans rows from the last y upward, giving the z of the deepest occupied row.
	/// </summary>
	private float GetBottomBound()
	{
		for (int y = tiles.GetLength(1) - 1; y >= 0; y--)
		{
			for (int x = 0; x < tiles.GetLength(0); x++)
			{
				if (!tiles[x, y]) { continue; }
				return tiles[x, y].transform.position.z;
			}
		}

		throw new Exception("No bottom bound was found");
	}
	
	private float GetLeftBound()
	{
		for (int x = 0; x < tiles.GetLength(0); x++)
		{
			for (int y = 0; y < tiles.GetLength(1); y++)
			{
				if (!tiles[x, y]) { continue; }
				return tiles[x, y].transform.position.x;
			}
		}

		throw new Exception("No left bound was found");
	}

	private IEnumerator ClearCurrentLevel() {
		// Nothing to clear before the first level has been generated.
		if (!_generatedLevelParent) { yield break; }

		if (!skipTransitions) {
			yield return AnimateDestroyedElements();
		}

		// Spawn points, the element list and the asset handles are dropped before the level root
		// is destroyed. Each handle recorded by SpawnPrefab is released once here.
		CrewManager.Instance.UnregisterAllSpawnPoints();
		_spawnedElements.Clear();
		_spawnableHandles.ForEach(handle => Addressables.Release(handle));
		_spawnableHandles.Clear();
		// Destroying the parent removes every spawned element, since all of them were instantiated
		// under it.
		Destroy(_generatedLevelParent.gameObject);
	}


	/// <summary>
	/// Non-tile elements sink first. Half a second later every tile sinks too, and the coroutine
	/// returns once the tile tweens have had transitionMoveDuration to finish.
	/// </summary>
	private IEnumerator AnimateDestroyedElements() {
		for (int i = _spawnedElements.Count - 1; i >= 0; i--) {
			if (_spawnedElements[i] is Tile) { continue; }

			_spawnedElements[i].transform.DOMoveY(yTransitionOffset, transitionMoveDuration);
		}

		yield return new WaitForSeconds(0.5f);

		for (int y = tiles.GetLength(1) - 1; y >= 0; y--) {
			for (int x = 0; x < tiles.GetLength(0); x++) {
				if (!tiles[x, y]) { continue; }
				tiles[x, y].transform.DOMoveY(yTransitionOffset, transitionMoveDuration);
			}
		}
		
		yield return new WaitForSeconds(transitionMoveDuration);
	}

	/// <summary>
	/// Maps a Tiled identifier to an index in tilesetToAssetReferences: -1 for an empty cell, -2
	/// for an unknown identifier. Example with 10 references: 1 gives 0, 10 gives 9 and 11 gives
	/// -2.
	/// </summary>
	private int GetPrefabIndex(uint identifier) {
		// 0 is reserved to indicate empty spaces
		if (identifier == 0) { return -1; }
		// identifier is unsigned and is at least 1 here, so the subtraction cannot wrap.
		if (identifier - 1 >= tilesetToAssetReferences.Length) { return -2; }
		return (int)identifier - 1;
	}
	#endregion

	#region Generation
	/*----------------------------------------
	 *	PRIVATE METHODS : GENERATION
	 *---------------------------------------*/

	private void BootstrapManager_OnLoadFinalized(Level_ScriptableObject level_scriptable, bool continue_game) {
		// Subscribed in Start. A null level means starting from the front of the shuffled list
		// prepared by FillZoneAndLevelArraysCoroutine.
		StartCoroutine(SetupLevelToPlayCoroutine());
		
		IEnumerator SetupLevelToPlayCoroutine() {
			// Zones must be loaded and ordered before any level list can be built from them.
			yield return FillZoneAndLevelArraysCoroutine(continue_game);

			// Normally we should already have a save at this point
			SaveManager.Instance.LoadGameplayData();
			
			if (!level_scriptable) {
				level_scriptable = _currentShuffledLevels[0];	
			}
			else {
				// A given level gets a fresh shuffle of its own zone, and LoadLevel then removes
				// that level from it.
				_currentShuffledLevels = GetShuffledLevelListForZone(level_scriptable.linkedZone.zoneIndex);
			}
			
			LoadLevel(level_scriptable);
		}
	}
	
	private void LoadLevel(Level_ScriptableObject level_scriptable) {
		_timeLevelStartedLoading = Time.time;
		currentLoadedLevel = level_scriptable;
		LevelStartedLoading?.Invoke(level_scriptable);

		// All generated elements are parented here, so ClearCurrentLevel can remove the level with
		// one Destroy.
		_generatedLevelParent = new GameObject("GeneratedLevelParent").transform;
		_generatedLevelParent.SetParent(transform);

		// Worked for the default tileDiameter of 4: side = 2, tile_in_radius ≈ 1.732 (half the
		// column spacing and the odd-row shift), tile_radius ≈ 3.464, and z_multiplier = √(4 − 3)
		// = 1, half a side. Columns are 3.464 m apart, and each row adds side + z_multiplier = 3 m
		// of depth.
		float side = tileDiameter / 2;
		// Pre-computing all "unit" offsets of a pointy-top hexagon
		float tile_in_radius = Mathf.Sqrt(3f) / 2f * side;                             // √3 / 2  * radius
		float tile_radius = Mathf.Sqrt(3f) * side;                                     // √3      * radius
		float z_multiplier = Mathf.Sqrt(side * side - (tile_radius / 2f) * (tile_radius / 2f));

		// Load all base map data and prepare Tile Prefab instance spawn
		TiledParser parser = new TiledParser(level_scriptable.data);

		// Both grids are reallocated for every level, sized from the parsed map.
		tiles = new Tile[parser.terrainWidth, parser.terrainHeight];
		_obstacles = new Obstacle[parser.terrainWidth, parser.terrainHeight];
		
		foreach(List<TerrainTile> layer in parser.terrainTiles) {
			// Each layer restarts its row offset at 0, so all layers share the same grid
			// positions.
			float z_offset = 0;
			
			for (int z = 0; z < parser.terrainHeight; z++) {
				for (int x = 0; x < parser.terrainWidth; x++) {
					// Layer data is stored row by row: cell (x, z) is at z * width + x. For
					// example, (2, 1) in a 10-wide map is index 12.
					int tileIndex = z * parser.terrainWidth + x;
					TerrainTile terrain_tile = layer[tileIndex];

					// Each cell loads on its own coroutine, so tiles finish in any order. Nothing
					// reads the grid until PostGenerationCoroutine has waited on every one of them.
					_spawnCoroutines.Add(StartCoroutine(SpawnPrefab(x, z, terrain_tile, tile_in_radius, side, z_offset)));
				}
				
				// z_offset is passed by value when each coroutine starts, so row z sees
				// −z·z_multiplier. With the default settings, row 2 sits at −2·2 − 2 = −6 m.
				z_offset += -z_multiplier;
			}
		}
		
		// End of tile's instantiation loop

		_currentShuffledLevels.Remove(level_scriptable);
		// LoadLevel returns before any tile exists; PostGenerationCoroutine does the remaining
		// setup once all spawns complete.
		StartCoroutine(PostGenerationCoroutine());
	}

	private IEnumerator SpawnPrefab(int x, int z, TerrainTile terrain_tile, float tile_in_radius, float side, float z_offset) {
		// Odd rows shift right by the in-radius so the hexagons interlock.
		float x_offset = z % 2 != 0 ? tile_in_radius : 0;
		int prefabIndex = GetPrefabIndex(terrain_tile.tileIdentifier);
		if (prefabIndex == -1) { yield break; } // Tile ID equals 0 means empty on the map

		Spawnable prefab_to_spawn = null;
		
		if (prefabIndex == -2) {
			// Unknown identifiers use the fallback prefab directly, with no asset load and no
			// handle to release.
			prefab_to_spawn = tilePrefabFallback;
			Debug.Log($"Failed to get tile {terrain_tile.tileIdentifier}");
		}
		else {
			var handle = Addressables.LoadAssetAsync<GameObject>(tilesetToAssetReferences[prefabIndex].RuntimeKey);
			// The handle is recorded before waiting, so PostGenerationCoroutine and
			// ClearCurrentLevel see it even while it is still loading.
			_spawnableHandles.Add(handle);
			
			while (!handle.IsDone) {
				yield return null;
			}
			
			// A failed or empty load leaves prefab_to_spawn null, and the cell is skipped.
			if (handle.Result) {
				prefab_to_spawn = handle.Result.GetComponent<Spawnable>();	
			}
		}

		if (prefab_to_spawn == null) { yield break; }

		// Each row steps -z·side plus the accumulated z_offset.
		Vector3 spawn_position = new Vector3(x * tile_in_radius * 2f + x_offset, 0f, -z * side + z_offset);
		// With transitions on, elements spawn below the grid and AnimateSpawnedElements raises
		// them. With skipTransitions they appear at y 0.
		if (!skipTransitions) {
			spawn_position += Vector3.up * yTransitionOffset;
		}
		Quaternion spawn_rotation = ComputeSpawnRotation(terrain_tile);
		Spawnable spawned = Instantiate(prefab_to_spawn, spawn_position, spawn_rotation, _generatedLevelParent);
		spawned.mapCoordinates = new Vector2Int(x, z);
		_spawnedElements.Add(spawned);

		// Only Tile and Obstacle instances go into a grid; other spawnables are tracked only in
		// _spawnedElements. Flip scaling goes on transformRotatedByTiled, not on the root.
		switch (spawned) {
			case Tile tile:
				tile.transformRotatedByTiled.localScale = ComputeSpawnScale(terrain_tile);
				tiles[x, z] = tile;
				break;

			case Obstacle obstacle:
				obstacle.transformRotatedByTiled.localScale = ComputeSpawnScale(terrain_tile);
				_obstacles[x, z] = obstacle;
				break;
		}
	}

	private IEnumerator PostGenerationCoroutine() {
		// Waits first for every asset load, then for every spawn coroutine, so no grid cell is
		// read before placement ends.
		yield return AddressablesHelper.WaitForHandles(_spawnableHandles);
		foreach (Coroutine spawn in _spawnCoroutines) { yield return spawn; }
		_spawnCoroutines.Clear();

		// Elements are initialized before they rise into place.
		InitializeSpawnedElements();

		if (!skipTransitions) {
			yield return AnimateSpawnedElements();
		}

		// Scanning after the rise lets the pathfinding graph see tiles at their final height.
		AstarPath.active.Scan();
		
		SetLevelBounds();
		
		GameManager.Instance.currentZoneIndex = currentLoadedLevel.linkedZone.zoneIndex;
		
		// Count Interactables
		ShowInteractablesCount();

		// Keeps the loading phase to at least waitDuration after LoadLevel started. If generation
		// took longer, no extra wait happens.
		while (Time.time < _timeLevelStartedLoading + GameManager.Instance.gameSettings.newLevelTransition.waitDuration) {
			yield return null;
		}

		// LevelLoaded subscribers all run before any LateLevelLoaded subscriber.
		LevelLoaded?.Invoke(currentLoadedLevel);
		LateLevelLoaded?.Invoke(currentLoadedLevel);
	}

	/// <summary>
	/// Logs, for four interactable kinds, the number present and that number times the matching
	/// score setting. Example: 3 pollution items at 10 points each logs "Pollution: 30 (3)".
	/// </summary>
	private void ShowInteractablesCount() {
		int pollutionCount = 0;
		foreach (var spawned in _spawnedElements) {
			if (spawned is InteractableDynamic dynamic && dynamic.interactableSO == gameSettings.interactablePollutionSO) {
				pollutionCount++;
			}
		}
		int wallCount = 0;
		foreach (var spawned in _spawnedElements) {
			if (spawned is InteractableDynamic dynamic && dynamic.interactableSO == gameSettings.interactableBreakableWallSO) {
				wallCount++;
			}
		}
		
		int treeCount = 0;
		foreach (var spawned in _spawnedElements) {
			if (spawned is InteractableDynamic dynamic && dynamic.interactableSO == gameSettings.interactableTreeSO) {
				treeCount++;
			}
		}
		
		int fertileGroundCount = 0;
		foreach (var spawned in _spawnedElements) {
			if (spawned is InteractableDynamic dynamic && dynamic.interactableSO == gameSettings.interactableFertileGroundSO) {
				fertileGroundCount++;
			}
		}
		Debug.Log($"Pollution: {(pollutionCount*gameSettings.pollutionCleanedScoreAmount)} ({pollutionCount})" 
		         +$" | Walls: {(wallCount * gameSettings.rockDestroyedScoreAmount)} ({wallCount})" 
		          +$" | Trees: {(treeCount * gameSettings.treeCutDownScoreAmount)} ({treeCount})"
		         +$" | Fertile Grounds: {(fertileGroundCount * gameSettings.treePlantedScoreAmount)} ({fertileGroundCount})");
	}

	/// <summary>
	/// Tiles are initialized in a first pass, so every tile is set up before any other element's
	/// Initialize runs.
	/// </summary>
	private void InitializeSpawnedElements() {
		// Init tiles first
		foreach (var spawned in _spawnedElements) {
			if (!(spawned is Tile)) { continue; }
			spawned.Initialize(spawned.mapCoordinates);
		}

		foreach (var spawned in _spawnedElements) {
			if (spawned is Tile) { continue; }
			spawned.Initialize(spawned.mapCoordinates);
		}
	}
	
	/// <summary>
	/// Reverse of AnimateDestroyedElements: tiles rise by −yTransitionOffset (10 m with the default
	/// −10), then half a second later the other elements follow.
	/// </summary>
	private IEnumerator AnimateSpawnedElements() {
		for(int y = 0; y < tiles.GetLength(1); y++) {
			for(int x = 0; x < tiles.GetLength(0); x++) {
				if (!tiles[x, y]) { continue;  }
				tiles[x, y].transform.DOMoveY(tiles[x, y].transform.position.y - yTransitionOffset, transitionMoveDuration);
			}
		}
		
		yield return new WaitForSeconds(0.5f);

		foreach (var spawned in _spawnedElements) {
			if (spawned is Tile) { continue; }
			spawned.transform.DOMoveY(spawned.transform.position.y - yTransitionOffset, transitionMoveDuration);
		}

		yield return new WaitForSeconds(transitionMoveDuration);
	}
	#endregion

	#region Random Helpers
	private IEnumerator FillZoneAndLevelArraysCoroutine(bool continue_game) {
		// Every Addressables location labelled "Zone" is loaded as a zone asset.
		var locations_handle = Addressables.LoadResourceLocationsAsync("Zone");
		while (!locations_handle.IsDone) { yield return null; }
		if (locations_handle.Result.Count == 0) {
			Debug.LogError("There is no addressable entry with the label \"Zone\".");
			yield break;
		}

		List<AsyncOperationHandle<Zone_ScriptableObject>> handles = new ();
		// Counts onboarding zones left out because onboarding is off; it is updated in the
		// Completed callbacks.
		int missing_onboarding_count = 0;
		foreach (IResourceLocation location in locations_handle.Result) {
			var zone_handle = Addressables.LoadAssetAsync<Zone_ScriptableObject>(location);
			zone_handle.Completed += _ => {
				// Onboarding zones (onBoarderIndex not -1) are kept only when onboarding is
				// enabled. The levels of each kept zone are initialized as it arrives.
				if (zone_handle.Result.onBoarderIndex == -1 || BootstrapManager.Instance.useOnBoarding) {
					_zones.Add(zone_handle.Result);
					zone_handle.Result.InitializeLevels();
				}
				if (zone_handle.Result.onBoarderIndex != -1 && !BootstrapManager.Instance.useOnBoarding) {
					missing_onboarding_count++;
				}
			};
			handles.Add(zone_handle);
		}

		yield return AddressablesHelper.WaitForHandles(handles);

		// Callbacks complete in any order, so zones are sorted by zoneIndex here, and then one
		// null per skipped zone is put at the front. Example: with zones 0 and 1 skipped and 2, 3
		// and 4 kept, the list becomes [null, null, 2, 3, 4].
		_zones = _zones.OrderBy(zone => zone.zoneIndex).ToList();
		for (int i = 0; i < missing_onboarding_count; i++) {
			_zones.Insert(0, null);
		}
		
		// Continue game
		if (continue_game) {
			GameManager.Instance.currentZoneIndex = SaveManager.Instance.LoadZoneIndex();
		}
		// Start game
		else {
			// Onboarding
			if (BootstrapManager.Instance.useOnBoarding) {
				GameManager.Instance.currentZoneIndex = _zones[0].zoneIndex; // Start at the beginning
			}
			else { 
				// missing_onboarding_count is the position of the first real zone after the null
				// padding.
				GameManager.Instance.currentZoneIndex = _zones[missing_onboarding_count].zoneIndex; // Start at the first non-onboarding zone	
			}
		}

		// Builds the first shuffle for whichever zone was chosen, ready for
		// BootstrapManager_OnLoadFinalized.
		_currentShuffledLevels = GetShuffledLevelListForZone(GameManager.Instance.currentZoneIndex);
		
		int levelscount = 0;
		foreach (var zone in _zones)
		{
			if (zone)
				levelscount += zone.levels.Length;
		}
		Debug.Log($"Levels : {levelscount}");
	}

	private List<Level_ScriptableObject> GetShuffledLevelListForZone(int zone_index) {
		// Copies the zone's levels into a new list, so shuffling does not reorder the zone's own
		// array.
		List<Level_ScriptableObject> list = new List<Level_ScriptableObject>(_zones[zone_index].levels);
		MathHelper.Shuffle(list);
		
		return list;
	}
	#endregion
	
	#region Static Methods
	/*----------------------------------------
	 *	STATIC METHODS
	 *---------------------------------------*/
	private static Quaternion ComputeSpawnRotation(TerrainTile terrain_tile) {
		Vector3 eulerRotation = Vector3.zero;
		// The rotation flags add up: both set gives 180 degrees around y.
		if (terrain_tile.hexagonalRotated60) {
			eulerRotation += new Vector3(0, 60, 0);
		}
		
		if (terrain_tile.hexagonalRotated120) {
			eulerRotation += new Vector3(0, 120, 0);
		}

		return Quaternion.Euler(eulerRotation);
	}
	
	private static Vector3 ComputeSpawnScale(TerrainTile terrain_tile) {
		Vector3 scale = Vector3.one;
		// A horizontal flip mirrors x and a vertical flip mirrors z. The last check makes both
		// flags mirror both axes; otherwise the vertical check would overwrite the x mirror.
		if (terrain_tile.flippedHorizontally) {
			scale = new Vector3(-1, 1, 1);
		}

		if (terrain_tile.flippedVertically) {
			scale = new Vector3(1, 1, -1);
		}

		if (terrain_tile.flippedVertically && terrain_tile.flippedHorizontally) {
			scale = new Vector3(-1, 1, -1);
		}
		
		return scale;
	}
	#endregion

	#region Event Handlers
	/*----------------------------------------
	 *	EVENT HANDLERS
	 *---------------------------------------*/
	public void InvokeInteractableInitialized(InteractableBase interactable, Tile tile, bool was_initialized) {
		// Events can only be invoked inside their declaring class, so other code raises
		// InteractableInitialized through this method.
		InteractableInitialized?.Invoke(interactable, tile, was_initialized);
	}
	#endregion

	#region Unity Methods
	/*----------------------------------------
	 *	UNITY METHODS
	 *---------------------------------------*/
	
	 [Space]
	 public bool skipTransitions;

	private void Start() {
		// Everything else here starts from this handler, which runs when BootstrapManager raises
		// LoadFinalized.
		BootstrapManager.Instance.LoadFinalized += BootstrapManager_OnLoadFinalized;
	}
	#endregion
}
