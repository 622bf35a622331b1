/*
 * The other screens and small parts: the upgrade shop, the medal, the
 * tutorial, FrameRate, the cursor, DoNotDestroy, the sound players and the elevator's arrows.
 */
using System.Linq;
using Soomla.Store.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Reaches each of the smaller screens and helper components, either from a fresh boot or by
/// loading their scene, and checks them through component fields, PlayerPrefs, store item counts
/// and Host. Shop tests boot, wait past Splash into MainMenu, then set prefs and coins before
/// opening the shop with a key. The medal and sound tests start a fight through Fight, and the
/// elevator test starts exploring through Explore. Timed results are read just after the waits that
/// Scene.Run advances.
/// </summary>
public class OtherScreensTests {
    /// <summary>
    /// Prefs are set only after the 1.6-second wait into MainMenu, then 120 coins are given through
    /// the store. With the editor flag on, the U key opens the shop.
    /// </summary>
    static UpgradeManager Shop(params (string, object)[] prefs) {
        Scene.Boot();
        Scene.Run("wait 1.6");
        Scene.SetPrefs(prefs);
        Scene.Get<InAppPurchace>().GiveItem("coin", 120);
        Scene.Run("editor on", "key U", "wait 0.05");
        return Scene.Get<UpgradeManager>();
    }

    [Fact]
    public void AnUpgradeSpendsCoinsForPointsUntilCoinsRunShort() {
        // The shown stars are the sum of the LevelStar values: 3 + 7 = 10.
        UpgradeManager shop = Shop(("level", 1), ("LevelStar0", 3), ("LevelStar1", 7));
        Assert.Equal("120", shop.coins.text);
        Assert.Equal("10", shop.stars.text);
        Assert.Equal("103", shop.life.text);
        // Two upgrades of item 0 take coins from 120 to 20 and bring its count to 100. The bar
        // scale is the count over the 2500 cap: 100 / 2500 = 0.04.
        Scene.Run("call UpgradeManager.UpgradeItem 0", "call UpgradeManager.UpgradeItem 0", "wait 0.05");
        Assert.Equal("100", shop.count_chack.text);
        Assert.Equal("20", shop.coins.text);
        Assert.Equal(100 / 2500f, shop.chakBar.localScale.x);
        // A third upgrade would need more than the 20 coins left, so the count stays at 100, the
        // block sound plays and the store balance is unchanged.
        Scene.Run("call UpgradeManager.UpgradeItem 0", "wait 0.05");
        Assert.Equal("100", shop.count_chack.text);
        Assert.True(shop.block.isPlaying);
        Assert.Equal(20, Scene.Get<InAppPurchace>().Get_Item_Count("coin"));
        Scene.Run("call UpgradeManager.ExitGame");
        Assert.True(Host.Quitted);
    }

    [Fact]
    public void AnUpgradeAtTheCapIsRefusedAndTheLightsFollowTheLevels() {
        UpgradeManager shop = Shop(("upgrade_pekhe_temp", 2500), ("upgrade_zaye_temp", 1700), ("upgrade_arbade_temp", 2450));
        // pekhe already sits at the 2500 cap, so its upgrade is refused and no coins are spent.
        Scene.Run("call UpgradeManager.UpgradeItem 1", "wait 0.05");
        Assert.Equal("2500", shop.count_pekhe.text);
        Assert.Equal("120", shop.coins.text);
        // just under the cap still gets the whole amount
        Scene.Run("call UpgradeManager.UpgradeItem 3", "wait 0.05");
        // 2450 plus the full 50-point step lands exactly on 2500.
        Assert.Equal("2500", shop.count_arbadeh.text);
        // pekhe at level 3 of four lights keeps one, zaye at level 2 of five keeps three
        Assert.True(shop.pekhe_lights[0].activeSelf);
        Assert.False(shop.pekhe_lights[1].activeSelf);
        Assert.True(shop.zaye_lights[2].activeSelf);
        Assert.False(shop.zaye_lights[3].activeSelf);
        Assert.True(shop.chack_lights[3].activeSelf);
    }

