/*
 * The Game scene: the start, fighting by pointer, animation states and hand
 * contacts, the enemy's moves, and the specials.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts either from Scene.Load with PlayerPrefs pairs or from Fight.Start, drives play
/// with Scene.Run lines such as call, wait, mouse, press and state, then reads the outcome from
/// components, statics and PlayerPrefs.
/// </summary>
public class CombatTests {
    [Fact]
    public void TheGameStartsFromTheIntroWithTheEnemyWalkingIn() {
        // questKind and questCount go in as floats; SelectedLevel 4 shows up as the intro's level
        // text and lights medals index 3, and questCount 2 ends the quest text.
        Scene.Load("Game", ("GameMode", "LootiwarReplay"), ("SelectedLevel", 4), ("questKind", (float)QuestKind.Chack),
            ("questCount", 2f), ("level", 5), ("LevelStar2", 30), ("SuperPower", "Artistic"));
        Fighter fighter = Scene.Get<Fighter>();
        GameManager game = Scene.Get<GameManager>();
        Assert.Equal("0", PlayerPrefs.GetString("HS_Coins"));
        Assert.Equal(110, PlayerPrefs.GetInt("fighter_life_upgrade"));
        Assert.Equal("4 " + "مرحله".faConvert(), fighter.attachments.introLevelText.text);
        Assert.True(fighter.ui_assets.medals[3].activeSelf);
        // The pref string LootiwarReplay is expected to map to GameMode.LootiWarReplay despite the
        // different capitals.
        Assert.Equal(GameMode.LootiWarReplay, game.gameMode);
        Assert.Equal(" تا چک بزن".faConvert() + 2, game.gameQuest.text);
        Assert.True(game.activeQuest[0].activeSelf);
        Assert.False(fighter.enemy.animator.gameObject.activeSelf);

        // Before StartGame the enemy object is inactive; afterwards it appears at x = 7, stands
        // between 4.5 and 5.5 one second later and has reached set within three seconds.
        Scene.Run("call Fighter.StartGame");
        Assert.False(fighter.attachments.introPanel.activeSelf);
        Assert.True(fighter.attachments.introClapper.GetBool("show"));
        Assert.True(fighter.enemy.animator.gameObject.activeSelf);
        Assert.Equal(7f, fighter.enemy.animator.transform.position.x);
        Scene.Run("wait 1");
        Assert.InRange(fighter.enemy.animator.transform.position.x, 4.5f, 5.5f);
        Scene.Run("wait 2");
        Assert.True(fighter.enemy.animator.GetBool("reached"));

        // reborn gives the life the stars earned: 100 + 30 / 3 = 110, a tenth of it
        Scene.Run("call Fighter.GameOverTester", "call Fighter.TestTapsel");
        Assert.Equal(11, fighter.fighter.life);
    }

    [Fact]
    public void APunchAtTheGuardedSideIsBlockedTheOtherHurts() {
        // The enemy starts at 10 life: a punch on the side GuardsUp names leaves it at 10 and sets
        // block, while the other side takes it to 9 and sets damage.
        Fighter fighter = Fight.Start();
        bool guardsUp = Fight.GuardsUp(fighter);
        Fight.Punch(guardsUp);
        Assert.Equal(10, fighter.enemy.life);
        Assert.True(fighter.enemy.animator.GetBool("block"));
        Fight.Punch(!guardsUp);
        Assert.Equal(9, fighter.enemy.life);
        Assert.True(fighter.enemy.animator.GetBool("damage"));
    }

    [Fact]
    public void TheIntelligenceSuperPowerHitsForTwo() {
        // With Intelligence a single unguarded punch takes 2 rather than 1, so the enemy goes from
        // 10 to 8.
        Fighter fighter = Fight.Start(("SuperPower", "Intelligence"));
        Fight.Punch(!Fight.GuardsUp(fighter));
        Assert.Equal(8, fighter.enemy.life);
    }

    [Fact]
    public void TheMatchingPoseBlocksTheEnemysPunchAndFillsChak() {
        Fighter fighter = Fight.Start();
        // Each unblocked enemy punch costs 3 here: the first is blocked and life stays 10, then 10
        // - 3 = 7 and 7 - 3 = 4.
        Fight.EnemyHits(true, 600);
        Assert.Equal(10, fighter.fighter.life);
        Assert.True(fighter.fighter.animator.GetBool("block"));
        // a high guard does not stop a low punch
        Fight.EnemyHits(false, 600);
        Assert.Equal(7, fighter.fighter.life);
        Fight.EnemyHits(false);
        Assert.Equal(4, fighter.fighter.life);

        // This punch is not blocked, and with Courage it costs 2 instead of 3, taking life from 10
        // to 8.
        Fighter brave = Fight.Start(("SuperPower", "Courage"));
        Fight.EnemyHits(true);
        Assert.Equal(8, brave.fighter.life);
    }

    [Fact]
    public void TheEnemyJokesAtAPlayerWhoOnlySwipes() {
        Fighter fighter = Fight.Start();
        // The pointer is pressed at x 900 and dragged to x 500 with no release, then seven seconds
        // pass; by then swipeBack and joke are set and the hero has lost 2 life.
        Scene.Run("mouse 900 300", "press", "wait 0.05", "mouse 500 300", "wait 7");
        Assert.True(fighter.fighter.animator.GetBool("swipeBack"));
        Assert.True(fighter.enemy.animator.GetBool("joke"));
        Assert.Equal(8, fighter.fighter.life);
    }

    [Fact]
    public void AKilledEnemyGivesCoinsAndTheNextOneComesAfterTheCamerasEnemyDown() {
        Fighter fighter = Fight.Start();
        // The kill pays 2 coins, zeroes the enemy and slows time to 0.3 while the camera plays
        // enemyDown.
        Fight.KillEnemy(fighter);
        Assert.Equal(0, fighter.enemy.life);
        Assert.Equal("2", PlayerPrefs.GetString("HS_Coins"));
        Assert.True(fighter.attachments.camAnimator.GetBool("enemyDown"));
        Assert.Equal(0.3f, Time.timeScale);

        // Only once the camera animator has gone through EnemyDown back to Idle does the time
        // scale return to 1 and a fresh enemy appear with 10 life at x = 7; 2.1 s later the static
        // counter reads 1 and the score board 2.
        Scene.Run("state Camera EnemyDown", "state Camera Idle");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(10, fighter.enemy.life);
        Assert.Equal(7f, fighter.enemy.animator.transform.position.x);
        Assert.Equal("2 " + "نفر".faConvert(), fighter.attachments.LevelText.text);
        Scene.Run("wait 2.1");
        Assert.Equal(1f, Fighter.enemyCounStatic);
        Assert.Equal("2", Scene.Get<GameManager>().scoreBoard.text);
    }

    [Fact]
    public void ASpecialPressedWhileNotAllowedOnlyClicks() {
        // Here SpecialTester 1 runs before the button press, yet only clips[4] plays, isSpecial
        // stays false and the enemy keeps all 10 life.
        Scene.Load("Game", ("GameMode", "LootiwarLastLevel"), ("questKind", (float)QuestKind.Kill), ("questCount", 3f));
        Fighter fighter = Scene.Get<Fighter>();
        Scene.Run("call Fighter.StartGame", "wait 0.5", "call Fighter.SpecialTester 1", "call Fighter.Special_Button 1", "wait 0.1");
        Assert.True(Scene.Get<Sound>().clips[4].isPlaying);
        Assert.False(Fighter.isSpecial);
        Assert.Equal(10, fighter.enemy.life);
    }

    /// <summary>
    /// The rows give kind, SuperPower, expected enemy life and expected coins: kinds 1 and 2 take
    /// 10 - 6 = 4, SenceOfHumor raises kind 1 to 10 - 4 = 6, kind 0 does no damage, and kind 3
    /// takes 4 and pays 10 coins.
    /// </summary>
    [Theory]
    [InlineData(0, "", 10, 0)]
    [InlineData(1, "", 6, 0)]
    [InlineData(1, "SenceOfHumor", 4, 0)]
    [InlineData(2, "", 6, 0)]
    [InlineData(3, "", 6, 10)]
    public void EachSpecialDoesItsOwnDamageAndCoins(int kind, string superPower, int enemyLife, int coins) {
        Fighter fighter = Fight.Start(("SuperPower", superPower));
        Scene.Run("call Fighter.SpecialTester " + kind);
        // The four buttons are indexed by kind in the order Chack, Pekhe, Zaye, Arbade, and
        // SpecialTester must have shown the one for this kind.
        Assert.True(new[] { fighter.attachments.SpecialButton_Chack, fighter.attachments.SpecialButton_Pekhe,
            fighter.attachments.SpecialButton_Zaye, fighter.attachments.SpecialButton_Arbade }[kind].activeSelf);
        Scene.Run("call Fighter.Special_Button " + kind, "wait 0.6");
        Assert.True(Fighter.isSpecial);
        Assert.True(fighter.fighter.animator.GetBool("special"));
        Assert.Equal(enemyLife, fighter.enemy.life);
        Assert.Equal("" + coins, PlayerPrefs.GetString("HS_Coins"));
        // This check is true only for kind 0 with its button still showing, so it proves a Chack
        // special hides its button and passes for the other kinds whatever their buttons do.
        Assert.False(fighter.attachments.SpecialButton_Chack.activeSelf && kind == 0);
        Scene.Run("wait 0.1");
        // After a further 0.1 s the count for the kind used, in the same order as the buttons,
        // reads exactly 1.
        Assert.Equal(1, new[] { fighter.ChackCount(), fighter.PekheCount(), fighter.ZayeCount(), fighter.ArbadeCount() }[kind]);
    }

    [Fact]
    public void UpgradeLevelsLowerTheCountsTheSpecialButtonsNeed() {
        Fighter fighter = Fight.Start(("upgrade_chack_temp", 1700), ("upgrade_arbade_temp", 2500));
        Assert.False(fighter.attachments.SpecialButton_Chack.activeSelf);
        // chak level 2: two blocks are enough
        Fight.EnemyHits(true, 600);
        Assert.False(fighter.attachments.SpecialButton_Chack.activeSelf);
        // One block lights the first Chack light but not the button; the second shows the button
        // and sets the chack image to frame_On.
        Assert.True(fighter.attachments.SpecialLights_Chack[0].activeSelf);
        Fight.EnemyHits(true, 600);
        Assert.True(fighter.attachments.SpecialButton_Chack.activeSelf);
        Assert.Same(fighter.ui_assets.frame_On, fighter.ui_assets.chack.sprite);
        // the upgrade lights: chak keeps 4 - 2, arbade 5 - 3
        Assert.True(fighter.attachments.SpecialLights_Chack_P[1].activeSelf);
        Assert.False(fighter.attachments.SpecialLights_Chack_P[2].activeSelf);
        Assert.True(fighter.attachments.SpecialLights_Arbade_P[1].activeSelf);
        Assert.False(fighter.attachments.SpecialLights_Arbade_P[2].activeSelf);
    }

    [Fact]
    public void LeavingASpecialFillsTheNextKindAndTheEnemyGoesOn() {
        Fighter fighter = Fight.Start();
        // The special is left through the Hero animator's Special state back to Idle; afterwards
        // isSpecial is false and only the first Zaye light is on.
        Scene.Run("call Fighter.SpecialTester 0", "call Fighter.Special_Button 0", "wait 0.1", "state Hero Special", "state Hero Idle", "wait 0.1");
        Assert.False(Fighter.isSpecial);
        Assert.True(fighter.attachments.SpecialLights_Zaye[0].activeSelf);
        Assert.False(fighter.attachments.SpecialLights_Zaye[1].activeSelf);
    }
}
