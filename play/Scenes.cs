/*
 * The game's scenes in build order, each built as Unity's scene file would hold it: the objects,
 * their components, the links between them, the tags and names the scripts look up, and the
 * animator states with their StateMachineBehaviours. Art, sounds and every field left unset here
 * get blank placeholders from the host when the scene loads.
 */
using System;
using System.Collections.Generic;
using Soomla.Store.Example;
using UnityEngine;

public static class Scenes {
    /// <summary>
    /// The index is the build index: Register pairs Names[i] with builders[i], so the two lists
    /// must stay in the same order and builders must be at least as long.
    /// </summary>
    public static readonly string[] Names = {
        "Splash", "MainMenu", "Game", "Loading", "Map", "Story", "Upgrade", "Medal", "GunGame", "TutorialGame", "Login"
    };
    /// <summary>
    /// The layer of the ground that GroundTest casts its ray at.
    /// </summary>
    public const int GroundLayer = 8;
    /// <summary>
    /// Sets both the count of Polici map items and the count of stages GunGame gives the fighter.
    /// </summary>
    public const int DetectiveLevels = 5;
    /// <summary>
    /// Sets the number of stories Stories builds and the length of each quest text and image array
    /// in the Story scene.
    /// </summary>
    public const int StoryCount = 30;

    public static void Register() {
        // Returns at once when scenes already exist, so calling Register twice adds nothing.
        if (Host.SceneCount > 0)
            return;
        Action[] builders = { Splash, MainMenuScene, Game, Loading, Map, StoryScene, Upgrade, Medal, GunGame, TutorialGame, Login };
        for (int i = 0; i < Names.Length; i++)
            Host.AddScene(Names[i], builders[i]);
    }