    [Fact]
    public void TheShopsPanelsEscapeAndWayOut() {
        UpgradeManager shop = Shop();
        Assert.False(shop.helpBuyPanel.activeSelf || shop.helpLifePanel.activeSelf || shop.helpLightPanel.activeSelf);
        // BuyCoins only opens its help panel: no particle effect plays and the balance stays at
        // 120.
        Scene.Run("call UpgradeManager.BuyCoins");
        Assert.True(shop.helpBuyPanel.activeSelf);
        Assert.False(shop.particleEffect.activeSelf);
        Assert.Equal(120, Scene.Get<InAppPurchace>().Get_Item_Count("coin"));
        // While a help panel is open, Escape closes it and stays in Upgrade. With no panel open,
        // Escape leaves for MainMenu.
        Scene.Run("key Escape");
        Assert.False(shop.helpBuyPanel.activeSelf);
        Assert.Equal("Upgrade", Host.LoadedScene);
        Scene.Run("call UpgradeManager.OpenHelpLight");
        Assert.True(shop.helpLightPanel.activeSelf);
        Scene.Run("call UpgradeManager.CloseHelpLight", "call UpgradeManager.OpenHelpLife");
        Assert.True(shop.helpLifePanel.activeSelf);
        Scene.Run("call UpgradeManager.CloseHelpLife", "key Escape", "wait 0.05");
        Assert.Equal("MainMenu", Host.LoadedScene);
        // From MainMenu, U reopens the shop and GoGame loads Game.
        Scene.Run("key U", "wait 0.05", "call UpgradeManager.GoGame", "wait 0.1");
        Assert.Equal("Game", Host.LoadedScene);
    }

    [Fact]
    public void AfterLevelTwelveWithNoSuperPowerTheMedalGivesOneOnce() {
        // Level 13 is past twelve and SuperPower "Null" counts as none, so GoStory goes to Medal.
        // Humour and intelligence at 4 lead over courage 1 and artistic 2.
        Fight.Start(("level", 13), ("maximumLevel", 20), ("SuperPower", "Null"), ("courae", 1), ("sensofhumor", 4),
            ("intelligence", 4), ("artistic", 2));
        Scene.Run("call Fighter.GoStory", "wait 0.2");
        Assert.Equal("Medal", Host.LoadedScene);
        MedalManager medal = Scene.Get<MedalManager>();
        // humour and intelligence lead: gifts 1, 2, 2
        Assert.Equal(new[] { 1, 2, 2 }, medal.chances);
        // The opened icons follow the chances: the second icon of the first row and the third of
        // the second row are shown.
        Assert.True(medal.OpenedIcon_0[1].activeSelf);
        Assert.True(medal.OpenedIcon_1[2].activeSelf);
        // Picking gift 1 stores Intelligence as the super power and marks it selected; that gift
        // hides and a name appears.
        Scene.Run("call MedalManager.SelectGift 1");
        Assert.Equal("Intelligence", PlayerPrefs.GetString("SuperPower"));
        Assert.Equal("Yes", PlayerPrefs.GetString("SuperPower_Selected"));
        Assert.False(medal.gifts[1].activeSelf);
        Assert.True(medal.Names[2].activeSelf);
        // A second pick changes nothing: the power stays Intelligence and gift 0 stays visible.
        Scene.Run("call MedalManager.SelectGift 0");
        Assert.Equal("Intelligence", PlayerPrefs.GetString("SuperPower"));
        Assert.True(medal.gifts[0].activeSelf);
        // Leaving the medal screen returns to Map with NewMap1 set to 1, which marks the second
        // map as new.
        Scene.Run("call MedalManager.LoadLevel", "wait 0.1");
        Assert.Equal("Map", Host.LoadedScene);
        Assert.Equal(1, PlayerPrefs.GetInt("NewMap1"));
    }

