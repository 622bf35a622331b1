/*
 * The map: the screen from progress, the pages, the level buttons with their
 * refusals, and the destinations.
 */
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the Map scene through Scene.Load and Scene.Run and checks what MapManager and its MapItem
/// buttons show and where they lead. Each test starts from fresh prefs set by the Map helper, so
/// the stored level, stars and policiLevel decide the expected texts, locks and pages. Commands run
/// in order and "wait" advances scene time. Timed steps, such as the delayed maps page and the
/// scene loads about two seconds after a choice, are therefore checked just before and just after
/// their moment. Results are read from MapManager fields, PlayerPrefs and Host.LoadedScene.
/// </summary>
public class MapTests {
    /// <summary>
    /// Loads a fresh Map scene with the prefs written before it starts, so MapManager reads them at
    /// start-up, then returns the first MapManager found among the active objects.
    /// </summary>
    static MapManager Map(params (string, object)[] prefs) {
        Scene.Load("Map", prefs);
        return Scene.Get<MapManager>();
    }

    [Fact]
    public void TheMapScreenShowsProgressMedalRecordAndTickets() {
        // The stored level 2 is shown as "3", so the displayed level is one above the stored
        // value. HighScore is given as a string because Scene.SetPrefs writes any value that is
        // not an int or a float with SetString.
        MapManager map = Map(("level", 2), ("NewMap0", 1), ("SuperPower", "Intelligence"), ("HighScore", "150"));
        Assert.Equal("3" + " مرحله".faConvert(), map.myLootiwarLevel.text);
        Assert.Equal("21" + " تعداد مراحله".faConvert(), map.maxLevel.text);
        Assert.Equal("150", map.recordText.text);
        Assert.True(map.MedalImages[2].activeSelf);
        Assert.False(map.MedalImages[0].activeSelf);
        Assert.Equal("قدرت بالای ضربه".faConvert(), map.endlessTip.text);
        Assert.True(map.tickets[0].gameObject.activeSelf);
        Assert.False(map.tickets[1].gameObject.activeSelf);
        Assert.True(map.ContinueLootiWarCaution.activeSelf);
        Assert.True(map.mainPanel.activeSelf);

        // the first map is new: its page opens two seconds later
        Scene.Run("call MapManager.ShowMaps", "wait 1");
        // At 1 second the panel is still hidden; the extra 1.1 seconds puts the total just past
        // the two-second mark.
        Assert.False(map.mapsPanel.activeSelf);
        Scene.Run("wait 1.1");
        Assert.True(map.mapsPanel.activeSelf);
        // Escape is checked after switching the platform to Android, and from the maps page it
        // returns to the main panel.
        Scene.Run("platform Android", "key Escape");
        Assert.True(map.mainPanel.activeSelf);
        Assert.False(map.mapsPanel.activeSelf);
        Scene.Run("call MapManager.OpenMapPolici");
        Assert.True(map.mapsPoliciPanel.activeSelf);
        // After the detective page is closed, Escape from the main panel leads to MainMenu once
        // 2.1 seconds have passed.
        Scene.Run("call MapManager.CloseMapPage", "key Escape", "wait 2.1");
        Assert.Equal("MainMenu", Host.LoadedScene);
    }

    [Fact]
    public void PagesRunFromZeroToFourAndTheBlockSoundPlaysPastTheEnds() {
        MapManager map = Map(("level", 30));
        // A step of -1 from page 0 leaves the page at 0 and plays the block sound.
        Scene.Run("call MapManager.ShowMaps", "call MapManager.MapNextPage -1");
        Assert.Equal(0, map.currentPage);
        Assert.True(map.block.isPlaying);
        Scene.Run("call MapManager.MapNextPage 1");
        Assert.Equal(1, map.currentPage);
        // Page 0 starts at "1" and page 1 at "21", so each page holds 20 levels: page p starts at
        // 20·p + 1.
        Assert.Equal("21", map.mapItem[0].mapNumber.text);
        Assert.Equal(map.onColor, map.pageImages[1].color);
        Assert.Equal(map.offColor, map.pageImages[0].color);
        // Five more steps from page 1 would reach 6, but the page stops at 4.
        for (int i = 0; i < 5; i++)
            Scene.Run("call MapManager.MapNextPage 1");
        Assert.Equal(4, map.currentPage);
        // Page 4 starts at level 81, well past current level 31, so its first button is locked and
        // shows no number.
        Assert.Equal("", map.mapItem[0].mapNumber.text);

        // Limits pulls an x of 5000 back to maxPose and sets y to -170, whatever y was before.
        map.scrollableObjects.localPosition = new Vector3(5000, 3, 0);
        Scene.Run("call MapManager.Limits");
        Assert.Equal(new Vector3(map.maxPose, -170, 0), map.scrollableObjects.localPosition);
    }

