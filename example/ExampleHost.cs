/*
 * Builds the game's scene in code and drives it from text commands. The constructor adds every
 * manager as a component under an inactive scene root. It then fills their references with
 * generated settings, zones read from .tmx files, tile prefabs and UI objects, and activates the
 * root last so that Awake and Start run on a complete scene. Execute turns each command into mouse
 * input or direct calls. Wait advances the player loop in FrameStep steps until the time is used
 * up or hasQuit is set.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Pathfinding;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Audio;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: builds the scene that the editor would hold, runs the player loop and
/// takes the player's input as commands.
/// </summary>
public class ExampleHost
{
    /// <summary>
    /// Thirty frames per simulated second. Wait converts durations into counts of this step, and
    /// click, hold and endday each add one step so that scripts can react.
    /// </summary>
    public const float FrameStep = 1f / 30f;

    /// <summary>Tileset ids (1, 2, …) of the tile prefabs, in order.</summary>
    private static readonly string[] TilesetPrefabs = { "Ground", "Water", "LandingSite", "Boulder", "Tree", "BreakableWall", "Pollution", "FertileGround", "CrewMember", "ShipPiece" };

    /// <summary>
    /// Ends both Wait and the read loop in Program. It is set by the quit command, or by
    /// Application.quitting, which Application.Quit raises when GameManager leaves the planet after
    /// the last zone.
    /// </summary>
    public bool hasQuit;
    public readonly GameSettings_ScriptableObject gameSettings = ScriptableObject.CreateInstance<GameSettings_ScriptableObject>();

    /// <summary>
    /// Root of every manager and UI object, activated only at the end of the constructor.
    /// </summary>
    private readonly Transform _scene;
    /// <summary>
    /// Root of the prefab templates; it is never activated.
    /// </summary>
    private readonly Transform _prefabs;

    /// <summary>
    /// Builds the scene from the LEVELS folder (one folder per zone, named by its index, with
    /// "-onboarding" for an onboarding zone, holding the zone's .tmx maps), inactive, then
    /// activates it as a loaded scene is.
    /// </summary>
    public ExampleHost(string levels_folder, bool continue_game = false, bool use_onboarding = false)
    {
        PlayerLoop.Reset();
        Application.quitting += () => hasQuit = true;
        _scene = new GameObject("Scene").transform;
        // While the root is inactive, components added below do not run Awake, so no manager
        // starts before its fields are filled.
        _scene.gameObject.SetActive(false);
        _prefabs = new GameObject("Prefabs").transform;
        _prefabs.gameObject.SetActive(false);

        // Each call makes a new asset, and GameManager and CrewManager compare these assets by
        // reference, so the six stay distinct even with equal contents. A tree gives 1 food,
        // fertile ground 2, the rest none.
        gameSettings.interactableTreeSO = Interactable(ResourceType.Food, 1);
        gameSettings.interactableBreakableWallSO = Interactable(ResourceType.Food, 0);
        gameSettings.interactablePollutionSO = Interactable(ResourceType.Food, 0);
        gameSettings.interactableFertileGroundSO = Interactable(ResourceType.Food, 2);
        gameSettings.interactableCrewMemberSO = Interactable(ResourceType.Food, 0);
        gameSettings.interactableShipPieceSO = Interactable(ResourceType.Food, 0);
        AddZones(levels_folder);

        // BootstrapManager reads these flags one frame after its Start, so setting them before
        // activation is enough.
        BootstrapManager bootstrap = Manager<BootstrapManager>();
        bootstrap.continueGame = continue_game;
        bootstrap.useOnBoarding = use_onboarding;
        // GameManager and LevelManager share this settings instance, whose interactable assets the
        // tile prefabs also receive.
        Manager<GameManager>().gameSettings = gameSettings;
        LevelManager level_manager = Manager<LevelManager>();
        level_manager.gameSettings = gameSettings;
        level_manager.tilePrefabFallback = Prefab<Tile>("FallbackTile", null);
        // The array index is the tileset id minus one: "Water" at index 1 is id 2.
        level_manager.tilesetToAssetReferences = TilesetPrefabs.Select(AddTilesetPrefab).ToArray();
        Manager<AstarPath>();
        Manager<SaveManager>();
        TransitionManager transition_manager = Manager<TransitionManager>();
        CrewManager crew_manager = Manager<CrewManager>();
        // Two units start available, and CrewManager adds one per crew member interacted with. The
        // roster holds four units, built by Unit(0) to Unit(3).
        crew_manager.availableUnitCount = 2;
        crew_manager.unitsSO = Enumerable.Range(0, 4).Select(Unit).ToArray();
        Manager<InteractableManager>();
        Manager<ScoreManager>();
        Manager<InGameUIManager>();
        DialogueManager dialogue_manager = Manager<DialogueManager>();
        // Two lines, each shown until a fresh click, so the evening dialogue takes two separate
        // presses.
        dialogue_manager.eveningDialogueLocalizationPaths = new[] { "Dialogue/Evening0", "Dialogue/Evening1" };
        Manager<CinematicManager>();
        Manager<InputManager>();
        Manager<AudioManager>().audioMixer = new AudioMixer();
        Manager<LocalizationCustomManager>().language = "English";

        // The UI parts below hang under this Canvas object, which is named "Canvas" because every
        // manager is named after its type.
        Transform canvas = Manager<Canvas>().transform;
        Resource_ScriptableObject food = ScriptableObject.CreateInstance<Resource_ScriptableObject>();
        // Wire fills the counter's child references; the resource asset is not a component, so it
        // is set afterwards.
        Wire(Add<ResourceInterface>("FoodCounter", canvas)).resourceSO = food;
        // The skip interface shares its object with a CanvasGroup added first, and Wire then fills
        // its other fields.
        Wire(Add<CanvasGroup>("SkipIcon", canvas).gameObject.AddComponent<SkipCinematicInterface>());
        transition_manager.loadingScreen = Add<CanvasGroup>("LoadingScreen", canvas);
        dialogue_manager.dialogueText = Add<TMP_Text>("dialogueText", canvas);
        // Hidden until DialogueCoroutine shows it, which also keeps it out of the show command's
        // list, since FindObjectsOfType skips inactive objects.
        dialogue_manager.dialogueText.gameObject.SetActive(false);
        AddSettingsMenu(canvas);
        AddRecap(canvas);

        _scene.gameObject.SetActive(true);
    }

    #region Player
    /// <summary>
    /// Runs one command: wait S, click NAME, slide NAME V, hold S, show, interact X Y, endday, quit.
    /// </summary>
    public void Execute(string command_line)
    {
        // Empty entries are dropped, so repeated spaces are fine. Program skips blank lines, so
        // words[0] exists, and a missing argument throws an exception that Program prints as an
        // error.
        string[] words = command_line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                Wait(Number(words[1]));
                break;
            case "click":
                // Find sees only active objects, so a button in a hidden menu cannot be clicked.
                Button button = Find<Button>(words[1]);
                if (button.interactable) { button.onClick.Invoke(); }
                else { Console.WriteLine($"{words[1]} is not interactable"); }
                Wait(FrameStep);
                break;
            case "slide":
                // Setting a different value raises onValueChanged, which reaches the settings
                // menu's volume handlers; no frame is run.
                Find<Slider>(words[1]).value = Number(words[2]);
                break;
            case "hold":
                // InputManager reads the button each frame: "hold 1" keeps it down for 30 frames,
                // and the extra frame after the release lets InputManager see the button up.
                Input.SetMouseButton(0, true);
                Wait(Number(words[1]));
                Input.SetMouseButton(0, false);
                Wait(FrameStep);
                break;
            case "show":
                foreach (TMP_Text text in Object.FindObjectsOfType<TMP_Text>()) { Console.WriteLine($"{text.name}: {text.text}"); }
                break;
            case "interact":
                // Coordinates are whole numbers. An empty cell, or a cell without a dynamic
                // interactable, only prints a message.
                Tile tile = LevelManager.Instance.GetTerrainTile(new Vector2Int(int.Parse(words[1]), int.Parse(words[2])));
                if (tile && tile.interactable is InteractableDynamic interactable) { InteractableManager.Instance.InvokeInteractableInteracted(interactable); }
                else { Console.WriteLine($"No interactable on {words[1]},{words[2]}"); }
                break;
            case "endday":
                GameManager.Instance.EndDay();
                // EndDay opens the recap by changing InGameUIManager's state, and the frame lets
                // scripts react to that change.
                Wait(FrameStep);
                break;
            case "quit":
                hasQuit = true;
                break;
            default:
                Console.WriteLine($"Unknown command: {command_line}");
                break;
        }
    }

    /// <summary>
    /// Runs frames for that long, or until the game quits.
    /// </summary>
    public void Wait(float seconds)
    {
        // The frame count is seconds / FrameStep, rounded, with a minimum of 1: 0.5 s runs 15
        // frames, and 0 s runs 1. hasQuit is checked before every frame, so a quit stops the wait
        // at once.
        for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds / FrameStep)) && !hasQuit; frame++)
        {
            PlayerLoop.RunFrame(FrameStep);
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses with a dot whatever the system's locale.
    /// </summary>
    private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// A missing object throws, so the caller of Execute can report it.
    /// </summary>
    private static T Find<T>(string name) => (GameObject.Find(name) ?? throw new ArgumentException($"No active object {name}")).GetComponent<T>();
    #endregion

    #region Scene
    private void AddSettingsMenu(Transform canvas)
    {
        SettingsInterface settings = Wire(Add<SettingsInterface>("SettingsMenu", canvas));
        // The settings button sits on the canvas, outside the menu, and opens the menu by
        // activating its object.
        Add<Button>("settingsButton", canvas).onClick.AddListener(() => settings.gameObject.SetActive(true));
        Add<Button>("languageButton", settings.transform).onClick.AddListener(settings.OnLanguageButtonClicked);
        Add<Button>("backButton", settings.transform).onClick.AddListener(settings.OnBackButtonClicked);
        // The slide command reaches these handlers through onValueChanged, for example "slide
        // masterVolumeSlider 0.5".
        settings.masterVolumeSlider.onValueChanged.AddListener(settings.OnMasterVolumeChanged);
        settings.musicVolumeSlider.onValueChanged.AddListener(settings.OnMusicVolumeChanged);
        settings.gameplayVolumeSlider.onValueChanged.AddListener(settings.OnGameplayVolumeChanged);
        settings.uiVolumeSlider.onValueChanged.AddListener(settings.OnUiVolumeChanged);
    }

    private void AddRecap(Transform canvas)
    {
        // Wire makes the recap's buttons, texts and panels, so the lines below can set and hook
        // them up.
        RecapInterface recap = Wire(Add<RecapInterface>("Recap", canvas));
        recap.nextDayLocalizationPath = "Recap/NextDay";
        recap.nextAreaLocalizationPath = "Recap/NextArea";
        recap.restartZoneLocalizationPath = "Recap/RestartZone";
        recap.leavePlanetLocalizationPath = "Recap/LeavePlanet";
        recap.topBar.rect = new Rect { height = 80 };
        recap.raycastBlocker.color = new Color(0, 0, 0, 0.5f);
        recap.hideTransitionDuration = 0.5f;
        recap.nextDayButton.onClick.AddListener(recap.OnNextDayButtonPressed);
        recap.nextLevelButton.onClick.AddListener(recap.OnNextLevelButtonPressed);
        Add<Button>("hideButton", recap.topBar).onClick.AddListener(recap.ToggleHideInterface);

        RecapEcologicalImpactInterface ecological = Wire(Add<RecapEcologicalImpactInterface>("EcologicalPanel", recap.transform));
        ecological.gameSettings = gameSettings;
        // The landing score has no label, so its row holds the amount text alone.
        Row(ecological.landingScoreAmountText);
        // Row returns the label, so the localization path is set on it.
        Row(ecological.treesCutDownScoreAmountText, ecological.treesCutDownLabelText).localizationPath = "Recap/TreesCutDown";
        Row(ecological.treesPlantedScoreAmountText, ecological.treesPlantedLabelText).localizationPath = "Recap/TreesPlanted";
        Row(ecological.rocksDestroyedScoreAmountText, ecological.rocksDestroyedLabelText).localizationPath = "Recap/RocksDestroyed";
        Row(ecological.pollutionCleanedScoreAmountText, ecological.pollutionCleanedLabelText).localizationPath = "Recap/PollutionCleaned";
        ecological.ecologicalImpactTitleLocalizationPath = "Recap/ImpactTitle";
        ecological.badEcologicalImpactLocalizationPath = "Recap/BadImpact";
        ecological.goodEcologicalImpactLocalizationPath = "Recap/GoodImpact";
        ecological.badEcologicalImpactColor = new Color(0.8f, 0.2f, 0.2f);
        ecological.goodEcologicalImpactColor = new Color(0.2f, 0.8f, 0.3f);
        AddStars(ecological.ratingPanel);

        RecapEfficiencyInterface efficiency = Wire(Add<RecapEfficiencyInterface>("EfficiencyPanel", recap.transform));
        efficiency.crewCountLabelText.localizationPath = "Recap/Crew";
        efficiency.tasksCompletedCountLabelText.localizationPath = "Recap/TasksCompleted";
        AddStars(efficiency.ratingPanel);

        RecapFoodInterface food = Wire(Add<RecapFoodInterface>("FoodPanel", recap.transform));
        food.obtainedFoodLabelText.localizationPath = "Recap/FoodObtained";
        food.consumedFoodLabelText.localizationPath = "Recap/FoodConsumed";
        food.remainingFoodLabelText.localizationPath = "Recap/FoodRemaining";
        food.remainingDaysAvailable.localizationPath = "Recap/DaysLeft";

        RecapObjectiveInterface objective = Wire(Add<RecapObjectiveInterface>("ObjectivePanel", recap.transform));
        Row(objective.crewMemberCheckBox, objective.crewMemberText);
        Row(objective.shipPieceCheckBox, objective.shipPieceText);
        objective.crewMemberFoundLocalizationPath = "Recap/CrewMemberFound";
        objective.crewMemberMissingLocalizationPath = "Recap/CrewMemberMissing";
        objective.shipPieceObtainedLocalizationPath = "Recap/ShipPieceFound";
        objective.shipPieceMissingLocalizationPath = "Recap/ShipPieceMissing";
    }

    private void AddStars(RatingPanelInterface rating_panel)
    {
        // One wired check box per rating point, named from Star0 upward: the default maxRating of
        // 3 gives Star0 to Star2, each with a checkMark child.
        rating_panel.stars = Enumerable.Range(0, gameSettings.maxRating)
            .Select(i => Wire(Add<CheckBoxInterface>($"Star{i}", rating_panel.transform)))
            .ToArray();
    }
    #endregion

    #region Assets
    private void AddZones(string levels_folder)
    {
        foreach (string folder in Directory.GetDirectories(levels_folder))
        {
            // The folder name is split on '-': "2-onboarding" gives zone 2 with onBoarderIndex 2,
            // and "3" gives zone 3 with onBoarderIndex -1. A non-numeric first part makes
            // int.Parse throw.
            string[] name = Path.GetFileName(folder).Split('-');
            Zone_ScriptableObject zone = ScriptableObject.CreateInstance<Zone_ScriptableObject>();
            zone.zoneIndex = int.Parse(name[0]);
            zone.onBoarderIndex = name.Contains("onboarding") ? zone.zoneIndex : -1;
            zone.landingScore = zone.IsOnBoarding() ? 0 : -2;
            // Maps are sorted by path, so a zone's levels keep the order of their file names. Each
            // level holds the file's full text and is named after the file without its extension.
            zone.levels = Directory.GetFiles(folder, "*.tmx").OrderBy(file => file).Select(file =>
            {
                Level_ScriptableObject level = ScriptableObject.CreateInstance<Level_ScriptableObject>();
                level.name = Path.GetFileNameWithoutExtension(file);
                level.data = File.ReadAllText(file);
                return level;
            }).ToArray();
            // Catalogued under the key "Zone{index}" with the label "Zone", for example "Zone2".
            Addressables.AddToCatalogue($"Zone{zone.zoneIndex}", zone, "Zone");
        }
    }

    private Interactable_ScriptableObject Interactable(ResourceType resource_type, int resource_amount)
    {
        Interactable_ScriptableObject interactable = ScriptableObject.CreateInstance<Interactable_ScriptableObject>();
        interactable.resourceType = resource_type;
        interactable.resourceAmount = resource_amount;
        return interactable;
    }

    /// <summary>
    /// Unit(0) is "Units/Name0" and feminine, Unit(1) is "Units/Name1" and masculine; even indexes
    /// are feminine.
    /// </summary>
    private Unit_ScriptableObject Unit(int index)
    {
        Unit_ScriptableObject unit = ScriptableObject.CreateInstance<Unit_ScriptableObject>();
        unit.nameLocalizationPath = $"Units/Name{index}";
        unit.gender = index % 2 == 0 ? GenderAndNumber.SingularFeminine : GenderAndNumber.SingularMasculine;
        return unit;
    }

    /// <summary>
    /// The prefab of a tileset id, in the addressables catalogue under its name. Its art is a blank
    /// placeholder.
    /// </summary>
    private AssetReference AddTilesetPrefab(string name)
    {
        // Water refuses interactables, which InteractableBase.Initialize checks, and the landing
        // site is a spawn point. The last arm covers every interactable, and its inner default
        // makes any other name a ship piece, which from TilesetPrefabs only "ShipPiece" reaches.
        Spawnable prefab = name switch
        {
            "Ground" => Prefab<Tile>(name, null),
            "Water" => Prefab<Tile>(name, tile => tile.canReceiveInteractable = false),
            "LandingSite" => Prefab<Tile>(name, tile => tile.isSpawnPoint = true),
            "Boulder" => Prefab<Obstacle>(name, null),
            _ => Prefab<InteractableDynamic>(name, interactable => interactable.interactableSO = name switch
            {
                "Tree" => gameSettings.interactableTreeSO,
                "BreakableWall" => gameSettings.interactableBreakableWallSO,
                "Pollution" => gameSettings.interactablePollutionSO,
                "FertileGround" => gameSettings.interactableFertileGroundSO,
                "CrewMember" => gameSettings.interactableCrewMemberSO,
                _ => gameSettings.interactableShipPieceSO
            })
        };
        // The catalogue key and the returned reference both use the name, so the reference points
        // at this prefab's key.
        Addressables.AddToCatalogue(name, prefab.gameObject);
        return new AssetReference(name);
    }

    private T Prefab<T>(string name, Action<T> setup) where T : Spawnable
    {
        T prefab = Add<T>(name, _prefabs);
        Transform model = new GameObject("Model").transform;
        model.SetParent(prefab.transform);
        // Model is the child that Tiled's rotation turns, for tiles and obstacles alike.
        if (prefab is Tile tile) { tile.transformRotatedByTiled = model; }
        if (prefab is Obstacle obstacle) { obstacle.transformRotatedByTiled = model; }
        setup?.Invoke(prefab);
        return prefab;
    }
    #endregion

    #region Inspector
    private static T Add<T>(string name, Transform parent) where T : Component => (T)Add(typeof(T), name, parent);

    /// <summary>
    /// Each manager is named after its type, for example "GameManager", and placed under the scene
    /// root.
    /// </summary>
    private T Manager<T>() where T : Component => Add<T>(typeof(T).Name, _scene);

    private static Component Add(Type type, string name, Transform parent)
    {
        // Every object gets a RectTransform, so UI and non-UI objects alike have one.
        GameObject game_object = new GameObject(name, typeof(RectTransform));
        game_object.transform.SetParent(parent);
        // Asking for RectTransform returns the one already made instead of adding a second.
        if (type == typeof(RectTransform)) { return game_object.transform; }
        // A LocalizedTMP gets its TMP_Text on the same object first.
        if (type == typeof(LocalizedTMP)) { game_object.AddComponent<TMP_Text>(); }
        return game_object.AddComponent(type);
    }

    /// <summary>
    /// Fills each empty component reference of the component with a new child object named after
    /// the field, as the scene's hierarchy holds them.
    /// </summary>
    private static T Wire<T>(T component) where T : Component
    {
        // Only public instance fields are filled, and fields that already hold a value keep it.
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(component) != null) { continue; }
            if (field.FieldType == typeof(GameObject))
            {
                // A GameObject field gets a bare child: CheckBoxInterface.checkMark becomes a
                // child named "checkMark".
                field.SetValue(component, Add<RectTransform>(field.Name, component.transform).gameObject);
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
            {
                // A component field gets a child with that component, which is wired in turn, so
                // nested interfaces get their parts too.
                field.SetValue(component, Wire(Add(field.FieldType, field.Name, component.transform)));
            }
        }
        return component;
    }

    /// <summary>
    /// Puts the parts under one row object, which the recap hides when it has nothing to show.
    /// </summary>
    private static T Row<T>(Component first_part, T last_part) where T : Component
    {
        // The row takes the first part's place under its parent and is named after it, for example
        // "crewMemberCheckBoxRow". The last part is returned so that the caller can set it.
        Transform row = Add<RectTransform>($"{first_part.name}Row", first_part.transform.parent);
        first_part.transform.SetParent(row);
        last_part.transform.SetParent(row);
        return last_part;
    }

    private static void Row(Component part) => Row<Component>(part, part);
    #endregion
}