    [Fact]
    public void TheTutorialShowsItsPagesThenRecordsItselfAndStartsTheGame() {
        Scene.Load("TutorialGame");
        TutorialManager tutorial = Scene.Get<TutorialManager>();
        Assert.Equal(new[] { true, false, false, false }, tutorial.pages.Select(p => p.activeSelf));
        // NextPage's argument decides whether the panel stays enabled on the next page: true keeps
        // it on, false turns it off.
        Scene.Run("call TutorialManager.NextPage true");
        Assert.True(tutorial.pages[1].activeSelf);
        Assert.False(tutorial.pages[0].activeSelf);
        Assert.True(tutorial.panel.enabled);
        Scene.Run("call TutorialManager.NextPage false");
        Assert.True(tutorial.pages[2].activeSelf);
        Assert.False(tutorial.panel.enabled);
        // LoadGame records TutorialPlayed = 1 and then loads Game.
        Scene.Run("call TutorialManager.LoadGame", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialPlayed"));
        Assert.Equal("Game", Host.LoadedScene);
    }

    [Fact]
    public void FrameRateSmoothsTheFrameTime() {
        Scene.Load("Game");
        Text text = Scene.Get<FrameRate>().fpsText;
        // Host frames settle at 1/60 s, and each step moves the shown time a tenth of the way
        // toward the frame time. From 1.667 ms, 1.667 + 0.1 × (16.667 − 1.667) = 3.167 ms, shown
        // as 3.2 ms and 1000 / 3.167 ≈ 316 fps. After two seconds it has settled at 16.7 ms.
        Assert.Equal("1.7 ms (600 fps)", text.text);
        Host.Step();
        Assert.Equal("3.2 ms (316 fps)", text.text);
        Scene.Run("wait 2");
        Assert.Equal("16.7 ms (60 fps)", text.text);
    }

    [Fact]
    public void TheCursorChangesWhileTheButtonIsHeldAndLivesOn() {
        Scene.Boot();
        // While the button is held, cursorTexture is set; after release, cursorTextureB is set.
        Scene.Run("wait 1.6", "press", "wait 0.05");
        CursorScript cursor = Scene.Get<CursorScript>();
        Assert.Same(cursor.cursorTexture, Cursor.texture);
        Scene.Run("release", "wait 0.05");
        Assert.Same(cursor.cursorTextureB, Cursor.texture);
        // The cursor's object is still active after Map loads, so it outlives the scene change.
        Scene.Run("call MainMenu.LoadGame", "wait 1.1");
        Assert.Equal("Map", Host.LoadedScene);
        Assert.True(cursor.gameObject.activeInHierarchy);
    }

    [Fact]
    public void DoNotDestroyKeepsItsObjectAcrossLoads() {
        Scene.Boot();
        // MenuMusic is found right after boot, before any scene change, and is still active once
        // MainMenu has loaded two seconds later.
        GameObject kept = Host.Find("MenuMusic");
        Scene.Run("wait 2");
        Assert.Equal("MainMenu", Host.LoadedScene);
        Assert.True(kept.activeInHierarchy);
    }

    [Fact]
    public void TheSoundPlayersPlayTheirClips() {
        Fighter fighter = Fight.Start();
        Sound sound = Scene.Get<Sound>();
        // The static Play calls sound through the scene's components: Grenade plays Sound clip 30
        // and Reload plays SoundGun clip 1.
        Sound.Play(SoundsKinds.Grenade);
        Assert.True(sound.clips[30].isPlaying);
        SoundGun.Play(GunSoundsKinds.Reload);
        Assert.True(Scene.Get<SoundGun>().clips[1].isPlaying);
        AnimationFX fx = Scene.Get<AnimationFX>();
        fx.Play(soundKinds.Explode);
        Assert.True(fx.Explode.isPlaying);
        // a hit on the hero is followed by one of the hero's three cries
        Fight.EnemyHits(true);
        Scene.Run("wait 0.4");
        // Exactly one play among clips 6 to 8 follows the hit, and clip 5 is not playing.
        Assert.Equal(1, sound.clips[6].timesPlayed + sound.clips[7].timesPlayed + sound.clips[8].timesPlayed);
        Assert.False(sound.clips[5].isPlaying);
    }

    [Fact]
    public void TheElevatorsArrows() {
        Explore.Start();
        Elevator elevator = Scene.Get<Elevator>();
        // Both arrows start hidden; ShowUp and ShowDown each show their own arrow, and HideAll
        // hides both.
        Assert.False(elevator.upArrow.activeSelf || elevator.downArrow.activeSelf);
        Scene.Run("call Elevator.ShowUp", "call Elevator.ShowDown");
        Assert.True(elevator.upArrow.activeSelf && elevator.downArrow.activeSelf);
        Scene.Run("call Elevator.HideAll");
        Assert.False(elevator.upArrow.activeSelf || elevator.downArrow.activeSelf);
    }
}