    [Fact]
    public void LevelButtonsShowPlayedCurrentOrLocked() {
        // With level 2, the buttons for levels 1 and 2 are played, the third (index 2) is current
        // and the fourth is locked. LevelStar1 = 2 lights two of the first button's three stars.
        MapManager map = Map(("level", 2), ("LevelStar1", 2), ("policiLevel", 0));
        MapItem played = map.mapItem[0], current = map.mapItem[2], locked = map.mapItem[3];
        Assert.Equal(new[] { true, true, false }, new[] { played.stars[0].activeSelf, played.stars[1].activeSelf, played.stars[2].activeSelf });
        Assert.Equal("1", played.mapNumber.text);
        Assert.True(current.lastMap.activeSelf);
        Assert.Equal("3", current.mapNumber.text);
        Assert.True(locked.lockImage.activeSelf);
        Assert.Equal("", locked.mapNumber.text);
        // policiLevel 0 makes the first detective button current and the second locked.
        Assert.True(map.mapItemPolici[0].lastMap.activeSelf);
        Assert.True(map.mapItemPolici[1].lockImage.activeSelf);
    }

    [Fact]
    public void ALockedLevelOrOnePastTheMaximumIsRefused() {
        // The map reports 21 levels (the maxLevel text in the first test), so with level 40 the
        // button reached on page 1 lies past the maximum. It raises the update alert and stores no
        // mode.
        MapManager map = Map(("level", 40), ("policiLevel", 30));
        Scene.Run("call MapManager.ShowMaps", "wait 0.1", "call MapManager.MapNextPage 1", "call Level2/MapItem.LoadLevel");
        Assert.True(map.updateAlert.GetBool("show"));
        // PlayerPrefs.GetString returns an empty string for an unset key, so this shows that no
        // GameMode was written.
        Assert.Equal("", PlayerPrefs.GetString("GameMode"));
        Scene.Run("call MapManager.CloseMapPage", "call MapManager.OpenMapPolici", "call MapManager.MapNextPage 1",
            "call Polici1/MapItem.LoadLevel");
        Assert.Equal("", PlayerPrefs.GetString("GameMode"));

        map = Map(("level", 2));
        // Level 5 is locked but within range: it is refused with no alert, and three seconds later
        // the scene is still Map.
        Scene.Run("call MapManager.ShowMaps", "wait 0.1", "call Level5/MapItem.LoadLevel", "wait 3");
        Assert.Equal("Map", Host.LoadedScene);
        Assert.False(map.updateAlert.GetBool("show"));
    }

    [Fact]
    public void ALevelButtonStoresTheModeAndQuestAndOpensStoryOrGunGame() {
        Map(("level", 2), ("playedLevel", 1));
        Scene.Run("call MapManager.ShowMaps", "wait 0.1", "call Level3/MapItem.LoadLevel");
        // SelectedLevel 3 takes its quest from entry 2 of Scenes.Stories(), so story entries count
        // from zero while levels count from one.
        Assert.Equal("LootiwarLastLevel", PlayerPrefs.GetString("GameMode"));
        Assert.Equal(3, PlayerPrefs.GetInt("SelectedLevel"));
        Assert.Equal((float)Scenes.Stories()[2].gameQuest1, PlayerPrefs.GetFloat("questKind"));
        Assert.Equal((float)Scenes.Stories()[2].gameQuest1_Count, PlayerPrefs.GetFloat("questCount"));
        Scene.Run("wait 2.1");
        Assert.Equal("Story", Host.LoadedScene);

        Map(("level", 2), ("policiLevel", 1));
        // Polici1 with policiLevel 1 is a replay. It stores the detective mode and level, enables
        // exploring and opens GunGame after 2.1 seconds.
        Scene.Run("call MapManager.OpenMapPolici", "call Polici1/MapItem.LoadLevel");
        Assert.Equal("DetectiveReplay", PlayerPrefs.GetString("GameMode"));
        Assert.Equal(1, PlayerPrefs.GetInt("DetectiveSelectedLevel"));
        Assert.Equal("true", PlayerPrefs.GetString("EnableExplore"));
        Scene.Run("wait 2.1");
        Assert.Equal("GunGame", Host.LoadedScene);
    }

    [Theory]
    [InlineData(3, 1, "Story")]
    [InlineData(2, 1, "Game")]
    [InlineData(3, 2, "Game")]
    public void TheStoryDestinationShowsTheChapterIntroOnlyForANewCurrentLevel(int selected, int played, string target) {
        // Only the first case gives Story: it selects 3, the current level for stored level 2,
        // with playedLevel 1. Selecting the played level 2, or level 3 once playedLevel is 2, goes
        // to Game.
        Map(("level", 2), ("playedLevel", played), ("SelectedLevel", selected), ("NewMap0", 1));
        Scene.Run("call MapManager.LoadTargetLevel Story");
        Assert.Equal(target, PlayerPrefs.GetString("targetLevel"));
        // In every case NewMap0 is cleared to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("NewMap0"));
    }

    [Fact]
    public void TheOtherDestinations() {
        MapManager map = Map();
        Scene.Run("call MapManager.LoadTargetLevel Endless");
        Assert.Equal("Endless", PlayerPrefs.GetString("GameMode"));
        Assert.Equal("Game", PlayerPrefs.GetString("targetLevel"));
        Scene.Run("call MapManager.LoadTargetLevel ComingSoon", "wait 2.1");
        Assert.True(map.updateAlert.GetBool("show"));
        Assert.Equal("Game", Host.LoadedScene);

        Map();
        // LoadHighScores leads to the Login scene after 2.1 seconds.
        Scene.Run("call MapManager.LoadHighScores", "wait 2.1");
        Assert.Equal("Login", Host.LoadedScene);
    }
}
