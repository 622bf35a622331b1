/*
 * The Game scene: quests and the win, game over and reborn, pause and leaving,
 * coins, and sharing a screenshot.
 */
using System.IO;
using Soomla.Store.Example;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its scene from nothing with Fight.Start, FromMenu or Scene.Boot, drives it
/// through "call", "key", "state" and "wait" commands, and then checks PlayerPrefs, UI objects and
/// the Host log.
/// </summary>
public class GameFlowTests {
    /// <summary>
    /// Through Splash and the menu, so that the store is there, into the Game scene.
    /// </summary>
    static Fighter FromMenu(params (string key, object value)[] prefs) {
        // Boots at the first scene; the 1.6-second wait is the same one MainMenuTests.Menu uses
        // before the menu can be read.
        Scene.Boot();
        Scene.Run("wait 1.6");
        // The prefs are written only after that wait, so these values are in place before the Game
        // scene is entered with key G.
        Scene.SetPrefs(prefs);
        // Key G works only in editor mode. MainMenuTests shows that it loads Game and leaves the
        // store at 10 coins, which the win test below counts on. The last two steps match
        // Fight.Start.
        Scene.Run("editor on", "key G", "wait 0.1", "editor off", "call Fighter.StartGame", "wait 2.6");
        return Scene.Get<Fighter>();
    }

    [Theory]
    [InlineData(QuestKind.Kill, " نفر رو نفله کن", "")]
    [InlineData(QuestKind.Zaye, " نفر رو ضایع کن", "ضایع با چک پر میشه")]
    [InlineData(QuestKind.Endless, "رکورد بزن!", "تا می تونی امتیاز جمع کن و نفله کن!")]
    public void TheQuestShowsItsTitleHintAndWhatRemains(QuestKind kind, string title, string hint) {
        // A questCount of 2 makes the remaining-count label of the Kill and Zaye quests end in the
        // digit 2.
        Fighter fighter = Fight.Start(("questKind", (float)kind), ("questCount", 2f));
        GameManager game = Scene.Get<GameManager>();
        // StartsWith, because the quest label holds more than the converted title.
        Assert.StartsWith(title.faConvert(), game.gameQuest.text);
        Assert.Equal(hint.faConvert(), game.gameHint.text);
        // Endless shows one fixed converted phrase. The other kinds show the converted suffix with
        // the count 2 appended as a plain digit.
        Assert.Equal(kind == QuestKind.Endless ? "تمومه".faConvert() : " تا مونده".faConvert() + 2, game.quest_remainCountDown.text);
    }

    [Fact]
    public void TheEndlessScoreCountsTenAnEnemy() {
        // An Endless game with one enemy beaten. The score label then reads 10.
        Fighter fighter = Fight.Start(("GameMode", "Endless"));
        Fight.KillEnemy(fighter);
        // The camera's EnemyDown and Idle states are played by hand. The tests use this pair to
        // let the game take in a kill.
        Scene.Run("state Camera EnemyDown", "state Camera Idle", "wait 0.1");
        Assert.Equal("10", fighter.attachments.endless_HighScore.text);
    }

    [Fact]
    public void WinningTheQuestGivesStarsCoinsAndTheNextLevel() {
        // Level 2 is unlocked and level 3 is being played, with a one-kill quest. Winning moves
        // level to 3 and SelectedLevel to 4. The stars are stored under the played level's key,
        // LevelStar3.
        Fighter fighter = FromMenu(("GameMode", "LootiwarLastLevel"), ("level", 2), ("SelectedLevel", 3),
            ("questKind", (float)QuestKind.Kill), ("questCount", 1f));
        Fight.KillEnemy(fighter);
        // A longer wait than in the Endless test, so that the Success panel has time to appear.
        Scene.Run("state Camera EnemyDown", "state Camera Idle", "wait 2.2");
        GameManager game = Scene.Get<GameManager>();
        Assert.True(game.Success.activeSelf);
        Assert.True(game.levelIsComplete);
        // one star, one more for full life
        Assert.Equal(2, PlayerPrefs.GetInt("LevelStar3"));
        Assert.True(game.critics_Object_fullLife.activeSelf);
        Assert.False(game.critics_Object_specialNefleh.activeSelf);
        // The level message shows the played level, 3.
        Assert.Equal("3", fighter.ui_assets.gameLevelMessage.text);
        // The quest-done message joins two converted texts around the quest count 1.
        Assert.Equal(" نفر را نفله کرد".faConvert() + 1 + "در آخرین صحنه فیلم ".faConvert(), fighter.ui_assets.questDoneMessage.text);
        Assert.Equal(3, PlayerPrefs.GetInt("level"));
        Assert.Equal(4, PlayerPrefs.GetInt("SelectedLevel"));
        // the menu's editor key G gave 10 coins, the fight 2
        Assert.Equal(12, Scene.Get<InAppPurchace>().Get_Item_Count("coin"));
    }

