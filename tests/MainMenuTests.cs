/*
 * The main menu: first run and setup, the sound toggle, play, exit, links and the
 * editor and store keys.
 */
using Soomla.Store.Example;
using UnityEngine;
using Xunit;

public class MainMenuTests {
    /// <summary>
    /// The 1.6-second wait after a boot lets the menu load and do its start-up before it is read.
    /// </summary>
    static MainMenu Menu() {
        Scene.Run("wait 1.6");
        return Scene.Get<MainMenu>();
    }

    [Fact]
    public void TheFirstRunShowsTheSetupMessageAndStartsANewGame() {
        Scene.Boot();
        // These prefs are set before the menu's start-up. The setup it runs on a first run
        // replaces the bogus super power with "Null" and clears LevelStar4.
        PlayerPrefs.SetString("SuperPower", "Bogus");
        PlayerPrefs.SetInt("LevelStar4", 3);
        MainMenu menu = Menu();
        Assert.True(menu.setupMessage.activeSelf);
        // The setup stores version 16, item amounts of 3, 3, 4 and 4, map 0 marked new,
        // playedLevel -1 and a high score of "0".
        Assert.Equal(16, PlayerPrefs.GetInt("setupVeresion"));
        Assert.Equal("Null", PlayerPrefs.GetString("SuperPower"));
        Assert.Equal(new[] { 3, 3, 4, 4 }, new[] { PlayerPrefs.GetInt("Chack_Amount"), PlayerPrefs.GetInt("Pekhe_Amount"),
            PlayerPrefs.GetInt("Zaye_Amount"), PlayerPrefs.GetInt("Arbade_Amount") });
        Assert.Equal(0, PlayerPrefs.GetInt("LevelStar4"));
        Assert.Equal(1, PlayerPrefs.GetInt("NewMap0"));
        Assert.Equal(-1, PlayerPrefs.GetInt("playedLevel"));
        Assert.Equal("0", PlayerPrefs.GetString("HighScore"));

        Scene.Run("call MainMenu.HideSetupMessage", "wait 0.1");
        // The menu is looked up again here.
        Assert.False(Scene.Get<MainMenu>().setupMessage.activeSelf);
        Scene.Run("call MainMenu.GoPoll", "wait 0.1");
        Assert.True(Scene.Logged("Open URL https://cafebazaar.ir/polls/?l=fa"));
        // By now the log holds three MainMenu loads.
        Assert.Equal(3, Host.Logs.FindAll(l => l == "Loaded scene 1 MainMenu").Count);
    }

    [Fact]
    public void ANewGameOnlyOnTheFirstPlayOrTheEditorsResetKey() {
        Scene.Boot();
        // firsttimePlay 1 keeps the saved level 7. The saved Mute of 1 is applied on start: the
        // mute sprite shows and the volume is 0.
        PlayerPrefs.SetInt("firsttimePlay", 1);
        PlayerPrefs.SetInt("level", 7);
        PlayerPrefs.SetInt("Mute", 1);
        MainMenu menu = Menu();
        Assert.Equal(7, PlayerPrefs.GetInt("level"));
        Assert.Same(menu.muteSprites, menu.soundBotton.sprite);
        Assert.Equal(0f, AudioListener.volume);
        // Key Z does nothing outside editor mode. In editor mode it resets level to 0.
        Scene.Run("key Z");
        Assert.Equal(7, PlayerPrefs.GetInt("level"));
        Scene.Run("editor on", "key Z");
        Assert.Equal(0, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void TheSoundToggleFlipsMuteTheSpriteAndTheVolume() {
        Scene.Boot();
        MainMenu menu = Menu();
        // Each call flips Mute. The first call mutes, and the second brings back the play sprite
        // and a volume of 1.
        Scene.Run("call MainMenu.AudioToggle");
        Assert.Equal(1, PlayerPrefs.GetInt("Mute"));
        Assert.Same(menu.muteSprites, menu.soundBotton.sprite);
        Assert.Equal(0f, AudioListener.volume);
        Scene.Run("call MainMenu.AudioToggle");
        Assert.Same(menu.playSprites, menu.soundBotton.sprite);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void PlayFadesAndOpensTheMapThroughLoadingOnce() {
        Scene.Boot();
        MainMenu menu = Menu();
        // LoadGame is called twice. The fade starts and the first particle object turns off.
        Scene.Run("call MainMenu.LoadGame", "call MainMenu.LoadGame");
        Assert.False(menu.particles[0].activeSelf);
        Assert.True(menu.fader.GetBool("fade"));
        // Map is not loaded yet at 0.9 seconds but is loaded by 1.2. The Loading scene appears
        // only once despite the two calls.
        Scene.Run("wait 0.9");
        Assert.Equal("MainMenu", Host.LoadedScene);
        Scene.Run("wait 0.3");
        Assert.Equal("Map", Host.LoadedScene);
        Assert.Single(Host.Logs.FindAll(l => l == "Loaded scene 3 Loading"));
        Assert.Equal("Map", PlayerPrefs.GetString("targetLevel"));
    }

    [Fact]
    public void ExitQuitsASecondLaterAndTheLinksOpenTheirPages() {
        Scene.Boot();
        Menu();
        // Both links are logged at once. The quit comes between 0.5 and 1.1 seconds after Exit.
        Scene.Run("call MainMenu.Instagram", "call MainMenu.CafeBazar", "call MainMenu.Exit", "wait 0.5");
        Assert.True(Scene.Logged("Open URL http://Instagram.com/_u/quavotia"));
        Assert.True(Scene.Logged("Open URL http://cafebazaar.ir/app/com.QuavoTia.LootiWar/?l=fa"));
        Assert.False(Host.Quitted);
        Scene.Run("wait 0.6");
        Assert.True(Host.Quitted);
    }

    [Fact]
    public void TheEditorAndStoreKeysAndTheDebuggerText() {
        Scene.Boot();
        MainMenu menu = Menu();
        InAppPurchace store = Scene.Get<InAppPurchace>();
        // With 30 coins, key T leaves 20, outside editor mode too. The debugger text then starts
        // with both counts at 20.
        store.GiveItem("coin", 30);
        Scene.Run("key T", "wait 0.05");
        Assert.Equal(20, store.Get_Item_Count("coin"));
        Assert.StartsWith("Coins = 20  ---  Coin temp = 20", menu.debugger.text);
        // ClearData empties the coins. In editor mode, key C does the same to 5 new ones.
        Scene.Run("call MainMenu.ClearData");
        Assert.Equal(0, store.Get_Item_Count("coin"));
        store.GiveItem("coin", 5);
        Scene.Run("editor on", "key C");
        Assert.Equal(0, store.Get_Item_Count("coin"));
        // Q sets level to 12 and marks map 1 new.
        Scene.Run("key Q");
        Assert.Equal(12, PlayerPrefs.GetInt("level"));
        Assert.Equal(1, PlayerPrefs.GetInt("NewMap1"));
        // U opens Upgrade. Escape then leads back, and G from there opens Game with 10 coins.
        Scene.Run("key U", "wait 0.05");
        Assert.Equal("Upgrade", Host.LoadedScene);
        Scene.Run("key Escape", "wait 0.05", "key G", "wait 0.05");
        Assert.Equal("Game", Host.LoadedScene);
        Assert.Equal(10, store.Get_Item_Count("coin"));
    }
}
