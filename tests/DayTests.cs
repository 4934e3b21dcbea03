/*
 * Plays the standard map through whole days by text commands and checks what the player sees once
 * a day ends. Each test writes its zones and starts play, with an optional setup callback that
 * runs before the level loads. It then sends interactions, clicks, waits and holds, and reads
 * texts, buttons and check marks back by object name. The tests cover the food counter, the
 * recap's buttons and hide toggle, the night that follows, the change or restart of zone, and each
 * panel's figures.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 6 to 11: the resource counter and the day's recap with its four panels.
/// </summary>
public class DayTests : GameTest
{
    // Coordinates of the standard map's interactables.
    private const string Tree = "interact 0 0", Wall = "interact 1 0", Pollution = "interact 2 0",
        FertileGround = "interact 0 1", CrewMember = "interact 1 1", ShipPiece = "interact 0 2";

    /// <summary>
    /// Reads each star's own active flag, so two lit stars out of three give true, true, false.
    /// </summary>
    private static bool[] Stars(RatingPanelInterface rating_panel) => System.Array.ConvertAll(rating_panel.stars, star => star.checkMark.activeSelf);

    [Fact]
    public void ResourceCounterShowsTheFoodAndPulsesBelowOnePerUnit()
    {
        // 3 food minus the 2 eaten by the map's two crew members leaves 1, which is below one per
        // unit, so the counter pulses; the fertile ground brings it to 3 and the pulse stops.
        Zone("0", StandardMap);
        Play(setup: () => host.gameSettings.startingFood = 3);
        Animator animator = Find<Animator>("animator");
        Assert.Equal(("03", false), (Text("countText"), animator.GetBool("IsPulsating")));

        Run("endday");
        Assert.Equal(("01", true), (Text("countText"), animator.GetBool("IsPulsating")));

        Run(FertileGround);
        Assert.Equal(("03", false), (Text("countText"), animator.GetBool("IsPulsating")));
    }

    [Fact]
    public void RecapOpensAtTheDaysEndHidesAndShowsAndNextDayStartsANewMorning()
    {
        Zone("0", StandardMap);
        Play();
        Run(Tree, "endday");
        Transform recap = GameObject.Find("Recap").transform;
        Assert.True(Find<Button>("nextDayButton").interactable);
        Assert.False(Find<Button>("nextLevelButton").interactable);
        Assert.Equal(("Next day", "Leave the planet"), (Text("nextDayText"), Text("nextLevelText")));

        // Each click toggles between the recap at y 0 over a half-opaque blocker and the recap at
        // y 80 over a clear one; the 1 s wait lets the move finish.
        Run("click hideButton", "wait 1");
        Assert.Equal((80, 0), (recap.position.y, Find<Image>("raycastBlocker").color.a));
        Run("click hideButton", "wait 1");
        Assert.Equal((0, 0.5f), (recap.position.y, Find<Image>("raycastBlocker").color.a));

        // Next day closes the recap, and each 0.1 s hold advances the night dialogue by one line;
        // after a further 3 s wait the morning cinematic has given way to the Morning phase.
        Run("click nextDayButton");
        Assert.Null(GameObject.Find("Recap"));
        Assert.Equal("Night falls, the crew gathers.", Text("dialogueText"));
        Run("hold 0.1");
        Assert.Equal("Tomorrow we work again.", Text("dialogueText"));
        Run("hold 0.1");
        Assert.Equal(GamePhase.MorningCinematic, GameManager.Instance.currentPhase);
        Run("wait 3");
        Assert.Equal(GamePhase.Morning, GameManager.Instance.currentPhase);

        Run("endday");
        Assert.NotNull(GameObject.Find("Recap"));
    }

    [Fact]
    public void NextLevelGoesToTheNextAreaOnceTheObjectivesAreMet()
    {
        Zone("0", StandardMap);
        Zone("1", Map("1"));
        Play();
        // Both objectives are met and zone 1 exists, so the button offers the next area; the 7 s
        // wait covers the fade and the load.
        Run(CrewMember, ShipPiece, "endday");
        Assert.Equal("Next area", Text("nextLevelText"));

        Run("click nextLevelButton", "wait 7");
        Assert.Equal(1, GameManager.Instance.currentZoneIndex);
        Assert.Equal(GamePhase.Morning, GameManager.Instance.currentPhase);
    }

    [Fact]
    public void NextLevelRestartsTheZoneWhenTheDayCannotGoOn()
    {
        Zone("0", StandardMap);
        Zone("1", Map("1"));
        // With no food the next day is blocked and the button restarts zone 0, so the tile loaded
        // before the restart reads as destroyed.
        Play(setup: () => host.gameSettings.startingFood = 0);
        Tile first_tile = TileAt(0, 0);
        Run("endday");
        Assert.False(Find<Button>("nextDayButton").interactable);
        Assert.Equal("Restart the zone", Text("nextLevelText"));

        Run("click nextLevelButton", "wait 7");
        Assert.Equal(0, GameManager.Instance.currentZoneIndex);
        Assert.False(first_tile);
    }

    [Fact]
    public void NextLevelLeavesThePlanetFromTheLastZone()
    {
        Zone("0", StandardMap);
        Play();
        Run(CrewMember, ShipPiece, "endday", "click nextLevelButton");
        Assert.True(host.hasQuit);
    }

    [Fact]
    public void OnboardingLevelsOfferBothButtonsAndTheNextArea()
    {
        // Onboarding keeps both buttons enabled even though no objective was met.
        Zone("0-onboarding", StandardMap);
        Zone("1", Map("1"));
        Play(use_onboarding: true);
        Run("endday");
        Assert.True(Find<Button>("nextDayButton").interactable);
        Assert.True(Find<Button>("nextLevelButton").interactable);
        Assert.Equal("Next area", Text("nextLevelText"));
    }

    [Fact]
    public void EcologicalRecapShowsEachSourceTheScoreTheImpactAndTheRating()
    {
        Zone("0", StandardMap);
        // The score adds previous 0, landing -2, tree -3, wall -2, pollution +5 and planted tree
        // +4 for a total of 2, worth two of three stars here; the impact texts only appear after
        // the short wait.
        Play(setup: () => host.gameSettings.ecologicalScorePerLevel = 1);
        Run(Tree, Wall, Pollution, FertileGround, "endday");

        Assert.Equal(("0", "-2", "-3", "Tree cut down (1)"), (Text("previousDayScoreAmountText"), Text("landingScoreAmountText"), Text("treesCutDownScoreAmountText"), Text("treesCutDownLabelText")));
        Assert.Equal(("-2", "+5", "+4", "2"), (Text("rocksDestroyedScoreAmountText"), Text("pollutionCleanedScoreAmountText"), Text("treesPlantedScoreAmountText"), Text("currentScoreAmountText")));
        Run("wait 0.1");
        Assert.Equal(("Blooming planet", "The planet welcomes the crew."), (Text("impactTitle"), Text("impactDescription")));
        Assert.Equal(new[] { true, true, false }, Stars(Find<RecapEcologicalImpactInterface>("EcologicalPanel").ratingPanel));
    }

    [Fact]
    public void EcologicalRecapHidesEmptyRowsAndReadsALossInPlural()
    {
        // Two trees cut give 2 × -3 = -6 with a plural label, and the landing's -2 makes -8; the
        // rocks row, with nothing destroyed, is not found and reads as null.
        Zone("0", Map("1 1 1", "5 5 0"));
        Play();
        Run("interact 0 0", "interact 1 0", "endday", "wait 0.1");

        Assert.Equal(("-6", "Trees cut down (2)", "-8"), (Text("treesCutDownScoreAmountText"), Text("treesCutDownLabelText"), Text("currentScoreAmountText")));
        Assert.Null(Text("rocksDestroyedScoreAmountText"));
        Assert.Equal(("Strained planet", "The planet suffers a little."), (Text("impactTitle"), Text("impactDescription")));
        Assert.Equal(new Color(0.8f, 0.2f, 0.2f), Find<TMPro.TMP_Text>("impactDescription").color);
    }

    [Fact]
    public void EfficiencyRecapShowsTheCrewTheTasksTheActivityAndTheRating()
    {
        Zone("0", StandardMap);
        Play();
        // Two crew members and one task are expected to read 50% and two stars, with the labels in
        // plural or singular by count.
        Run(Tree, "endday");

        Assert.Equal(("2", "crew members", "1", "task completed", "50%"), (Text("crewCountText"), Text("crewCountLabelText"), Text("tasksCompletedCountText"), Text("tasksCompletedCountLabelText"), Text("activityRateText")));
        Assert.Equal(new[] { true, true, false }, Stars(Find<RecapEfficiencyInterface>("EfficiencyPanel").ratingPanel));
    }

    [Fact]
    public void FoodRecapShowsTheMorningStockWhatWasObtainedAndEatenAndTheDaysLeft()
    {
        Zone("0", StandardMap);
        Play();
        // 10 + 3 from the tree and the fertile ground - 2 eaten = 11 of 20, shown as 5 days left.
        Run(Tree, FertileGround, "endday");

        Assert.Equal(("10", "+3", "-2"), (Text("previousDayFoodAmountText"), Text("obtainedFoodAmountText"), Text("consumedFoodAmountText")));
        Assert.Equal(("11/20", "5 days left"), (Text("remainingFoodAmountText"), Text("remainingDaysAvailable")));
    }

    [Fact]
    public void FoodRecapCountsTheDaysLeftWithoutAnyUnit()
    {
        Zone("0", StandardMap);
        // With no unit nothing is eaten, which shows as -0, and 10 food reads as 10 days left.
        Play(setup: () => CrewManager.Instance.availableUnitCount = 0);
        Run("endday");

        Assert.Equal(("-0", "10/20", "10 days left"), (Text("consumedFoodAmountText"), Text("remainingFoodAmountText"), Text("remainingDaysAvailable")));
    }

    [Fact]
    public void ObjectivesRecapNamesTheMissingCrewMemberAndTheShipPieceThenFindsThem()
    {
        Zone("0", StandardMap);
        Play();
        Run("endday");
        Assert.Equal(("Cyrielle is still missing", "The ship piece is still missing"), (Text("crewMemberText"), Text("shipPieceText")));
        RecapObjectiveInterface objectives = Find<RecapObjectiveInterface>("ObjectivePanel");
        Assert.False(objectives.crewMemberCheckBox.checkMark.activeSelf);

        // Next day, the two dialogue holds and the 3 s morning wait pass the night before the
        // objectives are found.
        Run("click nextDayButton", "hold 0.1", "hold 0.1", "wait 3", CrewMember, ShipPiece, "endday");
        Assert.Equal(("Cyrielle is back with the crew", "The ship piece is found"), (Text("crewMemberText"), Text("shipPieceText")));
        Assert.True(objectives.crewMemberCheckBox.checkMark.activeSelf && objectives.shipPieceCheckBox.checkMark.activeSelf);
    }
}