    [Fact]
    public void AReplayKeepsTheBetterStarsAndTheLevel() {
        // A replay of level 1 (Fight.Start's SelectedLevel) that already has 3 stars, with level 5
        // unlocked. The hero takes one hit and has no pointer down, so he no longer has full life.
        Fighter fighter = Fight.Start(("GameMode", "LootiwarReplay"), ("level", 5), ("LevelStar1", 3));
        Fight.EnemyHits(true);
        // Success is forced directly. The stored 3 stars must not drop, and level must stay 5.
        Scene.Run("call GameManager.SetOneTimeSuccess", "wait 1.1");
        Assert.Equal(3, PlayerPrefs.GetInt("LevelStar1"));
        Assert.Equal(5, PlayerPrefs.GetInt("level"));
        Assert.False(Scene.Get<GameManager>().critics_Object_fullLife.activeSelf);
    }

    [Fact]
    public void GameOverFillsTheTableAndRebornNeedsTheFee() {
        // Three kills are asked for and none are made. The game-over table therefore shows 0
        // people, 0 money and a reborn fee of 70.
        Fighter fighter = FromMenu(("GameMode", "LootiwarLastLevel"), ("questKind", (float)QuestKind.Kill), ("questCount", 3f));
        Scene.Run("call Fighter.GameOverTester");
        Assert.True(fighter.attachments.GameOverTable.activeSelf);
        Assert.Equal("0 " + "نفر".faConvert(), fighter.attachments.gameover_LevelText.text);
        Assert.Equal("قرون".faConvert() + " 0 " + "مایه".faConvert(), fighter.attachments.gameover_MoneyText.text);
        Assert.Equal("قرون میدم زنده بشم".faConvert() + " 70", fighter.attachments.gameover_CoinText.text);
        // With no film available, the "no film" note shows and the pay-by-film button stays
        // hidden.
        Assert.True(fighter.attachments.YouDontHaveFilm.activeSelf);
        Assert.False(fighter.ButtonPayFilm.activeSelf);
        Assert.True(fighter.attachments.FreeCoinsIcon.activeSelf);

        // Coins are below the fee of 70, so the not-enough-money alert shows and the table stays
        // open. Use_MOVIE without a film opens the film alert instead.
        Scene.Run("call Fighter.PayToReborn false");
        Assert.True(fighter.attachments.notEnoughMoneyAlert.GetBool("show"));
        Assert.True(fighter.attachments.GameOverTable.activeSelf);
        Scene.Run("call GameManager.Use_MOVIE");
        Assert.True(fighter.attachments.FilmAlert.GetBool("show"));

        // With 75 coins, paying the 70 fee leaves 5. That 5 shows both in HS_Coins and on the
        // score board, life is back at 10, and the table closes.
        PlayerPrefs.SetString("HS_Coins", "75");
        Scene.Run("call Fighter.PayToReborn false");
        Assert.False(fighter.attachments.GameOverTable.activeSelf);
        Assert.Equal(10, fighter.fighter.life);
        Assert.Equal("5", PlayerPrefs.GetString("HS_Coins"));
        Assert.Equal("5", fighter.gameManager.scoreBoard.text);

        // A movie_temp of 2 makes a film available. The next game over shows the film button, and
        // Use_MOVIE then revives the hero without touching the 5 coins.
        PlayerPrefs.SetInt("movie_temp", 2);
        Scene.Run("call Fighter.GameOverTester");
        Assert.True(fighter.ButtonPayFilm.activeSelf);
        Assert.True(fighter.attachments.YouHaveFilm.activeSelf);
        Scene.Run("call GameManager.Use_MOVIE");
        Assert.False(fighter.attachments.GameOverTable.activeSelf);
        // A third game over, ended through TapselTest. The table closes, coins stay at 5, and the
        // test's log line is written.
        Scene.Run("call Fighter.GameOverTester", "call GameManager.TapselTest");
        Assert.False(fighter.attachments.GameOverTable.activeSelf);
        Assert.Equal("5", PlayerPrefs.GetString("HS_Coins"));
        Assert.True(Scene.Logged("tapseltester"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeCountsDownAtSlowedTime() {
        Fighter fighter = Fight.Start();
        // Pause sets the time scale to 0 and shows the pause table with clapper[1].
        Scene.Run("call Fighter.Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(fighter.attachments.PauseTable.activeSelf);
        Assert.True(fighter.attachments.clapper[1].activeSelf);
        // Resume does not restore speed at once. It sets the scale to 0.001 and starts a countdown
        // that shows 4.
        Scene.Run("call Fighter.Resume");
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Equal("4", fighter.attachments.ResumeText.text);
        // The countdown drops to 3 after the first wait and then one step per 100-unit wait. After
        // the wait that follows 1, the scale is back to 1, the text is hidden and clapper[0]
        // shows.
        Scene.Run("wait 3");
        Assert.Equal("3", fighter.attachments.ResumeText.text);
        Scene.Run("wait 100");
        Assert.Equal("2", fighter.attachments.ResumeText.text);
        Scene.Run("wait 100");
        Assert.Equal("1", fighter.attachments.ResumeText.text);
        Scene.Run("wait 100");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(fighter.attachments.ResumeText.gameObject.activeSelf);
        Assert.True(fighter.attachments.clapper[0].activeSelf);
    }

    [Theory]
    [InlineData("LootiwarLastLevel", 3, "Null", "Map")]
    [InlineData("", 3, "Null", "Story")]
    [InlineData("LootiwarLastLevel", 13, "Null", "Medal")]
    [InlineData("LootiwarLastLevel", 13, "Courage", "Map")]
    public void GoStoryLeadsToMapStoryOrMedal(string mode, int level, string superPower, string target) {
        // The cases run as follows. A normal game at level 3 leads to Map. An empty mode leads to
        // Story. Level 13 with no super power leads to Medal. Level 13 with Courage already held
        // leads to Map. maximumLevel is 20 in all cases.
        Fight.Start(("GameMode", mode), ("level", level), ("maximumLevel", 20), ("SuperPower", superPower));
        Scene.Run("call Fighter.GoStory", "wait 0.1");
        // The target name is written to targetLevel first. The scene itself loads only after
        // another 0.1 seconds.
        Assert.Equal(target, PlayerPrefs.GetString("targetLevel"));
        Scene.Run("wait 0.1");
        Assert.Equal(target, Host.LoadedScene);
    }

    [Fact]
    public void LeavingTheGame() {
        // An Endless game with high score 5 and coins 12. After GoMainMenu the high score reads
        // 12, and the scene loaded is Map, not MainMenu.
        Fighter fighter = Fight.Start(("GameMode", "Endless"), ("HighScore", "5"));
        PlayerPrefs.SetString("HS_Coins", "12");
        Scene.Run("call Fighter.GoMainMenu", "wait 0.1");
        Assert.Equal("12", PlayerPrefs.GetString("HighScore"));
        Assert.Equal("Map", Host.LoadedScene);

        // A fresh game. Turning the toggle off and calling ShowDetailGraphics stores "false".
        fighter = Fight.Start();
        fighter.graphicDetailToggle.isOn = false;
        Scene.Run("call Fighter.ShowDetailGraphics", "call Fighter.CaptureScreenShot", "call Fighter.RestartGame", "wait 0.1");
        Assert.Equal("false", PlayerPrefs.GetString("ShowDetails"));
        Assert.True(Scene.Logged("Capture screenshot LootWar".Replace("LootWar", "LootiWar")));
        // RestartGame makes a second Game load in the log.
        Assert.Equal(2, Host.Logs.FindAll(l => l == "Loaded scene 2 Game").Count);
        // LoadHighScores leads to the Login scene.
        Scene.Run("call Fighter.LoadHighScores", "wait 0.2");
        Assert.Equal("Login", Host.LoadedScene);
    }

    [Fact]
    public void TheEditorKeys() {
        Fighter fighter = Fight.Start();
        // Without editor mode, key S captures nothing.
        Scene.Run("key S");
        Assert.False(Scene.Logged("Capture screenshot"));
        // In editor mode, S captures a screenshot and W shows the Pekhe special button.
        Scene.Run("editor on", "key S", "key W");
        Assert.True(Scene.Logged("Capture screenshot"));
        Assert.True(fighter.attachments.SpecialButton_Pekhe.activeSelf);
        // End takes the enemy's life to 0 and leaves HS_Coins at "3". Delete opens the game-over
        // table. PageDown reloads Game.
        Scene.Run("key End");
        Assert.Equal(0, fighter.enemy.life);
        Assert.Equal("3", PlayerPrefs.GetString("HS_Coins"));
        Scene.Run("key Delete");
        Assert.True(fighter.attachments.GameOverTable.activeSelf);
        Scene.Run("key PageDown", "wait 0.1");
        Assert.Equal(2, Host.Logs.FindAll(l => l == "Loaded scene 2 Game").Count);
        Scene.Run("key PageUp");
        // Scene.Get is called again because PageDown loaded a new Game scene, and the fighter from
        // before belongs to the old one.
        Assert.True(Scene.Get<Fighter>().enemy.animator.gameObject.activeSelf);
    }

    [Fact]
    public void CoinsFlyOutAndTheScoreShowsTwoSecondsLater() {
        Fighter fighter = Fight.Start();
        // The coin total is set before the coins fly. The score board shows it only once they have
        // gone.
        PlayerPrefs.SetString("HS_Coins", "6");
        CoinPooler pooler = fighter.attachments.coin;
        // Pool 3 turns on coins 0 to 2 and leaves coin 3 off. Each coin's first push has an x
        // between -70 and 0.
        Scene.Run("call CoinPooler.Pool 3");
        Assert.True(pooler.coins[2].gameObject.activeSelf);
        Assert.False(pooler.coins[3].gameObject.activeSelf);
        Assert.InRange(pooler.coins[0].forces[0].x, -70, 0);
        // Slide adds a second push of -300 on x.
        Scene.Run("call CoinPooler.Slide");
        Assert.Equal(-300, pooler.coins[0].forces[1].x);
        // Two hits on the enemy show the coin's splash and give a torque of 27.
        Scene.Run("hit Coin0 Enemy", "hit Coin0 Enemy");
        Coins coin = pooler.coins[0].GetComponent<Coins>();
        Assert.True(coin.splash.GetBool("show"));
        Assert.Equal(27f, pooler.coins[0].torque);
        // After 2.1 seconds the coin is off, and the board shows the 6 coins set above.
        Scene.Run("wait 2.1");
        Assert.False(pooler.coins[0].gameObject.activeSelf);
        Assert.Equal("6", Scene.Get<GameManager>().scoreBoard.text);
    }

    [Fact]
    public void SharingCapturesTheScreenAndHandsItToTheAndroidSharer() {
        Fight.Start();
        Share share = Scene.Get<Share>();
        // On a platform other than Android, the share button is hidden while sharing and no
        // activity is started. A pause event brings the button back.
        Scene.Run("call Share.shareScreenShot", "wait 0.05");
        Assert.False(share.shareButton.activeSelf);
        Assert.False(Scene.Logged("startActivity"));
        Scene.Run("pause on");
        Assert.True(share.shareButton.activeSelf);

        // On Android the screenshot goes out through an Intent chooser with a subject and the
        // image/png type.
        Scene.Run("platform Android", "call Share.shareScreenShot", "wait 0.05");
        Assert.True(Scene.Logged("Android android.content.Intent.putExtra(EXTRA_SUBJECT, " + "تصویری از بازی لوتی وار" + ")"));
        Assert.True(Scene.Logged("Android android.content.Intent.setType(image/png)"));
        Assert.True(Scene.Logged("Android currentActivity.startActivity(createChooser)"));
        byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "screenshot.png"));
        // The saved file is checked only by its first four bytes, the PNG file signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
    }
}