    /// <summary>
    /// The tag is set before parenting; SetParent with false keeps the local transform, and x and y
    /// then become offsets from the parent, or world coordinates for a root, with z always 0.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = null, float x = 0, float y = 0) {
        GameObject go = new GameObject(name);
        if (tag != null)
            go.tag = tag;
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// An object the scene holds hidden until a script shows it on an event.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent) {
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Builds the object through Obj and returns the new component, so callers reach the object
    /// through its gameObject.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component, new() {
        return Obj(name, parent, null, x, y).AddComponent<T>();
    }

    /// <summary>
    /// A script's array of texts or images, each an object named name[i] under the parent.
    /// </summary>
    static T[] Parts<T>(string name, GameObject parent, int count) where T : Component, new() {
        // Names run name[0] to name[count-1], so the Story scene's testers are "testers[0]" to
        // "testers[29]".
        T[] parts = new T[count];
        for (int i = 0; i < count; i++)
            parts[i] = Make<T>(name + "[" + i + "]", parent);
        return parts;
    }

    // ---- 0 Splash ----

    static void Splash() {
        // The store object is tagged Soomla, given its purchase script, left inactive and handed
        // to the ads manager's Soomla field.
        AdsManager ads = Make<AdsManager>("AdsManager");
        GameObject store = Obj("Store", null, "Soomla");
        store.AddComponent<InAppPurchace>();
        store.SetActive(false);
        ads.Soomla = store;
        // The menu music is the only object in this scene given DoNotDestroy.
        Make<AudioSource>("MenuMusic").gameObject.AddComponent<DoNotDestroy>();
    }

    // ---- 1 MainMenu ----

    static void MainMenuScene() {
        Make<MainMenu>("MainMenu");
        Make<CursorScript>("Cursor");
    }

    // ---- 2 Game and the fighting parts of 8 GunGame ----

    static FighterAnimations Moves(BeatingPart state, bool isEnemy = false) {
        // Shorthand for an animator state behaviour that sets only the fighting part and the side.
        return new FighterAnimations { state = state, isEnemy = isEnemy };
    }

    /// <summary>
    /// A trigger sphere under the body that records its fighter, the part it strikes with and its
    /// side; the hands of both hero and enemy point back at the one Fighter.
    /// </summary>
    static PartCollider Hand(string name, GameObject body, Fighter fighter, BeatingPart part, bool isEnemy) {
        PartCollider hand = Make<PartCollider>(name, body);
        hand.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        hand.fighter = fighter;
        hand.part = part;
        hand.isEnemy = isEnemy;
        return hand;
    }

    /// <summary>
    /// A tagged trigger collider at height y on the body; the tags differ by side, MyHead and MyMid
    /// for the hero, Head and Mid for the enemy.
    /// </summary>
    static T Target<T>(string name, GameObject body, string tag, float y) where T : Collider, new() {
        T target = Obj(name, body, tag, 0, y).AddComponent<T>();
        target.isTrigger = true;
        return target;
    }

    /// <summary>
    /// Builds every object a fight needs and links them both ways; Game and GunGame both call it
    /// and then set their own mode flags on the result.
    /// </summary>
    static Fighter Fighting() {
        GameObject root = Obj("Fighter", null, "Player");
        Fighter fighter = root.AddComponent<Fighter>();
        // The wall detector is a box on the root object itself, not on a child.
        fighter.exploreSetting.wallDetector = root.AddComponent<BoxCollider>();
        GameManager gameManager = Make<GameManager>("GameManager");
        gameManager.gameMode = GameMode.Default;
        fighter.gameManager = gameManager;
        // GameManager and Fighter reference each other, and both links are set here.
        gameManager.fighter = fighter;

        GameObject hero = Obj("Hero", root);
        Animator heroAnimator = hero.AddComponent<Animator>();
        // Idle and the two punches carry the guarding, right-hand and left-hand parts.
        heroAnimator.AddState("Idle", "", 0, Moves(BeatingPart.Guard));
        heroAnimator.AddState("PunchRight", "", 0, Moves(BeatingPart.RightHand));
        heroAnimator.AddState("PunchLeft", "", 0, Moves(BeatingPart.LeftHand));
        // Special and Combo both strike with the right hand and differ only in which exit flag
        // they set.
        heroAnimator.AddState("Special", "", 0, new FighterAnimations { state = BeatingPart.RightHand, exitSpecials = true });
        heroAnimator.AddState("Combo", "", 0, new FighterAnimations { state = BeatingPart.RightHand, exitCombo = true });
        // Shoot and the two elevator states carry no fighting part, only their own flag.
        heroAnimator.AddState("Shoot", "", 0, new FighterAnimations { Shoot = true });
        heroAnimator.AddState("ElevatorUp", "", 0, new FighterAnimations { upElevator = true });
        heroAnimator.AddState("ElevatorDown", "", 0, new FighterAnimations { downElevator = true });
        fighter.fighter.animator = heroAnimator;
        Hand("HeroRightHand", hero, fighter, BeatingPart.RightHand, false);
        Hand("HeroLeftHand", hero, fighter, BeatingPart.LeftHand, false);
        Target<SphereCollider>("HeroHead", hero, "MyHead", 1.6f);
        Target<BoxCollider>("HeroMid", hero, "MyMid", 1f);

        // The enemy is a separate root at x 7, not a child of the fighter at 0.
        GameObject enemy = Obj("Enemy", null, "Enemy", 7);
        Animator enemyAnimator = enemy.AddComponent<Animator>();
        enemyAnimator.AddState("Walk", "", 0, new FighterAnimations { isEnemy = true, EnemyWalking = true });
        enemyAnimator.AddState("Guard", "", 0, Moves(BeatingPart.Guard, true));
        // Only the two attack states pass "attacking" as the second argument; every other state of
        // this animator passes an empty string.
        enemyAnimator.AddState("AttackUp", "attacking", 0, Moves(BeatingPart.RightHand, true));
        enemyAnimator.AddState("AttackDown", "attacking", 0, Moves(BeatingPart.LeftHand, true));
        // Dizzy guards with the damage animation turned off.
        enemyAnimator.AddState("Dizzy", "", 0, new FighterAnimations { isEnemy = true, state = BeatingPart.Guard, disableDamageAnimation = true });
        fighter.enemy.animator = enemyAnimator;
        fighter.enemy.EnemyRightHandRef = Hand("EnemyRightHand", enemy, fighter, BeatingPart.RightHand, true).gameObject;
        fighter.enemy.EnemyLeftHandRef = Hand("EnemyLeftHand", enemy, fighter, BeatingPart.LeftHand, true).gameObject;
        fighter.enemy.head_Col = Target<SphereCollider>("EnemyHead", enemy, "Head", 1.6f);
        fighter.enemy.body_Col = Target<BoxCollider>("EnemyMid", enemy, "Mid", 1f);
        // Two face objects, both at the head's height of 1.6.
        fighter.enemy.head = new[] { Obj("EnemyFace", enemy, null, 0, 1.6f), Obj("EnemyFace2", enemy, null, 0, 1.6f) };

        GameObject camera = Obj("Camera", null, "MainCamera", 0, 2);
        // Obj placed it at (0, 2, 0); as a root, setting position then moves it to z -10 while
        // keeping height 2.
        camera.transform.position = new Vector3(0, 2, -10);
        camera.AddComponent<Camera>();
        Animator cameraAnimator = camera.AddComponent<Animator>();
        cameraAnimator.AddState("Idle");
        // Besides Idle the camera has two states whose behaviours set CameraAnimationEvents flags:
        // EnemyDown sets resetTimeScale and ZoomBack, Slide sets backgroundSlide.
        cameraAnimator.AddState("EnemyDown", "", 0, new CameraAnimationEvents { resetTimeScale = true, ZoomBack = true });
        cameraAnimator.AddState("Slide", "", 0, new CameraAnimationEvents { backgroundSlide = true });
        fighter.attachments.camAnimator = cameraAnimator;
        fighter.attachments.camHolder = camera.transform;

        // Ten coin objects under the pooler, each with a Rigidbody2D held in the pooler's array;
        // the same pooler is set as both attachments.coin and coins on the fighter.
        CoinPooler pooler = Make<CoinPooler>("CoinPooler");
        pooler.gameManager = gameManager;
        pooler.coins = new Rigidbody2D[10];
        for (int i = 0; i < pooler.coins.Length; i++) {
            Coins coin = Make<Coins>("Coin" + i, pooler.gameObject);
            coin.rigid = coin.gameObject.AddComponent<Rigidbody2D>();
            pooler.coins[i] = coin.rigid;
        }
        fighter.attachments.coin = pooler;
        fighter.coins = pooler;

        // Eleven colours step from green to red: entry i is (i/10, 1 - i/10, 0), so entry 0 is
        // pure green, entry 5 is (0.5, 0.5, 0) and entry 10 is pure red.
        fighter.attachments.lifeBar_color = new Color[11];
        for (int i = 0; i < fighter.attachments.lifeBar_color.Length; i++)
            fighter.attachments.lifeBar_color[i] = new Color(i / 10f, 1 - i / 10f, 0);

        Sound sound = Make<Sound>("Sound");
        // 31 audio sources named Clip0 to Clip30 under Sound, and below three named GunClip0 to
        // GunClip2 under SoundGun.
        sound.clips = new AudioSource[31];
        for (int i = 0; i < sound.clips.Length; i++)
            sound.clips[i] = Make<AudioSource>("Clip" + i, sound.gameObject);
        SoundGun soundGun = Make<SoundGun>("SoundGun");
        soundGun.clips = new AudioSource[3];
        for (int i = 0; i < soundGun.clips.Length; i++)
            soundGun.clips[i] = Make<AudioSource>("GunClip" + i, soundGun.gameObject);
        Share share = Make<Share>("Share");
        // These UI pieces start hidden under their owners.
        share.shareAssets = Hidden("shareAssets", share.gameObject);
        gameManager.critics_Object_specialNefleh = Hidden("critics_Object_specialNefleh", gameManager.gameObject);
        gameManager.critics_Object_fullLife = Hidden("critics_Object_fullLife", gameManager.gameObject);
        gameManager.detectiveUi = Hidden("detectiveUi", gameManager.gameObject);
        gameManager.DetectiveStars = new GameObject[3];
        for (int i = 0; i < gameManager.DetectiveStars.Length; i++)
            gameManager.DetectiveStars[i] = Hidden("DetectiveStars" + i, gameManager.gameObject);
        // The first clapper is visible from the start, the second hidden.
        fighter.attachments.clapper = new[] { Obj("clapper[0]", root), Hidden("clapper[1]", root) };
        fighter.attachments.ResumeText = Hidden("ResumeText", root).AddComponent<UnityEngine.UI.Text>();
        fighter.attachments.ShareGameOver = Hidden("ShareGameOver", root);
        fighter.attachments.YouHaveFilm = Hidden("YouHaveFilm", root);
        fighter.attachments.YouDontHaveFilm = Hidden("YouDontHaveFilm", root);
        fighter.attachments.FreeCoinsIcon = Hidden("FreeCoinsIcon", root);
        fighter.ButtonPayFilm = Hidden("ButtonPayFilm", root);
        Make<FrameRate>("FrameRate");
        Make<AnimationFX>("AnimationFX");

        // Fighter's pointer handlers are added to the host's pointer-down and pointer-up lists.
        Host.PointerDown.Add(fighter.OnPointerDown);
        Host.PointerUp.Add(fighter.OnPointerUp);
        return fighter;
    }

    static void Game() {
        Fighter fighter = Fighting();
        // The Game scene is this fight with Looti mode switched on; GunGame does not set it.
        fighter.gameManager.isLootiMode = true;
    }

    // ---- 3 Loading ----

    static void Loading() {
        Make<Loading>("Loader");
    }

    // ---- 4 Map ----

    static void Map() {
        MapManager map = Make<MapManager>("MapManager");
        map.maxPose = 800;
        map.minPose = -3200;
        map.mainPanel = Obj("MainPanel");
        map.mapsPanel = Obj("MapsPanel");
        map.mapsPoliciPanel = Obj("MapsPoliciPanel");
        // One inactive StoryManager, holding its own list from Stories, is shared by every map
        // item of both panels.
        StoryManager stories = Make<StoryManager>("StoryManager");
        stories.story = Stories();
        stories.gameObject.SetActive(false);
        // Twenty LootiWar items named Level1 to Level20 under MapsPanel, then Polici1 to Polici5
        // under MapsPoliciPanel; numbering starts at 1.
        map.mapItem = MapItems(GameKind.LootiWar, 20, "Level", map.mapsPanel, map, stories);
        map.mapItemPolici = MapItems(GameKind.Polici, DetectiveLevels, "Polici", map.mapsPoliciPanel, map, stories);
    }

    static MapItem[] MapItems(GameKind kind, int count, string name, GameObject panel, MapManager map, StoryManager stories) {
        MapItem[] items = new MapItem[count];
        for (int i = 0; i < count; i++) {
            items[i] = Make<MapItem>(name + (i + 1), panel);
            items[i].kind = kind;
            items[i].mapManager = map;
            items[i].storyManager = stories;
        }
        return items;
    }

    // ---- 5 Story ----

    /// <summary>
    /// Placeholder stories, one a level: the telling kinds and the quests a fight wins in turn, two
    /// planes of four answers each.
    /// </summary>
    public static List<Story> Stories() {
        // Story i takes tellings[i % 5], so stories 0, 5, 10 and so on use QuestAnswer and story 7
        // uses Releationship.
        StoryTellingKind[] tellings = {
            StoryTellingKind.QuestAnswer, StoryTellingKind.AutoSelect, StoryTellingKind.Releationship,
            StoryTellingKind.Answering, StoryTellingKind.NoStory
        };
        List<Story> stories = new List<Story>();
        for (int i = 0; i < StoryCount; i++) {
            // For story 7, gameQuest1 is QuestKind value 1 + 7 % 5 = 3 with count 1 + 7 % 3 = 2,
            // quest 2 is Kill twice, quest 3 is Null, and the background is BackgroundKind value 7
            // % 9 = 7.
            Story story = new Story {
                finalWord = "End of story " + i,
                storyTellingKind = tellings[i % tellings.Length],
                gameQuest1 = (QuestKind)(1 + i % 5),
                gameQuest1_Count = 1 + i % 3,
                gameQuest2 = QuestKind.Kill,
                gameQuest2_Count = 2,
                gameQuest3 = QuestKind.Null,
                bakgroundKind = (BackgroundKind)(i % 9),
            };
            for (int p = 0; p < 2; p++) {
                // The support actor cycles through ActorKind values 0 to 3 by (i + p) % 4: story 7
                // gives 3 for plane 0 and 0 for plane 1.
                plane plane = new plane {
                    mainQuestLine1 = "Story " + i + " plane " + p + " line 1",
                    mainQuestLine2 = "Story " + i + " plane " + p + " line 2",
                    mainQuestLine3 = "Story " + i + " plane " + p + " line 3",
                    supportActor = (ActorKind)((i + p) % 4),
                };
                // Four answers a plane, each with a short answer, three full wordings and three
                // reactions, all numbered by a.
                for (int a = 0; a < 4; a++)
                    plane.answer.Add(new Answers {
                        short_Answer = "Answer " + a,
                        complete_Answers_1 = "Answer " + a + " said 1", complete_Answers_2 = "Answer " + a + " said 2",
                        complete_Answers_3 = "Answer " + a + " said 3",
                        react_1 = "Reaction " + a + " 1", react_2 = "Reaction " + a + " 2", react_3 = "Reaction " + a + " 3",
                    });
                story.plane.Add(plane);
            }
            stories.Add(story);
        }
        return stories;
    }

    static void StoryScene() {
        StoryManager stories = Make<StoryManager>("StoryManager");
        // Unlike the Map scene's copy, this StoryManager stays active and gets its canvases and UI
        // arrays.
        stories.story = Stories();
        stories.testerCanvas = Hidden("testerCanvas", stories.gameObject);
        stories.questCanvas = Hidden("questCanvas", stories.gameObject);
        // The testers array has a fixed 30 texts, while the four quest arrays follow StoryCount,
        // all under their hidden canvases.
        stories.testers = Parts<UnityEngine.UI.Text>("testers", stories.testerCanvas, 30);
        stories.QuestNames = Parts<UnityEngine.UI.Text>("QuestNames", stories.questCanvas, StoryCount);
        stories.QuestAmar = Parts<UnityEngine.UI.Text>("QuestAmar", stories.questCanvas, StoryCount);
        stories.QuestLines = Parts<UnityEngine.UI.Image>("QuestLines", stories.questCanvas, StoryCount);
        stories.QuestLinesBack = Parts<UnityEngine.UI.Image>("QuestLinesBack", stories.questCanvas, StoryCount);
        stories.formul = Make<UnityEngine.UI.Text>("formul", stories.questCanvas);
        textFiles text = Make<textFiles>("TextFile");
        // The text component gets a TextAsset of two lines split by \n.
        text.textFile = new TextAsset("سلام لوتی\nمرحله 12 از 20");
    }

    // ---- 6 Upgrade, 7 Medal ----

    static void Upgrade() {
        UpgradeManager upgrade = Make<UpgradeManager>("UpgradeManager");
        // The three help panels start hidden under the upgrade manager.
        upgrade.helpLifePanel = Hidden("helpLifePanel", upgrade.gameObject);
        upgrade.helpLightPanel = Hidden("helpLightPanel", upgrade.gameObject);
        upgrade.helpBuyPanel = Hidden("helpBuyPanel", upgrade.gameObject);
    }

    static void Medal() {
        // The Medal scene holds a medal manager and an attributes object with no links set between
        // them.
        Make<MedalManager>("MedalManager");
        Make<Attributes>("Attributes");
    }

    // ---- 8 GunGame ----

    static void GunGame() {
        // Reuses the whole fight build, then switches it to the detective character, detective and
        // open-world mode and the explore state.
        Fighter fighter = Fighting();
        GameManager gameManager = fighter.gameManager;
        fighter.characterMode = CharacterMode.Detective;
        gameManager.isDetectiveMode = true;
        gameManager.gameState = GameState.Explore;
        gameManager.isOpenWorld = true;
        GameObject root = fighter.gameObject;
        // The hero root turns 90 degrees about y while the gunmen turn -90, so they face opposite
        // ways along x.
        root.transform.eulerAngles = new Vector3(0, 90, 0);

        // A separate child at height 1, tagged Player with a box collider, becomes the fighter's
        // bulletCollider.
        fighter.bulletCollider = Obj("HeroBody", root, "Player", 0, 1);
        fighter.bulletCollider.AddComponent<BoxCollider>();
        // GroundTest sits at height 1.2 as its own root; its mask 1 << 8 = 256 selects only
        // GroundLayer, the layer Ground puts every ground box on, and its ray range is 2.
        GroundTest groundTest = Make<GroundTest>("GroundTest", null, 0, 1.2f);
        groundTest.Poser = root.transform;
        groundTest.gameManager = gameManager;
        groundTest.groundLayer = 1 << GroundLayer;
        groundTest.height = 1.2f;
        groundTest.rayRange = 2;
        fighter.groundTest = groundTest;

        // The grenade waits at (-100, 100) with its Rigidbody and sphere collider handed to the
        // fighter; the three hero bullets below wait at (-1000, -1000).
        Generade grenade = Make<Generade>("Grenade", null, -100, 100);
        grenade.rigidBody = grenade.gameObject.AddComponent<Rigidbody>();
        grenade.detective = fighter;
        fighter.generade = grenade.rigidBody;
        fighter.generadeCol = grenade.gameObject.AddComponent<SphereCollider>();
        fighter.attachments.bullete = new Rigidbody[3];
        for (int i = 0; i < fighter.attachments.bullete.Length; i++) {
            Bullete bullet = Make<Bullete>("HeroBullet" + i, null, -1000, -1000);
            fighter.attachments.bullete[i] = bullet.gameObject.AddComponent<Rigidbody>();
        }

        LevelDesigner designer = Make<LevelDesigner>("LevelDesigner");
        // Each street's ground is 120 wide, the same as stagesSteps; centred at x 0 it spans -60
        // to 60.
        designer.stagesSteps = 120;
        designer.stages = new GameObject[3];
        for (int i = 0; i < designer.stages.Length; i++) {
            GameObject street = Obj("Street" + i);
            Ground("StreetGround" + i, street, 0, 0, 120);
            // The street is built as a scene object, and the stage list keeps what Host.MakeAsset
            // returns for it.
            designer.stages[i] = Host.MakeAsset(street);
        }
        fighter.leveldesigner = designer;

        Rigidbody enemyBullet = Make<Rigidbody>("EnemyBullet");
        enemyBullet.gameObject.AddComponent<SphereCollider>();
        // The enemy bullet has a Rigidbody, a sphere collider and a Bullete marked as coming from
        // an enemy; every gunman of every stage gets this same Rigidbody.
        enemyBullet.gameObject.AddComponent<Bullete>().bulletFromEnemy = true;
        Host.MakeAsset(enemyBullet.gameObject);
        fighter.stages = new GameObject[DetectiveLevels];
        // Level numbers run 1 to DetectiveLevels and fill indexes 0 to DetectiveLevels - 1.
        for (int level = 1; level <= DetectiveLevels; level++)
            fighter.stages[level - 1] = Host.MakeAsset(Stage(level, enemyBullet));

        // InGameIntegration stands at x 15 and points at the hero root.
        InGameIntegration social = Make<InGameIntegration>("InGameIntegration", null, 15);
        social.hero = root;
    }

    /// <summary>
    /// top is the upper face: the box is 1 high and centred at top - 0.5, so UpperGround at x 51,
    /// top 10 and width 12 spans x 45 to 57 and y 9 to 10.
    /// </summary>
    static void Ground(string name, GameObject stage, float x, float top, float width) {
        BoxCollider ground = Obj(name, stage, "Ground", x, top - 0.5f).AddComponent<BoxCollider>();
        // Layer 8 is what GroundTest's mask selects.
        ground.gameObject.layer = GroundLayer;
        ground.size = new Vector3(width, 1, 10);
    }

    /// <summary>
    /// A detective level: every tagged object Fighter.Start looks up, laid out along x.
    /// </summary>
    static GameObject Stage(int level, Rigidbody enemyBullet) {
        // Along x: evidence items and key at -50, wall -20, rear fight spot -10, details 5,
        // evidence spots 6 to 19, key spots 24 and 26, stairs 35, elevator 45, set piece 75, fight
        // spot 95, door 105 and end 115, all over a main ground spanning -50 to 150.
        GameObject stage = Obj("Stage" + level);
        Ground("Ground", stage, 50, 0, 200);
        Ground("UpperGround", stage, 51, 10, 12);
        Obj("Details", stage, "Details", 5);
        for (int i = 1; i <= 3; i++)
            Make<InGameItems>("Evidence" + i, stage, -50).gameObject.tag = "Evidence";
        InGameItems key = Make<InGameItems>("Key", stage, -50);
        key.kind = ItemKinds.Keys;
        key.gameObject.tag = "Key";
        for (int i = 0; i < 2; i++) {
            // Each evidence-spot tag gets two objects of the same name one unit apart.
            Obj("EvidenceSpot", stage, "EvidenceSpot", 6 + i);
            Obj("EvidenceSpot2", stage, "EvidenceSpot2", 12 + i);
            Obj("EvidenceSpot3", stage, "EvidenceSpot3", 18 + i);
        }
        Obj("KeySpot1", stage, "KeySpot", 24);
        Obj("KeySpot2", stage, "KeySpot", 26);

        StairSelector stairs = Make<StairSelector>("Stairs", stage, 35);
        stairs.gameObject.tag = "Stairs";
        Elevator elevator = Make<Elevator>("Elevator", stage, 45);
        elevator.gameObject.tag = "Elevator";
        // The elevator's top marker is 10 above it, level with UpperGround's top at 10.
        elevator.up = Obj("ElevatorTop", elevator.gameObject, null, 0, 10).transform;
        elevator.upArrow = Hidden("upArrow", elevator.gameObject);
        elevator.downArrow = Hidden("downArrow", elevator.gameObject);

        SetPieceTtrigger setPiece = Make<SetPieceTtrigger>("SetPiece", stage, 75);
        setPiece.gameObject.tag = "SetPiece";
        setPiece.enemyMembers = new[] { Gunman("EnemyA", setPiece.gameObject, 5, enemyBullet), Gunman("EnemyB", setPiece.gameObject, 10, enemyBullet) };

        FightSpot("FightSpot", stage, 95);
        FightSpot("FightSpotBehind", stage, -10);

        // The wall and the door both carry the Wall tag; only the door also gets a sprite and the
        // Door script.
        Obj("Wall", stage, "Wall", -20).AddComponent<BoxCollider>();
        GameObject door = Obj("Door", stage, "Wall", 105);
        door.AddComponent<BoxCollider>();
        door.AddComponent<SpriteRenderer>();
        door.AddComponent<Door>();
        Obj("End", stage, "End", 115);
        return stage;
    }

    static void FightSpot(string name, GameObject stage, float x) {
        // The spot's animator sits on a child object, while its item and door are placed on the
        // stage itself at x + 2 and x + 4.
        FightSpotAi spot = Make<FightSpotAi>(name, stage, x);
        spot.gameObject.tag = "FightSpot";
        spot.animator = Make<Animator>(name + "Enemy", spot.gameObject);
        spot.belongedItem = Obj(name + "Item", stage, null, x + 2);
        spot.belongedDoor = Obj(name + "Door", stage, null, x + 4);
    }

    static EnemyAi Gunman(string name, GameObject setPiece, float x, Rigidbody bullet) {
        // Gunmen are children of the set piece, so x is relative: with the set piece at 75, EnemyA
        // stands at 80 and EnemyB at 85.
        EnemyAi enemy = Make<EnemyAi>(name, setPiece, x);
        enemy.gameObject.tag = "Enemy";
        enemy.gameObject.AddComponent<BoxCollider>();
        enemy.transform.eulerAngles = new Vector3(0, -90, 0);
        enemy.animator = enemy.gameObject.AddComponent<Animator>();
        enemy.animator.AddState("Walk");
        enemy.animator.AddState("Aim", "aim");
        enemy.animator.AddState("Shoot", "shooting");
        // The left and right markers are set-piece children 3 either side of the gunman, so
        // EnemyA's are at 77 and 83.
        enemy.left = Obj(name + "Left", setPiece, null, x - 3).transform;
        enemy.right = Obj(name + "Right", setPiece, null, x + 3).transform;
        // The muzzle is a child 2 above the gunman, so it moves with him.
        enemy.shootPoint = Obj(name + "Muzzle", enemy.gameObject, null, 0, 2).transform;
        enemy.bullete = bullet;
        enemy.spriteLampAi = Make<SpriteRenderer>(name + "Lamp", enemy.gameObject);
        return enemy;
    }

    // ---- 9 TutorialGame, 10 Login ----

    static void TutorialGame() {
        // Only Page0 starts visible; Page1 to Page3 are hidden.
        TutorialManager tutorial = Make<TutorialManager>("TutorialManager");
        tutorial.pages = new GameObject[4];
        for (int i = 0; i < tutorial.pages.Length; i++)
            tutorial.pages[i] = i == 0 ? Obj("Page0", tutorial.gameObject) : Hidden("Page" + i, tutorial.gameObject);
    }

    /// <summary>
    /// No script of the Login scene exists: it is empty.
    /// </summary>
    static void Login() {
    }
}
