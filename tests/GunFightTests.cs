/*
 * The GunGame scene: the gun fight at a set piece, the way through a level to its
 * end, the open world's stages and the social prompt.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The set piece used here lies on detective level 1. Walking to x 76 enters it.
/// </summary>
public class GunFightTests {
    /// <summary>
    /// Returns the hero together with the first set piece, whose fight has begun by then.
    /// </summary>
    static (Fighter, SetPieceTtrigger) AtTheSetPiece() {
        Fighter fighter = Explore.Start();
        Explore.WalkTo(fighter, 76);
        return (fighter, fighter.attachments.setPieces[0]);
    }

    /// <summary>
    /// GameObject.Find returns only active objects. Once an enemy is gone, this call throws instead
    /// of returning null, so it must be called while the enemy exists.
    /// </summary>
    static EnemyAi Enemy(string name) {
        return GameObject.Find(name).GetComponent<EnemyAi>();
    }

    [Fact]
    public void ReachingASetPieceStartsAGunFightWithTheEnemiesFacingTheHero() {
        (Fighter fighter, SetPieceTtrigger setPiece) = AtTheSetPiece();
        // Entering the fight switches the game state, shows the gun and turns on the bullet
        // collider. It also turns the enemies to face the hero: walking left at a yaw of 270.
        Assert.Equal(GameState.GunFight, Scene.Get<GameManager>().gameState);
        Assert.True(fighter.attachments.gun.activeSelf);
        Assert.True(fighter.bulletCollider.activeSelf);
        Assert.True(fighter.attachments.camAnimator.GetBool("GunFightRight"));
        EnemyAi a = Enemy("EnemyA");
        Assert.Equal(AiState.GunFight, a.state);
        Assert.Equal(WalkingDirection.Left, a.walkingDirection);
        Assert.Equal(270f, a.transform.eulerAngles.y, 0);
        Assert.True(a.animator.GetBool("GunFight"));
    }

    [Fact]
    public void BeforeTheFightTheEnemiesWalkAndTurnAtTheirMarkers() {
        // Walking to 69 stays short of 76, so no fight starts.
        Fighter fighter = Explore.Start();
        Explore.WalkTo(fighter, 69);
        EnemyAi a = Enemy("EnemyA");
        float x = a.transform.position.x;
        // the hero stays in reach: the set piece updates its enemies each frame
        for (int i = 0; i < 180 && a.state == AiState.Walking; i++)
            Host.Step();
        // EnemyA first walks left (its x drops) until it reaches its marker and turns right. It
        // then walks right at a yaw of 90. The frame caps of 180 and 120 make a stuck state fail
        // the asserts instead of looping forever.
        Assert.True(a.transform.position.x < x);
        Assert.Equal(AiState.TurnRight, a.state);
        for (int i = 0; i < 120 && a.state == AiState.TurnRight; i++)
            Host.Step();
        Assert.Equal(AiState.Walking, a.state);
        Assert.Equal(WalkingDirection.Right, a.walkingDirection);
        Assert.Equal(90f, a.transform.eulerAngles.y, 0);
    }

    [Fact]
    public void TheHeroAimsWithThePointerAndHisBulletsHurtTheEnemies() {
        (Fighter fighter, SetPieceTtrigger setPiece) = AtTheSetPiece();
        // Holding the pointer on the right half, at x 1250, for 0.5 seconds lets the hero shoot
        // and sets Shoot on his animator.
        Scene.Run("mouse 1250 400", "press", "wait 0.5");
        Assert.True(fighter.CanShoot);
        Assert.True(fighter.fighter.animator.GetBool("Shoot"));
        // Entering the Shoot state fires bullet 1 from the right-hand pose, pushed toward positive
        // x.
        Scene.Run("state Hero Shoot");
        Rigidbody bullet = fighter.attachments.bullete[1];
        Assert.Equal(fighter.attachments.rightHandPose.position, bullet.transform.position);
        Assert.True(bullet.forces.Last().x > 0);
        // EnemyA has three lives. Two hits set damage, and the third sets die. The set piece is
        // not done while EnemyB lives.
        Scene.Run("hit HeroBullet1 EnemyA", "hit HeroBullet1 EnemyA");
        EnemyAi a = Enemy("EnemyA");
        Assert.True(a.animator.GetBool("damage"));
        Assert.False(a.animator.GetBool("die"));
        Scene.Run("hit HeroBullet1 EnemyA");
        Assert.True(a.animator.GetBool("die"));
        Assert.False(setPiece.isDone);
        Scene.Run("wait 0.9");
        // UnityEngine.Object turns false once destroyed, so this checks that EnemyA is gone 0.9
        // seconds after dying.
        Assert.False(a);
        // Moving the pointer to the left half stops the hero from shooting.
        Scene.Run("release", "mouse 200 400", "press", "wait 0.1");
        Assert.False(fighter.CanShoot);
    }

    [Fact]
    public void EnemiesShootOncePerShootingStateAndTheirBulletsHurtTheHero() {
        (Fighter fighter, SetPieceTtrigger setPiece) = AtTheSetPiece();
        EnemyAi a = Enemy("EnemyA");
        Scene.Run("call EnemyALamp/SpriteRenderer.set_enabled false");
        Scene.Run("wait 0.05");
        Assert.True(a.animator.GetBool("Shoot"));
        // Staying 0.2 seconds in Shoot still makes only one bullet. Going back to Aim and then
        // into Shoot again makes a second one.
        Scene.Run("state EnemyA Shoot", "wait 0.2");
        Assert.Single(Host.ActiveObjects(), o => o.name == "EnemyBullet(Clone)");
        Scene.Run("state EnemyA Aim", "wait 0.05", "state EnemyA Shoot", "wait 0.05");
        Assert.Equal(2, Host.ActiveObjects().Count(o => o.name == "EnemyBullet(Clone)"));
        // One enemy bullet leaves the hero at 7 life. After 2.1 seconds no enemy bullet is still
        // active.
        Scene.Run("hit EnemyBullet(Clone) HeroBody");
        Assert.Equal(7, fighter.fighter.life);
        Assert.True(Scene.Logged("Damage from bullet"));
        Scene.Run("wait 2.1");
        Assert.DoesNotContain(Host.ActiveObjects(), o => o.name == "EnemyBullet(Clone)");
        // Three hits from the hero's own bullet leave his life at 7.
        Scene.Run("hit HeroBullet0 HeroBody", "hit HeroBullet0 HeroBody", "hit HeroBullet0 HeroBody");
        Assert.Equal(7, fighter.fighter.life);
    }

    [Fact]
    public void AGrenadeHurtsByDistanceAndAllEnemiesDeadGoesBackToExploring() {
        (Fighter fighter, SetPieceTtrigger setPiece) = AtTheSetPiece();
        // The button sets generade on the animator. After 0.6 more seconds the grenade's body is
        // no longer kinematic.
        Scene.Run("call Fighter.GeneradButton", "wait 0.1");
        Assert.True(fighter.fighter.animator.GetBool("generade"));
        Scene.Run("wait 0.6");
        Assert.False(fighter.generade.isKinematic);
        // Its blast kills EnemyA and only damages EnemyB.
        Scene.Run("hit Grenade Ground");
        Assert.True(Scene.Logged("Explode "));
        Assert.True(Enemy("EnemyA").animator.GetBool("die"));
        EnemyAi b = Enemy("EnemyB");
        // ten units away: two of its three lives
        Assert.True(b.animator.GetBool("damage"));
        Assert.False(b.animator.GetBool("die"));
        // One bullet then finishes B. The set piece is done, the game is back to Explore and the
        // gun is hidden.
        Scene.Run("hit HeroBullet0 EnemyB", "wait 0.1");
        Assert.True(setPiece.isDone);
        Assert.Equal(GameState.Explore, Scene.Get<GameManager>().gameState);
        Assert.False(fighter.attachments.gun.activeSelf);
    }

    [Fact]
    public void ASetPieceSkipsAnEmptySlotAndEndsWithItsLastEnemy() {
        AtTheSetPiece();
        // A second set piece whose slot 0 is empty and whose slot 1 is EnemyB, which the first set
        // piece also holds.
        SetPieceTtrigger setPiece = new GameObject("SetPieceWithAGap").AddComponent<SetPieceTtrigger>();
        setPiece.enemyMembers = new[] { null, Enemy("EnemyB") };
        Scene.Run("wait 0.05");
        // After one frame, YRotation[0] already holds 270 even though that slot is empty.
        Assert.Equal(270f, setPiece.YRotation[0]);
        // Three hits kill B, and this set piece ends even though EnemyA is still alive.
        Scene.Run("hit HeroBullet0 EnemyB", "hit HeroBullet0 EnemyB", "hit HeroBullet0 EnemyB", "wait 0.1");
        Assert.True(setPiece.isDone);
    }

    [Theory]
    [InlineData(7f, 3)]
    [InlineData(10f, 2)]
    [InlineData(14f, 1)]
    [InlineData(16f, 0)]
    public void RangedDamageFallsOffInBands(float distance, int damage) {
        AtTheSetPiece();
        EnemyAi a = Enemy("EnemyA");
        // The blast comes from distance units to the left. Example at 10: damage 2 leaves 1 life,
        // the loop sends nothing, die is still false, and one more hit kills. At 16: nothing is
        // taken, the loop sends 2 hits without a kill, and the third kills. At 7: die is set at
        // once.
        a.RangedDamage(a.transform.position + Vector3.left * distance);
        // of three lives, the blast leaves 3 - damage: that many more hits kill, one fewer does not
        int left = 3 - damage;
        for (int i = 1; i < left; i++)
            a.SendMessage("Damage", 1);
        Assert.Equal(left == 0, a.animator.GetBool("die"));
        a.SendMessage("Damage", 1);
        Assert.True(a.animator.GetBool("die"));
    }

    [Fact]
    public void ALevelPlayedThroughToItsEndWinsWithDetectiveStars() {
        // Level 2. Evidence lies at x 5 and x 11, the set piece at 76, and the end is reached by x
        // 115. The set piece is cleared as in the grenade test.
        Fighter fighter = Explore.Start(2);
        Explore.WalkTo(fighter, 5);
        Scene.Run("click Evidence1", "wait 0.6");
        Explore.WalkTo(fighter, 11);
        Scene.Run("click Evidence2", "wait 0.6");
        Explore.WalkTo(fighter, 76);
        Scene.Run("call Fighter.GeneradButton", "wait 0.7", "hit Grenade Ground", "hit HeroBullet0 EnemyB", "wait 0.1");
        // the fight spot on the way has turned its back by now: it is taken from behind
        Explore.WalkTo(fighter, 115);
        // The fight spot ends up moved to -1000.
        Assert.Equal(-1000f, GameObject.Find("FightSpot").transform.position.x);
        Scene.Run("wait 2.5");
        GameManager game = Scene.Get<GameManager>();
        Assert.True(game.Success.activeSelf);
        // Two of the three detective stars are lit and stored under LevelPoliciStar2. policiLevel
        // moves from 1 to 2, and DetectiveSelectedLevel moves to 3.
        Assert.Equal(new[] { true, true, false }, game.DetectiveStars.Take(3).Select(s => s.activeSelf));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelPoliciStar2"));
        Assert.Equal(2, PlayerPrefs.GetInt("policiLevel"));
        Assert.Equal(3, PlayerPrefs.GetInt("DetectiveSelectedLevel"));
    }

    [Fact]
    public void TheOpenWorldBuildsTheNextStageOnceTheHeroPassesTheMiddle() {
        Fighter fighter = Explore.Start();
        LevelDesigner designer = fighter.leveldesigner;
        // Stage 0's street sits at x 0.
        Assert.Equal(0, designer.currentStage);
        Assert.Equal(0f, GameObject.Find("Street0(Clone)").transform.position.x);
        // Street pieces are 120 apart, so their middle, 60, lies between the walk targets 59 and
        // 61. Stage 1 is built only after 61.
        Explore.WalkTo(fighter, 59);
        Assert.Null(GameObject.Find("Street1(Clone)"));
        Explore.WalkTo(fighter, 61);
        Assert.Equal(1, designer.currentStage);
        Assert.Equal(120f, GameObject.Find("Street1(Clone)").transform.position.x);
    }

    [Fact]
    public void TheSocialPromptShowsNearTheHeroAndHidesFurtherAway() {
        Fighter fighter = Explore.Start();
        InGameIntegration prompt = Scene.Get<InGameIntegration>();
        // The prompt is hidden at the start, shown from 10.5 through 21, and hidden again by 23.
        // It has a text animator and a button animator.
        Assert.False(prompt.textAnimator.GetBool("show"));
        Explore.WalkTo(fighter, 10.5f);
        Assert.True(prompt.textAnimator.GetBool("show"));
        Assert.True(prompt.buttonAnimator.GetBool("show"));
        Explore.WalkTo(fighter, 21);
        Assert.True(prompt.textAnimator.GetBool("show"));
        Explore.WalkTo(fighter, 23);
        Assert.False(prompt.textAnimator.GetBool("show"));
        Scene.Run("call InGameIntegration.GoInstagram");
        Assert.True(Scene.Logged("Open URL http://Instagram.com/_u/examplestudio"));
    }
}
