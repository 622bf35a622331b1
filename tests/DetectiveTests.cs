/*
 * The GunGame scene: the detective level's start, exploring, the gun fight, the
 * open world's stages and the social prompt.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test here starts through Explore.Start and moves the hero with Explore.WalkTo or with
/// pointer lines in Scene.Run; touch lines name two objects, and the same line ending in exit
/// undoes the contact.
/// </summary>
public class DetectiveTests {
    [Fact]
    public void TheLevelsStageIsBuiltAndItsItemsGoToTheirSpots() {
        // Stage 2 is built as a clone while stage 1 is not, and the stage's fight spots, elevator,
        // stair selector and end point are read back through exploreSetting.
        Fighter fighter = Explore.Start(2);
        Assert.NotNull(GameObject.Find("Stage2(Clone)"));
        Assert.Null(GameObject.Find("Stage1(Clone)"));
        // Evidence i must sit between 6 + 6i and 7 + 6i, so evidence 0 lies in 6 to 7 and evidence
        // 1 in 12 to 13, while the key takes one of two spots, 24 or 26.
        Assert.All(fighter.evidences, (e, i) => Assert.InRange(e.transform.position.x, 6 + 6 * i, 7 + 6 * i));
        Assert.Contains(fighter.keyItem.transform.position.x, new[] { 24f, 26f });
        Assert.Equal(2, fighter.exploreSetting.fightSpot.Length);
        Assert.Single(fighter.exploreSetting.elevators);
        Assert.Single(fighter.exploreSetting.stairSelector);
        Assert.Single(fighter.attachments.setPieces);
        Assert.Equal(115f, fighter.exploreSetting.EndGame.position.x);
        Assert.True(fighter.exploreSetting.DetailsGraphic[0].activeSelf);
        Assert.Equal(GameState.Explore, Scene.Get<GameManager>().gameState);
        Assert.True(fighter.uiSets.exploreUi.activeSelf);
    }

    [Fact]
    public void HoldingThePointerWalksThatWayAndWallsStopTheHero() {
        Fighter fighter = Explore.Start();
        // A press at screen x 1000 walks the hero toward larger x for one second, ending between 3
        // and 10 with y staying at 0.
        Scene.Run("mouse 1000 300", "press", "wait 1", "release");
        Assert.InRange(fighter.transform.position.x, 3, 10);
        Assert.Equal(0f, fighter.transform.position.y, 2);
        float x = fighter.transform.position.x;
        // While the Wall contact lasts, a press at x 200 moves nothing; after the exit the same
        // press walks toward smaller x and sets isReversDirection.
        Scene.Run("touch Fighter Wall", "mouse 200 300", "press", "wait 0.5", "release");
        Assert.Equal(x, fighter.transform.position.x);
        Scene.Run("touch Fighter Wall exit", "press", "wait 0.5", "release");
        Assert.True(fighter.transform.position.x < x);
        Assert.True(Fighter.isReversDirection);
    }

    [Fact]
    public void EvidenceAndKeyArePickedByClickNearThem() {
        Fighter fighter = Explore.Start();
        GameObject evidence = fighter.evidences[0];
        Animator shown = evidence.GetComponent<InGameItems>().itemAnimation;
        // Clicked from the start, Evidence2 gives no star; after walking to x 5, Evidence1 is
        // picked: its item animation shows, stars become 1, the first star shows and the object
        // reads false, as a destroyed Unity object does.
        Scene.Run("click Evidence2", "wait 0.6");
        Assert.Equal(0, fighter.GetDetectiveStars());
        Explore.WalkTo(fighter, 5);
        Scene.Run("click Evidence1", "wait 0.6");
        Assert.True(shown.GetBool("show"));
        Assert.Equal(1, fighter.GetDetectiveStars());
        Assert.True(fighter.uiSets.starsUi[0].GetBool("show"));
        Assert.False(evidence);

        // The key is picked by standing one unit short of it and clicking, which shows the first
        // key icon and removes the key object.
        Explore.WalkTo(fighter, fighter.keyItem.transform.position.x - 1);
        Scene.Run("click Key", "wait 0.6");
        Assert.True(fighter.uiSets.keysUi[0].GetBool("show"));
        Assert.False(fighter.keyItem);
    }

    [Fact]
    public void ALockedDoorShowsTheLockAndTheKeyOpensIt() {
        Fighter fighter = Explore.Start();
        // Without the key, touching the door shows lockSprite and the lock animation and sets
        // isNearDoor, while the door's overFade stays hidden.
        Scene.Run("touch Fighter Door");
        Assert.Same(fighter.exploreSetting.lockSprite, fighter.exploreSetting.lockRenderer.sprite);
        Assert.True(fighter.exploreSetting.lockAnim.GetBool("show"));
        Assert.True(fighter.isNearDoor);
        Door door = GameObject.Find("Door").GetComponent<Door>();
        Assert.False(door.overFade.GetBool("show"));

        Scene.Run("touch Fighter Door exit");
        Explore.WalkTo(fighter, fighter.keyItem.transform.position.x - 1);
        // Once the key is picked, touching again swaps in keySprite, turns off the door's collider
        // and renderer and shows overFade.
        Scene.Run("click Key", "wait 0.6", "touch Fighter Door");
        Assert.Same(fighter.exploreSetting.keySprite, fighter.exploreSetting.lockRenderer.sprite);
        Assert.False(door.GetComponent<BoxCollider>().enabled);
        Assert.False(door.GetComponent<SpriteRenderer>().enabled);
        Assert.True(door.overFade.GetBool("show"));
    }

    [Fact]
    public void StairsShowTheirIconsAndTheSideFollowsThePointer() {
        Fighter fighter = Explore.Start();
        StairSelector stairs = fighter.exploreSetting.stairSelector[0];
        Assert.False(stairs.buttons[0].activeSelf);
        // The first stair button shows at x 34 and hides again at x 39; in between, the pointer at
        // y 300 leaves stairUp off and the first stair gray, while y 500 turns it on and black.
        Explore.WalkTo(fighter, 34);
        Assert.True(stairs.buttons[0].activeSelf);
        Scene.Run("mouse 1000 300", "wait 0.05");
        Assert.False(stairs.stairUp.enabled);
        Assert.Equal(stairs.grayColor, stairs.stairs[0].color);
        Scene.Run("mouse 1000 500", "wait 0.05");
        Assert.True(stairs.stairUp.enabled);
        Assert.Equal(Color.black, stairs.stairs[0].color);
        Explore.WalkTo(fighter, 39);
        Assert.False(stairs.buttons[0].activeSelf);
    }

    [Fact]
    public void TheElevatorTakesTheHeroUpAndWalkingOffTheTopIsAJumpDown() {
        Fighter fighter = Explore.Start();
        Elevator elevator = fighter.exploreSetting.elevators[0];
        // At x 44.3 the up arrow shows; the click snaps the hero to x 45 and sets elevator_Up, the
        // rise passes y 4 to 6 one second into ElevatorUp, and on Idle the hero stands at 45, 10
        // with the flag cleared.
        Explore.WalkTo(fighter, 44.3f);
        Assert.True(elevator.upArrow.activeSelf);
        Scene.Run("click Elevator", "wait 0.05");
        Assert.True(fighter.fighter.animator.GetBool("elevator_Up"));
        Assert.Equal(45f, fighter.transform.position.x);
        Scene.Run("state Hero ElevatorUp", "wait 1");
        Assert.InRange(fighter.transform.position.y, 4, 6);
        Scene.Run("state Hero Idle", "wait 0.05");
        Assert.Equal(45f, fighter.transform.position.x);
        Assert.Equal(10f, fighter.transform.position.y, 0);
        Assert.False(fighter.fighter.animator.GetBool("elevator_Up"));
        Scene.Run("wait 0.5");
        Assert.Equal(10f, fighter.transform.position.y, 1);

        // Walking on to x 58, off the upper floor, sets falling and plays clips[7].
        Explore.WalkTo(fighter, 58);
        Scene.Run("wait 0.2");
        Assert.True(fighter.fighter.animator.GetBool("falling"));
        Assert.True(Scene.Get<Sound>().clips[7].isPlaying);
    }

    [Fact]
    public void GroundTestEasesTowardTheGroundAndLandsAfterAJump() {
        Fighter fighter = Explore.Start();
        // KeepMeOnTheGround is called directly with the probe moved by hand: at y 12 the hero
        // falls, sits 1.2 below the probe and the probe moves down, while at y 5 falling clears
        // and clips[1] plays, and after 300 more calls the probe settles near 1.2.
        GroundTest ground = fighter.groundTest;
        ground.transform.position = new Vector3(0, 12, 0);
        ground.KeepMeOnTheGround();
        Assert.True(fighter.fighter.animator.GetBool("falling"));
        Assert.Equal(ground.transform.position.y - 1.2f, fighter.transform.position.y, 3);
        Assert.True(ground.transform.position.y < 12);
        ground.transform.position = new Vector3(0, 5, 0);
        ground.KeepMeOnTheGround();
        Assert.False(fighter.fighter.animator.GetBool("falling"));
        Assert.True(Scene.Get<Sound>().clips[1].isPlaying);
        for (int i = 0; i < 300; i++)
            ground.KeepMeOnTheGround();
        Assert.Equal(1.2f, ground.transform.position.y, 1);
    }

    [Fact]
    public void AFightSpotTakenFromBehindDies() {
        Fighter fighter = Explore.Start();
        FightSpotAi spot = GameObject.Find("FightSpotBehind").GetComponent<FightSpotAi>();
        Animator spotEnemy = spot.animator;
        // turned back from -180, its yaw reads just short of 360
        spot.transform.eulerAngles = new Vector3(0, 359.99f, 0);
        // Reaching x -6 behind the spot sets sneaking, and x -9.2 kills it: die and
        // punchFromBehind are set, the spot jumps to x -1000 and the game stays in Explore.
        Explore.WalkTo(fighter, -6);
        Assert.True(fighter.exploreSetting.sneaking);
        Explore.WalkTo(fighter, -9.2f);
        Assert.True(spotEnemy.GetBool("die"));
        Assert.True(fighter.fighter.animator.GetBool("punchFromBehind"));
        Assert.Equal(-1000f, spot.transform.position.x);
        Assert.Equal(GameState.Explore, Scene.Get<GameManager>().gameState);
        // After 3.1 s the spot's enemy object reads false and the spot is disabled.
        Scene.Run("wait 3.1");
        Assert.False(spotEnemy);
        Assert.False(spot.enabled);
    }

    [Fact]
    public void AFightSpotMetFaceOnStartsAFightAndShowsItsDoor() {
        Fighter fighter = Explore.Start();
        FightSpotAi spot = GameObject.Find("FightSpotBehind").GetComponent<FightSpotAi>();
        GameObject item = spot.belongedItem;
        Assert.False(spot.belongedDoor.activeSelf);
        // after ten seconds the spot has turned round to face the hero
        Scene.Run("wait 9.5");
        Assert.True(spot.animator.GetBool("wantToTurn"));
        Scene.Run("wait 1");
        Assert.Equal(180f, spot.transform.eulerAngles.y, 0);
        Explore.WalkTo(fighter, -5.2f);
        Assert.Equal(GameState.Combat, Scene.Get<GameManager>().gameState);
        Assert.True(spot.belongedDoor.activeSelf);
        Scene.Run("wait 0.05");
        Assert.False(item);
        Assert.True(fighter.enemy.animator.gameObject.activeSelf);
        // it comes in from seven units away
        Assert.InRange(fighter.enemy.animator.transform.position.x - fighter.transform.position.x, -7, -6.5f);
    }

    [Fact]
    public void TheFightSpotsTurnEveryTenSeconds() {
        Explore.Start();
        FightSpotAi spot = GameObject.Find("FightSpot").GetComponent<FightSpotAi>();
        // The yaw goes from 0 to 180 at 11 s and back to 0 at 21 s; set by hand to 359.99, it
        // still reaches 180 ten seconds later.
        Scene.Run("wait 11");
        Assert.Equal(180f, spot.transform.eulerAngles.y, 0);
        Scene.Run("wait 10");
        Assert.Equal(0f, spot.transform.eulerAngles.y, 0);
        // a yaw just short of 360 is near 0 too
        spot.transform.eulerAngles = new Vector3(0, 359.99f, 0);
        Scene.Run("wait 10");
        Assert.Equal(180f, spot.transform.eulerAngles.y, 0);
    }
}
