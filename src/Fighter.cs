/*
 * Drives one player character through three gameplay states, exploring, hand-to-hand combat
 * against a single reused enemy, and gun fights at set-piece triggers, with Update dispatching on
 * gameManager.gameState. Start reads saved progress from PlayerPrefs, resets the static flags and,
 * in detective mode, gathers tagged scene objects and scatters the key and evidence among random
 * spots. Static fields and methods let other code reach the live instance through `me`,
 * `attachmentStatic` and `enemyStatic`. Combat runs on Invoke timers: ChangeState reschedules
 * itself to choose enemy attacks, while Beat and Damage apply hits, fill the special-move counters
 * and lead to enemy death or game over.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fighter : MonoBehaviour
{
	/// <summary>
	/// When false, LoadStage instantiates nothing and the scene must already hold the stage.
	/// </summary>
	public bool spawnStages = true;

	/// <summary>
	/// Indexed by the detective level minus one in LoadStage, so level 1 uses element 0.
	/// </summary>
	public GameObject[] stages;

	public CharacterMode characterMode;

	/// <summary>
	/// The one enemy used for every fight; Restart moves it, refills its life and picks new looks
	/// instead of creating another object. Start also publishes it as enemyStatic for the static
	/// methods.
	/// </summary>
	public Life enemy = new Life();

	private int damage_Right_State = Animator.StringToHash("Base.BeatRight");

	private int damage_Left_State = Animator.StringToHash("Base.BeatLeft");

	/// <summary>
	/// Player life data; reborn paths set fighter.life back to myLife, and the bar display caps it
	/// at 10.
	/// </summary>
	public Life fighter = new Life();

	public Attachments attachments = new Attachments();

	public UI_Assets ui_assets = new UI_Assets();

	/// <summary>
	/// Set in Start so the static Shoot can reach the gun effect, hand pose and bullet pool without
	/// an instance.
	/// </summary>
	private static Attachments attachmentStatic;

	private Specials specials = new Specials();

	public GameManager gameManager;

	/// <summary>
	/// True from ActiveSpecial until ExitSpecials; while set, Beat ignores the enemy's guard and
	/// adds damage, Damage skips the hurt animation and Combat drops pointer input.
	/// </summary>
	public static bool isSpecial;

	/// <summary>
	/// Raised by ExitSpecials and consumed once by the next Combat frame, which awards follow-up
	/// counters and restarts the enemy timer.
	/// </summary>
	private static bool oneTimeExitSpecial;

	public Settings settings = new Settings();

	public UiSets uiSets = new UiSets();

	/// <summary>
	/// The live instance, assigned in Start; EndElevator and ZoomBack dereference it, so they must
	/// not run before Start.
	/// </summary>
	private static Fighter me;

	/// <summary>
	/// How many Run calls pass before a slide; after each slide it is re-rolled with
	/// Random.Range(3, 6), which yields 3, 4 or 5.
	/// </summary>
	private int turnEnd = 4;

	public ExploreSetting exploreSetting = new ExploreSetting();

	public ExploreDirection exploreDirection;

	public static Life enemyStatic = new Life();

	/// <summary>
	/// Life restored on reborn. Start derives it from saved stars, so it can exceed 10, e.g. 11
	/// with 30 stars.
	/// </summary>
	protected int myLife = 10;

	/// <summary>
	/// When set, the next Combat frame clears it and schedules ChangeState two seconds later.
	/// </summary>
	public static bool haveToChangeEnemyState = false;

	/// <summary>
	/// Set by EnterEnemyState; when true, Beat still removes life but skips the enemy damage
	/// animation and reaction timers.
	/// </summary>
	private static bool disableDamageAnimation = false;

	/// <summary>
	/// Set when the fighter enters Guard, cleared by a hand hit; ComboCounter uses it to decide
	/// whether comboTimer runs down.
	/// </summary>
	private static bool haveToResetComboTimer = false;

	/// <summary>
	/// Cleared when a swipe fires and set again by EnterState(Guard), allowing one swipe per return
	/// to guard.
	/// </summary>
	private static bool canSwipeBack = true;

	/// <summary>
	/// Lets Damage hurt the player once per enemy attack; EnterEnemyState re-arms it when the enemy
	/// goes back to Guard.
	/// </summary>
	private static bool oneTimeDamageMe = false;

	/// <summary>
	/// Restart clears it and SlideDone sets it; Update spawns a new enemy only when the old one is
	/// dead and this is set.
	/// </summary>
	private static bool canSpawnEnemy = true;

	/// <summary>
	/// True while facing negative x. It mirrors the camera pan, the enemy spawn side and yaw, swipe
	/// signs, which screen half attacks, and the life-bar layout.
	/// </summary>
	public static bool isReversDirection = false;

	/// <summary>
	/// Two-slot queue of pending attacks (1 up, 2 down, 0 empty). NextMove writes into it,
	/// EnterState empties the slot at currentPattern, and a non-zero sum drives the animator
	/// "haveToAct" flag.
	/// </summary>
	public static int[] moveBufferPattern = new int[2];

	/// <summary>
	/// Slot that EnterState empties next; it wraps back to 0 when it reaches the array length.
	/// </summary>
	private static int currentPattern = 0;

	/// <summary>
	/// Copy of enemyCounts refreshed each Combat frame so static readers can see it.
	/// </summary>
	public static float enemyCounStatic = 0f;

	private bool oneTimeDefending;

	private bool gameOver;

	/// <summary>
	/// Counts hand hits reported through EnterState; above 3 each landed Beat fills the Pekhe
	/// counter, above 6 the fighter is treated as doing a combo.
	/// </summary>
	private static int comboTimer = 0;

	private bool enemyReaches;

	private bool mouseDown;

	public bool mousePressed;

	public bool CanShoot;

	/// <summary>
	/// Starts true; StartGame clears it, and Update skips all gameplay while it is set.
	/// </summary>
	private bool paused = true;

	/// <summary>
	/// Set by SetFadeOff one second after StartGame; gates the Escape pause key and the R reload
	/// key.
	/// </summary>
	private bool afterFade;

	/// <summary>
	/// Guards StartGame so a second call does nothing.
	/// </summary>
	private bool onetimeStartGame;

	public Image[] movePattern_Image;

	public GameObject[] current_Pattern_Icon;

	public GameObject[] next_Pattern;

	public Sprite[] direction_Images;

	/// <summary>
	/// Touch zone for the current frame; Update resets it to Not_Clicked before the state handler,
	/// so blocks and attacks only last while input keeps setting it.
	/// </summary>
	private MousePose mousePose;

	public static BeatingPart fighterState;

	public static BeatingPart enemyPunchDirection;

	/// <summary>
	/// Side the enemy is guarding; a Beat on this same side is blocked unless a special is running.
	/// </summary>
	private Direction enemyDirectionState;

	private FighterState enemyState;

	/// <summary>
	/// Eased toward enemyDirectionTarget (0 or 1) each Combat frame and fed to the enemy animator's
	/// "direction" float.
	/// </summary>
	private float enemyDirection;

	private float enemyDirectionTarget;

	/// <summary>
	/// Offset from currentPattern at which NextMove places the next queued attack.
	/// </summary>
	private int nextBuffer;

	/// <summary>
	/// Current horizontal camera offset from the fighter; CamPoser eases it and Awake uses the
	/// starting 3.4 for the first placement.
	/// </summary>
	private float pan = 3.4f;

	/// <summary>
	/// Ratio from screen pixels to the canvas reference resolution, rebuilt every frame in Update.
	/// </summary>
	private Vector2 ScreenScale;

	public static GameObject EnemyRightHand;

	public static GameObject EnemyLeftHand;

	private Direction enemyBeatedDirection;

	public static bool enemyWalking = false;

	/// <summary>
	/// Counts enemies killed while a special was active; exposed through GetSpecialNefleh.
	/// </summary>
	protected int specialNefleh = 0;

	private int resume_timer;

	/// <summary>
	/// Enemies defeated in this run. In detective mode Restart treats any value above 0 as a won
	/// fight and returns to exploring.
	/// </summary>
	protected int enemyCounts = 0;

	/// <summary>
	/// Number of times each special was used; the public count getters return them floored.
	/// </summary>
	protected float s_chack_count = 0f;

	protected float s_pekhe_count = 0f;

	protected float s_zaye_count = 0f;

	protected float s_arbade_count = 0f;

	public GroundTest groundTest;

	public CoinPooler coins;

	/// <summary>
	/// Counts Run calls since the last slide and is compared with turnEnd.
	/// </summary>
	private int turn;

	public GameObject ButtonPayFilm;

	/// <summary>
	/// Pointer position at the start of a press; the swipe is measured from here.
	/// </summary>
	private Vector2 firstPressPos;

	private Vector2 currentSwipe;

	public bool swiping;

	public GameObject testIcon1;

	public GameObject testIcon2;

	private bool OneTimeCombo;

	private bool fighterDoingCombo;

	/// <summary>
	/// Last countdown number shown by ResumeCounter, so the counter sound plays only when the
	/// number changes.
	/// </summary>
	private int oldCounter;

	/// <summary>
	/// Counts consecutive ChangeState ticks that found the player mid-swipe; the second one makes
	/// the enemy joke and hurts the player.
	/// </summary>
	private int jokeTimer;

	/// <summary>
	/// These three hold, in canvas units, the y that splits upper from lower touch zones and the
	/// pointer's y.
	/// </summary>
	private float screenMid;

	private float verticalCenter;

	private float verticalMousePosition;

	public GameObject bulletCollider;

	private StairSelector currentStairSelector;

	public GameObject[] startGameExtras;

	public bool oneTimeRun;

	public GameObject[] evidences;

	public GameObject keyItem;

	public BoxCollider currentDoor;

	/// <summary>
	/// Set by the wall triggers; Explore refuses to move toward a side whose flag is set.
	/// </summary>
	private bool rightWallColled;

	private bool leftWallColled;

	public bool isNearDoor;

	public static bool clickedOnEvidence = false;

	public static bool clickedOnKey = false;

	private GameObject currentEvidence;

	/// <summary>
	/// Pickups started this frame; oneTimePick blocks a second pickup until the matching Done
	/// callback runs.
	/// </summary>
	private bool pickEvidence;

	private bool pickKey;

	private bool oneTimePick;

	public Toggle graphicDetailToggle;

	public LevelDesigner leveldesigner;

	/// <summary>
	/// Elevator ride state shared with the static elevator callbacks; Start and EndElevator clear
	/// it.
	/// </summary>
	private static bool ElevatorMode = false;

	private static bool ElevatorDownMode = false;

	private static bool ElevatorGoUp = false;

	private static bool ElevatorGoDown = false;

	private static Elevator currentElevator;

	private static Elevator currentElevatorDown;

	/// <summary>
	/// Where the fighter is placed when the ride ends: the top point for an upward ride, the base
	/// for a downward one.
	/// </summary>
	private static Vector3 elevatorEndPose;

	private static bool HaveToResetAfterUpElevator = false;

	private static bool elevatorClicked = false;

	/// <summary>
	/// Eased value sent to the animator "sneak" float; 0 is normal walking and 1.5 is full sneak.
	/// </summary>
	private float sneakFloat;

	private GameObject currentFightSpot;

	/// <summary>
	/// Keys collected. Any value above 0 lets a door trigger open, and it indexes keysUi in
	/// ShowKeys.
	/// </summary>
	private int gameKey;

	/// <summary>
	/// Evidence items collected; indexes starsUi and is exposed through GetDetectiveStars.
	/// </summary>
	private int gameStars;

	private SetPieceTtrigger currentSetPieceTrigger;

	/// <summary>
	/// Round-robin index into the bullet pool used by Shoot.
	/// </summary>
	private static int currentBullet = 0;

	/// <summary>
	/// World point under the pointer, refreshed each GunFight frame; Shoot aims the bullet at it.
	/// </summary>
	private static Vector3 ShootPoint;

	/// <summary>
	/// Request raised by GeneradButton and consumed on the next GunFight frame, which plays the
	/// throw animation and spends one grenade.
	/// </summary>
	private bool throughGenerade;

	private int ownedGenerade;

	public Rigidbody generade;

	public Collider generadeCol;

	/// <summary>
	/// Kind of the special last started; Combat reads it when the special ends to award the
	/// follow-up counter.
	/// </summary>
	private SpecialKinds specialKind;

	/// <summary>
	/// True while specials may not start; Special_Button refuses and the icons are tinted gray.
	/// </summary>
	private bool canNotActiveSpecials;

	/// <summary>
	/// Number of ChangeState ticks the enemy stays in the Zaye state; each tick is two seconds.
	/// </summary>
	private int zayeTimer;

	/// <summary>
	/// Special requested by Special_Button and started by Combat on the next allowed frame, with
	/// sKind as its kind.
	/// </summary>
	private bool doSpecial;

	private int sKind;

	private bool oldCanNotActiveSpecials;

	private bool enemyIsDead;

	/// <summary>
	/// Each of these four getters floors its float use-counter to an int.
	/// </summary>
	public int ChackCount()
	{
		return Mathf.FloorToInt(s_chack_count);
	}

	public int PekheCount()
	{
		return Mathf.FloorToInt(s_pekhe_count);
	}

	public int ZayeCount()
	{
		return Mathf.FloorToInt(s_zaye_count);
	}

	public int ArbadeCount()
	{
		return Mathf.FloorToInt(s_arbade_count);
	}

	/// <summary>
	/// Zeroes the enemy counters and, in detective mode, snaps the camera holder to the fighter
	/// plus the initial pan so the smoothed CamPoser starts from the right place.
	/// </summary>
	private void Awake()
	{
		ui_assets.introButton.SetActive(true);
		ui_assets.introClapper.SetActive(true);
		enemyCounts = 0;
		enemyCounStatic = 0f;
		if (gameManager.isDetectiveMode)
		{
			Vector3 position = new Vector3(transform.position.x + pan, transform.position.y + 0.37f, attachments.camHolder.transform.position.z);
			attachments.camHolder.transform.position = position;
		}
	}

	public int GetSpecialNefleh()
	{
		return specialNefleh;
	}

	private void Start()
	{
		if (gameManager.isOpenWorld)
		{
			leveldesigner.ResetStage();
		}
		// Saved HS_Coins is reset to "0" at every scene start, so coins counted later belong to
		// this run only; every later int.Parse of it depends on the value staying numeric.
		PlayerPrefs.SetString("HS_Coins", string.Empty + 0);
		if (!Application.isEditor)
		{
			foreach (GameObject testTool in attachments.TestTools)
			{
				if (testTool)
				{
					testTool.SetActive(false);
				}
			}
		}
		specialNefleh = 0;
		// Sums LevelStar0 through LevelStar<level>. With 14 stars the upgrade is 100 + floor(4.67)
		// = 104 and myLife is floor(10.4) = 10; with 30 stars it is 110 and myLife 11.
		int stars = 0;
		int levels = PlayerPrefs.GetInt("level") + 1;
		for (int i = 0; i < levels; i++)
		{
			string key = "LevelStar" + i;
			stars += PlayerPrefs.GetInt(key);
		}
		int lifeUpgrade = 100 + Mathf.FloorToInt(stars / 3f);
		PlayerPrefs.SetInt("fighter_life_upgrade", lifeUpgrade);
		myLife = Mathf.FloorToInt(lifeUpgrade / 10f);
		// IgnoreLayerCollision is global, so these layer pairs stop colliding for every object in
		// the scene, not just this one.
		Physics.IgnoreLayerCollision(10, 10);
		Physics.IgnoreLayerCollision(10, 14);
		Physics.IgnoreLayerCollision(14, 14);
		Physics.IgnoreLayerCollision(12, 14);
		Physics.IgnoreLayerCollision(13, 10);
		Physics.IgnoreLayerCollision(13, 14);
		// Static fields survive Application.LoadLevel, so every static flag is reset here or a
		// reloaded scene would inherit the previous run's values.
		attachmentStatic = attachments;
		me = this;
		onetimeStartGame = false;
		isReversDirection = false;
		haveToChangeEnemyState = false;
		isSpecial = false;
		disableDamageAnimation = false;
		haveToResetComboTimer = false;
		canSwipeBack = true;
		oneTimeDamageMe = false;
		oneTimeExitSpecial = false;
		canSpawnEnemy = true;
		oneTimeDefending = false;
		gameOver = false;
		enemyReaches = false;
		mouseDown = false;
		mousePressed = false;
		paused = true;
		afterFade = false;
		onetimeStartGame = false;
		ElevatorMode = false;
		ElevatorDownMode = false;
		ElevatorGoUp = false;
		ElevatorGoDown = false;
		HaveToResetAfterUpElevator = false;
		elevatorClicked = false;
		enemyStatic = enemy;
		// The label is passed through Fa.faConvert before being joined to the number.
		attachments.LevelText.text = enemyCounts + " " + Fa.faConvert("مرحله");
		int selectedLevel = PlayerPrefs.GetInt("SelectedLevel");
		attachments.introLevelText.text = selectedLevel + " " + Fa.faConvert("مرحله");
		// Exploring is allowed from the start; fight-spot takedowns later disable it for a second.
		CanWalk();
		if (gameManager.isDetectiveMode)
		{
			selectedLevel = PlayerPrefs.GetInt("DetectiveSelectedLevel");
			attachments.introLevelText.text = selectedLevel + " " + Fa.faConvert("مرحله");
			// The stage is instantiated before the tag searches below so its tagged objects are
			// found by them.
			LoadStage(selectedLevel);
			evidences = GameObject.FindGameObjectsWithTag("Evidence");
			keyItem = GameObject.FindGameObjectWithTag("Key");
			GameObject[] stairs = GameObject.FindGameObjectsWithTag("Stairs");
			exploreSetting.fightSpot = GameObject.FindGameObjectsWithTag("FightSpot");
			exploreSetting.EndGame = GameObject.FindGameObjectWithTag("End").transform;
			exploreSetting.DetailsGraphic = GameObject.FindGameObjectsWithTag("Details");
			ShowDetails();
			GameObject[] elevators = GameObject.FindGameObjectsWithTag("Elevator");
			exploreSetting.elevators = new Elevator[elevators.Length];
			for (int i = 0; i < elevators.Length; i++)
			{
				exploreSetting.elevators[i] = elevators[i].GetComponent<Elevator>();
			}
			GameObject[] keySpots = GameObject.FindGameObjectsWithTag("KeySpot");
			exploreSetting.keySpots = new Vector3[keySpots.Length];
			for (int i = 0; i < keySpots.Length; i++)
			{
				exploreSetting.keySpots[i] = keySpots[i].transform.position;
			}
			// The key goes to one random KeySpot; Random.Range with ints excludes the upper bound,
			// so at least one KeySpot must exist.
			keyItem.transform.position = keySpots[Random.Range(0, keySpots.Length)].transform.position;
			// Detective levels above 10 start with one grenade.
			if (selectedLevel > 10)
			{
				ownedGenerade = 1;
			}
			GameObject[] evidenceSpots1 = GameObject.FindGameObjectsWithTag("EvidenceSpot");
			GameObject[] evidenceSpots2 = GameObject.FindGameObjectsWithTag("EvidenceSpot2");
			GameObject[] evidenceSpots3 = GameObject.FindGameObjectsWithTag("EvidenceSpot3");
			exploreSetting.evidenceSpots1 = new Vector3[evidenceSpots1.Length];
			for (int i = 0; i < evidenceSpots1.Length; i++)
			{
				exploreSetting.evidenceSpots1[i] = evidenceSpots1[i].transform.position;
			}
			exploreSetting.evidenceSpots2 = new Vector3[evidenceSpots2.Length];
			for (int i = 0; i < evidenceSpots2.Length; i++)
			{
				exploreSetting.evidenceSpots2[i] = evidenceSpots2[i].transform.position;
			}
			exploreSetting.evidenceSpots3 = new Vector3[evidenceSpots3.Length];
			for (int i = 0; i < evidenceSpots3.Length; i++)
			{
				exploreSetting.evidenceSpots3[i] = evidenceSpots3[i].transform.position;
			}
			// Each of the three evidence items is moved to a random spot from its own group; at
			// least three Evidence objects and one spot per group are required.
			exploreSetting.evidenceRandomPose = new int[3];
			exploreSetting.evidenceRandomPose[0] = Random.Range(0, evidenceSpots1.Length);
			exploreSetting.evidenceRandomPose[1] = Random.Range(0, evidenceSpots2.Length);
			exploreSetting.evidenceRandomPose[2] = Random.Range(0, evidenceSpots3.Length);
			evidences[0].transform.position = evidenceSpots1[exploreSetting.evidenceRandomPose[0]].transform.position;
			evidences[1].transform.position = evidenceSpots2[exploreSetting.evidenceRandomPose[1]].transform.position;
			evidences[2].transform.position = evidenceSpots3[exploreSetting.evidenceRandomPose[2]].transform.position;
			exploreSetting.stairSelector = new StairSelector[stairs.Length];
			for (int i = 0; i < stairs.Length; i++)
			{
				exploreSetting.stairSelector[i] = stairs[i].GetComponent<StairSelector>();
			}
			GameObject[] setPieces = GameObject.FindGameObjectsWithTag("SetPiece");
			attachments.setPieces = new SetPieceTtrigger[setPieces.Length];
			for (int i = 0; i < setPieces.Length; i++)
			{
				attachments.setPieces[i] = setPieces[i].GetComponent<SetPieceTtrigger>();
			}
		}
		// Endless mode hides the score and quest panels; other modes hide the endless high-score
		// text if it is assigned.
		if (PlayerPrefs.GetString("GameMode") == "Endless")
		{
			attachments.introLevelText.text = Fa.faConvert("بی پایان");
			uiSets.textScore.SetActive(false);
			uiSets.questMain.SetActive(false);
		}
		else if (attachments.endless_HighScore)
		{
			attachments.endless_HighScore.gameObject.SetActive(false);
		}
		EnemyRightHand = enemy.EnemyRightHandRef;
		EnemyLeftHand = enemy.EnemyLeftHandRef;
		ResetAllSpecials();
		attachments.PauseTable.SetActive(false);
		attachments.GameOverTable.SetActive(false);
		FighterLifeBarDamage();
		s_chack_count = 0f;
		s_pekhe_count = 0f;
		s_zaye_count = 0f;
		s_arbade_count = 0f;
		HideFighters();
		Time.timeScale = 0f;
		currentPattern = 0;
		// Medal holders are shown only in an Endless quest with a super power selected; all medals
		// are hidden, then ActiveSuperPowers lights the chosen one.
		bool active = PlayerPrefs.GetString("SuperPower_Selected") == "Yes" && gameManager.questKind == QuestKind.Endless;
		ui_assets.medalHolder.SetActive(active);
		ui_assets.medalHolder_GameOver.SetActive(active);
		foreach (GameObject medal in ui_assets.medals)
		{
			medal.SetActive(false);
		}
		foreach (GameObject medal in ui_assets.medals_GameOver)
		{
			medal.SetActive(false);
		}
		ActiveSuperPowers();
		Time.timeScale = 1f;
		if (attachments.gun)
		{
			attachments.gun.SetActive(false);
		}
	}

	/// <summary>
	/// The stage number is 1-based.
	/// </summary>
	private void LoadStage(int stage)
	{
		if (spawnStages)
		{
			Instantiate(stages[stage - 1], Vector3.zero, Quaternion.identity);
		}
	}

	/// <summary>
	/// Details stay visible unless the saved flag is exactly "false".
	/// </summary>
	private void ShowDetails()
	{
		foreach (GameObject detail in exploreSetting.DetailsGraphic)
		{
			detail.SetActive(PlayerPrefs.GetString("ShowDetails") != "false");
		}
	}

	/// <summary>
	/// Toggle callback: persists the toggle state and applies it at once.
	/// </summary>
	public void ShowDetailGraphics()
	{
		string value = "true";
		if (!graphicDetailToggle.isOn)
		{
			value = "false";
		}
		PlayerPrefs.SetString("ShowDetails", value);
		ShowDetails();
	}

	/// <summary>
	/// Runs only once; schedules the fade-out at 1 s, intro music at 0.5 s and a clapper sound at
	/// 0.1 s. Non-combat states switch to the explore camera and return before the enemy is
	/// activated, while combat spawns the first enemy through Restart.
	/// </summary>
	public void StartGame()
	{
		if (!onetimeStartGame)
		{
			onetimeStartGame = true;
			attachments.filmNoise.Play();
			attachments.introPanel.SetActive(false);
			paused = false;
			attachments.fader.SetTrigger("show");
			attachments.introClapper.SetTrigger("show");
			Sound.Play(SoundsKinds.Action);
			Sound.Play(SoundsKinds.Clapper);
			Invoke("SetFadeOff", 1f);
			Invoke("PrepareStartScene", 0.5f);
			Invoke("ClapperSound", 0.1f);
			fighter.animator.gameObject.SetActive(true);
			if (gameManager.gameState != GameState.Combat)
			{
				attachments.camAnimator.SetTrigger("Explore");
				ShowUi();
				return;
			}
			enemy.animator.gameObject.SetActive(true);
			enemy.animator.SetBool("reached", false);
			Restart();
		}
	}

	private void Update()
	{
		// The next stage begins halfway into the current step: with stagesSteps 20 and
		// currentStage 0 the threshold is x = 10, and with stage 1 it is x = 30.
		if (gameManager.isOpenWorld)
		{
			float nextStageX = leveldesigner.stagesSteps * (leveldesigner.currentStage + 1) - leveldesigner.stagesSteps / 2f;
			Debug.Log(nextStageX);
			if (transform.position.x > nextStageX)
			{
				leveldesigner.NextStage();
			}
		}
		if (afterFade && Input.GetKeyDown(KeyCode.R))
		{
			Application.LoadLevel(Application.loadedLevel);
		}
		// Once per scene, after a detective success while the enemy is walking, plays the
		// finishing animations; that frame skips the rest of Update.
		if (gameManager.isDetectiveMode && gameManager.GetOneTimeSuccess() && !oneTimeRun && enemyWalking)
		{
			enemy.animator.SetTrigger("gardoKhak");
			fighter.animator.SetTrigger("ComeOnOneTime");
			oneTimeRun = true;
		}
		else
		{
			TestKeys();
			if (afterFade && Input.GetKeyDown(KeyCode.Escape))
			{
				Pause();
			}
			if (!paused)
			{
				gameManager.GameQuest();
				if (gameManager.gameMode == GameMode.Endless)
				{
					attachments.endless_HighScore.text = string.Empty + enemyCounts * 10;
				}
				// On success the fighter holds its success pose, pending fighter triggers are
				// cleared and the background stops, except in the detective last-level and replay
				// modes.
				if (gameManager.GetOneTimeSuccess() || gameManager.levelIsComplete)
				{
					fighter.animator.SetBool("succsess", true);
					fighter.animator.SetBool("haveToAct", false);
					ResetFighterTriggers();
					if (gameManager.gameMode != GameMode.DetectiveLastLevel && gameManager.gameMode != GameMode.DetectiveReplay)
					{
						attachments.background.Stop();
					}
				}
				else
				{
					// The enemy has arrived once it is within 0.67 + 1.4 = 2.07 units on the
					// facing side of the fighter.
					if (isReversDirection)
					{
						enemyReaches = enemy.animator.transform.position.x >= transform.position.x - 0.67f - 1.4f;
					}
					else
					{
						enemyReaches = enemy.animator.transform.position.x <= transform.position.x + 0.67f + 1.4f;
					}
					mousePose = MousePose.Not_Clicked;
					// Screen height divided by screenTouchMid gives the split in pixels, scaled to
					// canvas units. At 1080 px high, screenTouchMid 2 and reference height 720:
					// 540 px times 0.667 gives 360.
					screenMid = Screen.height / attachments.screenTouchMid;
					ScreenScale = new Vector2(attachments.canvasScaler.referenceResolution.x / Screen.width, attachments.canvasScaler.referenceResolution.y / Screen.height);
					verticalCenter = screenMid * ScreenScale.y;
					attachments.horizontalLine.anchoredPosition = new Vector2(0f, verticalCenter);
					verticalMousePosition = Input.mousePosition.y * attachments.canvasScaler.referenceResolution.y / Screen.height;
					// A dead enemy is replaced only after SlideDone; while waiting, the whole
					// block below is skipped.
					if (enemy.life < 1 && canSpawnEnemy)
					{
						Restart();
					}
					if (enemy.life >= 1 || canSpawnEnemy)
					{
						// After game over the enemy walks off at double speed while turning toward
						// a yaw of 90.
						if (gameOver)
						{
							enemy.animator.transform.Translate(Vector3.forward * Time.deltaTime * (enemy.WalkSpeed * 2));
							Vector3 b = new Vector3(0f, 90f, 0f);
							enemy.animator.transform.eulerAngles = Vector3.Lerp(enemy.animator.transform.eulerAngles, b, 10f * Time.deltaTime);
						}
						else
						{
							if (characterMode == CharacterMode.Detective)
							{
								bulletCollider.SetActive(gameManager.gameState == GameState.GunFight);
							}
							switch (gameManager.gameState)
							{
							case GameState.Explore:
								Explore();
								break;
							case GameState.Combat:
								Combat();
								break;
							case GameState.GunFight:
								GunFight();
								break;
							}
							// mouseDown is a one-frame press edge: it is cleared after the state
							// handler, so Combat sees a press only on its first frame.
							if (mouseDown)
							{
								mouseDown = false;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirrors the target offset when facing left, eases pan toward it at rate 3 and then eases the
	/// camera holder toward fighter + pan, 0.37 above the fighter, keeping its own z.
	/// </summary>
	private void CamPoser(float Tpan)
	{
		if (isReversDirection)
		{
			Tpan = -Tpan;
		}
		pan = Mathf.Lerp(pan, Tpan, Time.deltaTime * 3f);
		Vector3 position = new Vector3(transform.position.x + pan, transform.position.y + 0.37f, attachments.camHolder.transform.position.z);
		attachments.camHolder.transform.position = Vector3.Lerp(attachments.camHolder.transform.position, position, Time.deltaTime * settings.cameraSmooth);
	}

	/// <summary>
	/// Finishes a ride: clears all elevator flags, snaps the fighter to the stored end point and
	/// puts the ground probe one unit above it.
	/// </summary>
	public static void EndElevator()
	{
		ElevatorMode = false;
		ElevatorDownMode = false;
		ElevatorGoUp = false;
		ElevatorGoDown = false;
		HaveToResetAfterUpElevator = true;
		me.transform.position = elevatorEndPose;
		me.groundTest.transform.position = elevatorEndPose + Vector3.up;
	}

	public static void UpElevator()
	{
		ElevatorGoUp = true;
	}

	public static void DownElevator()
	{
		ElevatorGoDown = true;
	}

	/// <summary>
	/// A click counts only for an elevator that TestElevator found next to the fighter.
	/// </summary>
	public static void ClickedOnElevator(Elevator current)
	{
		if (current == currentElevator || current == currentElevatorDown)
		{
			elevatorClicked = true;
		}
	}

	/// <summary>
	/// Rebuilds the nearby elevators every frame: old icons are hidden, then an elevator within 1
	/// unit of its base offers a ride up and one within 1 unit of its top offers a ride down; with
	/// several in range, the last in the array wins.
	/// </summary>
	private void TestElevator()
	{
		if (currentElevator)
		{
			currentElevator.HideAll();
		}
		if (currentElevatorDown)
		{
			currentElevatorDown.HideAll();
		}
		currentElevator = null;
		currentElevatorDown = null;
		foreach (Elevator elevator in exploreSetting.elevators)
		{
			if (Vector3.Distance(transform.position, elevator.transform.position) < 1f)
			{
				currentElevator = elevator;
			}
			if (Vector3.Distance(transform.position, elevator.up.transform.position) < 1f)
			{
				currentElevatorDown = elevator;
			}
		}
		if (currentElevator)
		{
			currentElevator.ShowUp();
		}
		if (currentElevatorDown)
		{
			currentElevatorDown.ShowDown();
		}
		// Starts an upward ride: the fighter snaps to the base, the top becomes the end point and
		// the stair sound follows 0.7 s later.
		if (!ElevatorMode && elevatorClicked && currentElevator != null)
		{
			ElevatorMode = true;
			transform.position = currentElevator.transform.position;
			elevatorEndPose = currentElevator.up.position;
			Invoke("StairSound", 0.7f);
		}
		if (!ElevatorDownMode && elevatorClicked && currentElevatorDown != null)
		{
			ElevatorDownMode = true;
			transform.position = currentElevatorDown.up.position;
			elevatorEndPose = currentElevatorDown.transform.position;
			Sound.Play(SoundsKinds.SlideDown);
		}
		fighter.animator.SetBool("elevator_Up", ElevatorMode);
		fighter.animator.SetBool("elevator_Down", ElevatorDownMode);
		// The click is consumed every frame whether or not a ride started, so it never carries
		// over.
		elevatorClicked = false;
	}

	private void StairSound()
	{
		Sound.Play(SoundsKinds.Stairs);
	}

	private void JumpDown()
	{
		fighter.animator.SetBool("falling", true);
	}

	private void AfterJumpDown()
	{
		fighter.animator.SetBool("falling", false);
	}

	/// <summary>
	/// Holds walking at zero, faces right and keeps the ground probe on the fighter; vertical
	/// motion happens only after UpElevator or DownElevator has set its flag.
	/// </summary>
	private void ElevatorMove()
	{
		settings.currentSpeed = 0f;
		settings.targetSpeed = 0f;
		fighter.animator.SetFloat("speed", 0f);
		groundTest.transform.position = transform.position;
		transform.eulerAngles = new Vector3(0f, 90f, 0f);
		isReversDirection = false;
		if (ElevatorGoUp)
		{
			transform.Translate(Vector3.up * Time.deltaTime * exploreSetting.elevatorUpSpeed);
		}
		if (ElevatorGoDown)
		{
			transform.Translate(Vector3.down * Time.deltaTime * exploreSetting.elevatorDownSpeed);
		}
	}

	private void Explore()
	{
		// The camera is updated before the canWalk check so it keeps following during a takedown
		// pause.
		CamPoser(exploreSetting.exploringCamPose);
		if (!exploreSetting.canWalk)
		{
			return;
		}
		TestElevator();
		if (ElevatorMode || ElevatorDownMode)
		{
			ElevatorMove();
			return;
		}
		if (groundTest)
		{
			groundTest.KeepMeOnTheGround();
		}
		bool nearEvidence = false;
		bool nearKey = false;
		// Within 3 units an item can be picked; with several evidence items in range, the last in
		// the array becomes currentEvidence.
		int pickRange = 3;
		foreach (GameObject evidence in evidences)
		{
			if (evidence != null && Vector3.Distance(evidence.transform.position, transform.position) < pickRange)
			{
				nearEvidence = true;
				currentEvidence = evidence;
			}
		}
		if (keyItem != null && Vector3.Distance(keyItem.transform.position, transform.position) < pickRange)
		{
			nearKey = true;
		}
		// A click on an item counts only while near it; moving away clears it so a distant click
		// cannot trigger a later pickup.
		pickEvidence = nearEvidence && clickedOnEvidence;
		if (!nearEvidence)
		{
			clickedOnEvidence = false;
		}
		pickKey = nearKey && clickedOnKey;
		if (!nearKey)
		{
			clickedOnKey = false;
		}
		// Holding the right half of the screen walks right and the left half walks left; while
		// picking up evidence the fighter stands still.
		if (mousePressed && !pickEvidence)
		{
			if (Input.mousePosition.x > Screen.width / 2)
			{
				exploreDirection = ExploreDirection.Right;
			}
			else
			{
				exploreDirection = ExploreDirection.Left;
			}
		}
		else
		{
			exploreDirection = ExploreDirection.Center;
		}
		// Decays toward 0, and toward 1.5 while sneaking. The sneaking flag used here was computed
		// from fight spots on the previous frame, since it is reset and recomputed further down.
		sneakFloat = Mathf.Lerp(sneakFloat, 0f, Time.deltaTime * 15f);
		if (exploreSetting.sneaking)
		{
			sneakFloat = Mathf.Lerp(sneakFloat, 1.5f, Time.deltaTime * 15f);
		}
		fighter.animator.SetFloat("sneak", sneakFloat);
		// Speed eases toward the target; releasing input (Center) zeroes both at once so the
		// fighter stops without sliding.
		settings.currentSpeed = Mathf.Lerp(settings.currentSpeed, settings.targetSpeed, Time.deltaTime * settings.exploreSmooth);
		fighter.animator.SetFloat("speed", settings.currentSpeed);
		switch (exploreDirection)
		{
		case ExploreDirection.Center:
			settings.currentSpeed = 0f;
			settings.targetSpeed = 0f;
			break;
		case ExploreDirection.Right:
			transform.eulerAngles = new Vector3(0f, 90f, 0f);
			// Sneaking halves the step, and a wall flag blocks movement toward that side only.
			if (exploreSetting.sneaking && !rightWallColled)
			{
				transform.Translate(Vector3.forward * Time.deltaTime * settings.currentSpeed / 2f);
			}
			else if (!rightWallColled)
			{
				transform.Translate(Vector3.forward * Time.deltaTime * settings.currentSpeed);
			}
			settings.targetSpeed = settings.exploreRunSpeed;
			isReversDirection = false;
			break;
		case ExploreDirection.Left:
			transform.eulerAngles = new Vector3(0f, -90f, 0f);
			if (exploreSetting.sneaking && !leftWallColled)
			{
				transform.Translate(Vector3.forward * Time.deltaTime * settings.currentSpeed / 2f);
			}
			else if (!leftWallColled)
			{
				transform.Translate(Vector3.forward * Time.deltaTime * settings.currentSpeed);
			}
			settings.targetSpeed = settings.exploreRunSpeed;
			isReversDirection = true;
			break;
		}
		// Within 0.5 units of an unfinished set piece the gun fight starts; within 7 units its
		// NPCs are updated with the fighter's position.
		for (int i = 0; i < attachments.setPieces.Length; i++)
		{
			if (Vector3.Distance(transform.position, attachments.setPieces[i].transform.position) < 0.5f && !attachments.setPieces[i].isDone)
			{
				currentSetPieceTrigger = attachments.setPieces[i];
				GoGunFight();
				attachments.setPieces[i].SetGunFight();
			}
			if (Vector3.Distance(transform.position, attachments.setPieces[i].transform.position) < 7f && !attachments.setPieces[i].isDone)
			{
				attachments.setPieces[i].UpdateNpcs(transform.position);
			}
		}
		// Stair selectors more than 3 units below the fighter switch up and those more than 3
		// above switch down. One within 3 units becomes current and shows its icons; once the
		// fighter passes its 1.2-unit line, the pointer's upper or lower screen half picks the
		// direction.
		int stairRange = 3;
		foreach (StairSelector stairSelector in exploreSetting.stairSelector)
		{
			if (stairSelector.transform.position.y < transform.position.y - stairRange)
			{
				stairSelector.ChangeUp();
			}
			if (stairSelector.transform.position.y > transform.position.y + stairRange)
			{
				stairSelector.ChangeDown();
			}
			if (Vector3.Distance(transform.position, stairSelector.transform.position) < stairRange)
			{
				currentStairSelector = stairSelector;
				currentStairSelector.ShowIcons(true);
			}
			if (currentStairSelector != null)
			{
				if (currentStairSelector.transform.eulerAngles.y == 0f)
				{
					if (transform.position.x > currentStairSelector.transform.position.x - 1.2f)
					{
						if (Input.mousePosition.y > Screen.height / 2)
						{
							currentStairSelector.ChangeUp();
						}
						else
						{
							currentStairSelector.ChangeDown();
						}
					}
				}
			}
			if (currentStairSelector != null && currentStairSelector.transform.eulerAngles.y != 0f && transform.position.x < currentStairSelector.transform.position.x + 1.2f)
			{
				if (Input.mousePosition.y > Screen.height / 2)
				{
					currentStairSelector.ChangeUp();
				}
				else
				{
					currentStairSelector.ChangeDown();
				}
			}
		}
		// Icons hide once the fighter leaves the current selector's range.
		if (currentStairSelector != null && Vector3.Distance(transform.position, currentStairSelector.transform.position) > stairRange)
		{
			currentStairSelector.ShowIcons(false);
		}
		exploreSetting.sneaking = false;
		foreach (GameObject fightSpot in exploreSetting.fightSpot)
		{
			// A spot whose yaw is within 10 degrees of 0 faces a hero on its left; any other yaw
			// faces a hero on its right.
			bool heroOnLeft = transform.position.x < fightSpot.transform.position.x;
			bool spotNearZero = Mathf.Abs(Mathf.DeltaAngle(fightSpot.transform.eulerAngles.y, 0f)) < 10f;
			bool facesHero = (heroOnLeft && spotNearZero) || (!heroOnLeft && !spotNearZero);
			// Approaching a spot from behind within 5 units turns on sneaking; within 1 unit it
			// becomes a takedown that pauses walking for one second.
			if (!facesHero && Vector3.Distance(transform.position, fightSpot.transform.position) < 5f && exploreSetting.canWalk)
			{
				exploreSetting.sneaking = true;
			}
			if (!facesHero && Vector3.Distance(transform.position, fightSpot.transform.position) < 1f)
			{
				fightSpot.SendMessage("DeispatchAnimator", SendMessageOptions.DontRequireReceiver);
				exploreSetting.canWalk = false;
				fighter.animator.SetTrigger("punchFromBehind");
				Invoke("CanWalk", 1f);
				exploreSetting.punchFromBehindEffect.transform.position = fightSpot.transform.position + Vector3.up * 3f;
				exploreSetting.punchFromBehindEffect.Play();
				// Spots are moved far away instead of destroyed, so the fightSpot array keeps
				// valid entries and the spot cannot trigger again.
				fightSpot.transform.position = new Vector3(-1000f, 1000f, 1000f);
				sneakFloat = 0f;
				fighter.animator.SetFloat("sneak", sneakFloat);
			}
			// A spot facing the hero within 5 units starts hand-to-hand combat.
			if (facesHero && Vector3.Distance(transform.position, fightSpot.transform.position) < 5f)
			{
				currentFightSpot = fightSpot;
				currentFightSpot.transform.position = new Vector3(-1000f, 1000f, 1000f);
				fightSpot.SendMessage("DestroyBelongedItem", SendMessageOptions.DontRequireReceiver);
				GoCombat();
			}
		}
		// Reaching the End object within 0.5 units completes the level.
		if (Vector3.Distance(transform.position, exploreSetting.EndGame.position) < 0.5f)
		{
			gameManager.SetOneTimeSuccess();
			fighter.animator.SetFloat("speed", 0f);
		}
		// Evidence is checked before the key, and oneTimePick blocks the key until
		// PickEvidenceDone runs 0.5 s later.
		if (pickEvidence && !oneTimePick)
		{
			oneTimePick = true;
			if (currentEvidence)
			{
				currentEvidence.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
			}
			Invoke("PickEvidenceDone", 0.5f);
		}
		if (pickKey && !oneTimePick)
		{
			oneTimePick = true;
			keyItem.SendMessage("Show", SendMessageOptions.DontRequireReceiver);
			Invoke("PickKeyDone", 0.5f);
		}
	}

	private void CanWalk()
	{
		exploreSetting.canWalk = true;
	}

	/// <summary>
	/// Disables the door's collider and sprite so it no longer blocks, then plays the lock
	/// animation offset by lockAnimPose toward the door's side.
	/// </summary>
	private void OpenDoor(Collider other)
	{
		isNearDoor = false;
		if (currentDoor != null)
		{
			currentDoor.enabled = false;
			currentDoor.GetComponent<SpriteRenderer>().enabled = false;
			currentDoor.SendMessage("OverFade", SendMessageOptions.DontRequireReceiver);
		}
		if (other.transform.position.x > transform.position.x)
		{
			exploreSetting.lockAnim.transform.position = transform.position + Vector3.right * exploreSetting.lockAnimPose;
		}
		else
		{
			exploreSetting.lockAnim.transform.position = transform.position + Vector3.left * exploreSetting.lockAnimPose;
		}
		exploreSetting.lockAnim.SetTrigger("show");
		Sound.Play(SoundsKinds.Click);
	}

	/// <summary>
	/// A "Wall" trigger blocks the side it lies on. A wall named "Door" opens when a key is held,
	/// clearing both wall flags and returning; otherwise it shows the lock and blocks like a wall.
	/// Any other trigger clears both flags.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "Wall")
		{
			if (other.transform.name == "Door")
			{
				currentDoor = other.GetComponent<BoxCollider>();
				// The lock animation is detached from its parent before being placed.
				exploreSetting.lockAnim.transform.parent = null;
				if (gameKey > 0)
				{
					exploreSetting.lockRenderer.sprite = exploreSetting.keySprite;
					OpenDoor(other);
					rightWallColled = false;
					leftWallColled = false;
					return;
				}
				exploreSetting.lockRenderer.sprite = exploreSetting.lockSprite;
				exploreSetting.lockAnim.SetTrigger("show");
				Sound.Play(SoundsKinds.Block);
				isNearDoor = true;
			}
			else
			{
				isNearDoor = false;
			}
			if (other.transform.position.x > transform.position.x)
			{
				rightWallColled = true;
				exploreSetting.lockAnim.transform.position = transform.position + Vector3.right * exploreSetting.lockAnimPose;
			}
			else
			{
				leftWallColled = true;
				exploreSetting.lockAnim.transform.position = transform.position + Vector3.left * exploreSetting.lockAnimPose;
			}
		}
		else
		{
			rightWallColled = false;
			leftWallColled = false;
		}
	}

	/// <summary>
	/// Keeps the blocking flag set for as long as the fighter stays inside the wall.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		if (other.transform.tag == "Wall")
		{
			if (other.transform.position.x > transform.position.x)
			{
				rightWallColled = true;
			}
			else
			{
				leftWallColled = true;
			}
		}
	}

	/// <summary>
	/// Leaving any wall clears both sides and the near-door flag.
	/// </summary>
	private void OnTriggerExit(Collider other)
	{
		if (other.transform.tag == "Wall")
		{
			rightWallColled = false;
			leftWallColled = false;
			isNearDoor = false;
		}
	}

	/// <summary>
	/// Runs 0.5 s after the key is clicked; it removes the key, re-enables pickups and lights the
	/// next key slot.
	/// </summary>
	private void PickKeyDone()
	{
		CancelInvoke("PickKeyDone");
		clickedOnKey = false;
		pickKey = false;
		Sound.Play(SoundsKinds.Evidence);
		if (keyItem)
		{
			Destroy(keyItem);
		}
		oneTimePick = false;
		gameKey++;
		ShowKeys();
	}

	/// <summary>
	/// Runs 0.5 s after an evidence click; destroys the item and lights the next star slot.
	/// </summary>
	private void PickEvidenceDone()
	{
		clickedOnEvidence = false;
		CancelInvoke("PickEvidenceDone");
		pickEvidence = false;
		Sound.Play(SoundsKinds.Evidence);
		if (currentEvidence)
		{
			Destroy(currentEvidence);
		}
		oneTimePick = false;
		gameStars++;
		ShowStars();
	}

	/// <summary>
	/// The count is 1-based, so key 1 lights slot 0; keysUi needs as many entries as keys can be
	/// collected. The same rule holds for stars below.
	/// </summary>
	private void ShowKeys()
	{
		uiSets.keysUi[gameKey - 1].SetBool("show", true);
	}

	private void ShowStars()
	{
		uiSets.starsUi[gameStars - 1].SetBool("show", true);
	}

	/// <summary>
	/// Returns from combat or a gun fight: hides the gun and grenade UI, switches camera and UI to
	/// exploring and sends both characters to idle.
	/// </summary>
	private void GoExplore()
	{
		attachments.gun.SetActive(false);
		gameManager.gameState = GameState.Explore;
		attachments.camAnimator.SetTrigger("Explore");
		ShowUi();
		fighter.animator.SetTrigger("StateEnd");
		enemy.animator.SetTrigger("idle");
		exploreSetting.generadeUI.SetActive(false);
	}

	/// <summary>
	/// Shows the grenade UI only if grenades remain and picks the camera side from the facing
	/// direction. mousePressed is cleared so the press that walked the fighter into the trigger
	/// does not fire at once.
	/// </summary>
	private void GoGunFight()
	{
		exploreSetting.generadeUI.SetActive(ownedGenerade > 0);
		attachments.gun.SetActive(true);
		gameManager.gameState = GameState.GunFight;
		fighter.animator.SetTrigger("GunFight");
		fighter.animator.SetFloat("speed", 0f);
		if (!isReversDirection)
		{
			attachments.camAnimator.SetTrigger("GunFightRight");
		}
		else
		{
			attachments.camAnimator.SetTrigger("GunFightLeft");
		}
		ReversUiSetup();
		ShowUi();
		FighterLifeBarDamage();
		mousePressed = false;
		SoundGun.Play(GunSoundsKinds.Reload);
	}

	/// <summary>
	/// Snaps the camera holder straight to the combat offset on the facing side at z 0, refills the
	/// enemy bar and places the enemy through Restart.
	/// </summary>
	private void GoCombat()
	{
		attachments.gun.SetActive(false);
		gameManager.gameState = GameState.Combat;
		attachments.camAnimator.SetTrigger("reset");
		fighter.animator.SetFloat("speed", 0f);
		fighter.animator.ResetTrigger("swipeBack");
		if (isReversDirection)
		{
			attachments.camHolder.transform.position = new Vector3(transform.position.x + settings.combatCamPoseReverse.x, transform.position.y + settings.combatCamPoseReverse.y, 0f);
		}
		else
		{
			attachments.camHolder.transform.position = new Vector3(transform.position.x + settings.combatCamResetPose.x, transform.position.y + settings.combatCamResetPose.y, 0f);
		}
		ShowUi();
		enemy.animator.gameObject.SetActive(true);
		enemy.animator.SetBool("reached", false);
		enemy.life_Bar.SetTrigger("damage");
		enemy.life_Bar.SetFloat("life", 10f);
		FighterLifeBarDamage();
		sneakFloat = 0f;
		fighter.animator.SetFloat("sneak", sneakFloat);
		ReversUiSetup();
		Restart();
	}

	/// <summary>
	/// When facing left the enemy bar takes the fighter bar's original layout and the fighter bar
	/// takes the enemy's, so each bar's screen side follows the characters; otherwise both return
	/// to their original layouts.
	/// </summary>
	private void ReversUiSetup()
	{
		if (isReversDirection)
		{
			ui_assets.enemyLifeRect.anchorMax = ui_assets.firstFighterLifeRect.anchorMax;
			ui_assets.enemyLifeRect.anchorMin = ui_assets.firstFighterLifeRect.anchorMin;
			ui_assets.enemyLifeRect.rotation = ui_assets.firstFighterLifeRect.rotation;
			ui_assets.enemyLifeRect.localPosition = ui_assets.firstFighterLifeRect.localPosition;
			ui_assets.fighterLifeRect.anchorMax = ui_assets.firstEnemyLifeRect.anchorMax;
			ui_assets.fighterLifeRect.anchorMin = ui_assets.firstEnemyLifeRect.anchorMin;
			ui_assets.fighterLifeRect.rotation = ui_assets.firstEnemyLifeRect.rotation;
			ui_assets.fighterLifeRect.localPosition = ui_assets.firstEnemyLifeRect.localPosition;
		}
		else
		{
			ui_assets.enemyLifeRect.anchorMax = ui_assets.firstEnemyLifeRect.anchorMax;
			ui_assets.enemyLifeRect.anchorMin = ui_assets.firstEnemyLifeRect.anchorMin;
			ui_assets.enemyLifeRect.rotation = ui_assets.firstEnemyLifeRect.rotation;
			ui_assets.enemyLifeRect.localPosition = ui_assets.firstEnemyLifeRect.localPosition;
			ui_assets.fighterLifeRect.anchorMax = ui_assets.firstFighterLifeRect.anchorMax;
			ui_assets.fighterLifeRect.anchorMin = ui_assets.firstFighterLifeRect.anchorMin;
			ui_assets.fighterLifeRect.rotation = ui_assets.firstFighterLifeRect.rotation;
			ui_assets.fighterLifeRect.localPosition = ui_assets.firstFighterLifeRect.localPosition;
		}
	}

	/// <summary>
	/// Advances the bullet index before firing and wraps it: with 3 bullets the sequence is 1, 2,
	/// 0. The chosen bullet's velocities are zeroed so a reused body does not keep its old motion,
	/// then it is aimed at ShootPoint and pushed forward with a force of 500.
	/// </summary>
	public static void Shoot()
	{
		attachmentStatic.gunEffect.Play();
		currentBullet++;
		if (currentBullet >= attachmentStatic.bullete.Length)
		{
			currentBullet = 0;
		}
		SoundGun.Play(GunSoundsKinds.Fire);
		for (int i = 0; i < attachmentStatic.bullete.Length; i++)
		{
			if (i == currentBullet)
			{
				attachmentStatic.bullete[i].transform.position = attachmentStatic.rightHandPose.position;
				attachmentStatic.bullete[i].velocity = Vector3.zero;
				attachmentStatic.bullete[i].angularVelocity = Vector3.zero;
				attachmentStatic.bullete[i].transform.LookAt(ShootPoint);
				attachmentStatic.bullete[i].AddRelativeForce(Vector3.forward * 500f);
			}
		}
	}

	/// <summary>
	/// The throw itself runs 0.65 s later; GunFight plays the throw animation and spends the
	/// grenade on its next frame.
	/// </summary>
	public void GeneradButton()
	{
		throughGenerade = true;
		Invoke("GeneradeThrow", 0.65f);
	}

	/// <summary>
	/// Applies ranged damage from the blast point to every member of the current set piece,
	/// skipping destroyed members.
	/// </summary>
	public void Explode(Vector3 pos)
	{
		Debug.Log("Explode " + pos);
		if (currentSetPieceTrigger)
		{
			foreach (EnemyAi enemyMember in currentSetPieceTrigger.enemyMembers)
			{
				if (enemyMember)
				{
					enemyMember.RangedDamage(pos);
				}
			}
		}
	}

	/// <summary>
	/// Cancels a pending reset so an earlier throw's timer cannot park this grenade. It starts as a
	/// trigger for one second, then becomes solid through ActiveGenerade, launched from the right
	/// hand on the z = 0 plane along forward plus up/1.5 with force 700.
	/// </summary>
	private void GeneradeThrow()
	{
		CancelInvoke("ResetGenerade");
		generadeCol.isTrigger = true;
		generade.transform.position = new Vector3(attachments.rightHandPose.position.x, attachments.rightHandPose.position.y, 0f);
		generade.isKinematic = false;
		generade.velocity = Vector3.zero;
		generade.angularVelocity = Vector3.zero;
		generade.AddForce((transform.forward + Vector3.up / 1.5f) * 700f);
		Invoke("ResetGenerade", 4f);
		Invoke("ActiveGenerade", 1f);
	}

	private void ActiveGenerade()
	{
		generadeCol.isTrigger = false;
	}

	/// <summary>
	/// Parks the grenade at (-100, 100, 0) and makes it kinematic; an already parked grenade is
	/// left alone.
	/// </summary>
	private void ResetGenerade()
	{
		if (!generade.isKinematic)
		{
			generade.transform.position = new Vector3(-100f, 100f, 0f);
			generade.isKinematic = true;
		}
	}

	private void GunFight()
	{
		// Nothing runs once the fighter is dead, and the gun fight ends as soon as the set piece
		// reports it is done.
		if (fighter.life < 1)
		{
			return;
		}
		if (currentSetPieceTrigger.isDone)
		{
			GoExplore();
			return;
		}
		CamPoser(exploreSetting.gunFightCamPose);
		// Using minus the camera's z as depth projects the pointer onto the z = 0 plane when the
		// camera sits at negative z.
		ShootPoint = Input.mousePosition;
		ShootPoint.z = -Camera.main.transform.position.z;
		ShootPoint = Camera.main.ScreenToWorldPoint(ShootPoint);
		// shootHeight is positive when the target is below a point 2 units above the fighter; the
		// particle start rotation follows it, flipped by about pi when facing left.
		float shootHeight = transform.position.y + 2f - ShootPoint.y;
		float shootDistance = transform.position.x - ShootPoint.x;
		// Shooting is allowed only at targets more than 5 units ahead: facing right at x 0, a
		// target at x 7 gives -7 < -5, so CanShoot is true.
		if (isReversDirection)
		{
			attachments.fireGun.startRotation = -shootHeight / 10f - 3.14f;
			CanShoot = shootDistance > 5f;
		}
		else
		{
			attachments.fireGun.startRotation = shootHeight / 10f;
			CanShoot = shootDistance < -5f;
		}
		fighter.animator.SetFloat("dirOfShoot", shootHeight);
		// While animator layer 4 is moving into a state tagged "damaging", shooting is suppressed.
		AnimatorStateInfo nextAnimatorStateInfo = fighter.animator.GetNextAnimatorStateInfo(4);
		if (nextAnimatorStateInfo.IsTag("damaging"))
		{
			CanShoot = false;
			Debug.Log("damaging");
		}
		fighter.animator.SetBool("Shoot", mousePressed && CanShoot);
		currentSetPieceTrigger.UpdateNpcs(transform.position);
		if (throughGenerade)
		{
			fighter.animator.SetTrigger("generade");
			throughGenerade = false;
			ownedGenerade--;
			exploreSetting.generadeUI.SetActive(ownedGenerade > 0);
		}
	}

	private void ShowUi()
	{
		// Combat changes the explore UI, score and quest panels only in the detective last-level
		// and replay modes; other modes keep them as they were.
		switch (gameManager.gameState)
		{
		case GameState.Explore:
			uiSets.enemyLifeBar.SetActive(false);
			uiSets.fighterLifeBar.SetActive(false);
			uiSets.specials.SetActive(false);
			uiSets.horizontalCenterArrows.SetActive(false);
			uiSets.exploreUi.SetActive(true);
			for (int i = 0; i < gameStars; i++)
			{
				uiSets.starsUi[i].SetBool("show", true);
			}
			for (int i = 0; i < gameKey; i++)
			{
				uiSets.keysUi[i].SetBool("show", true);
			}
			exploreSetting.wallDetector.enabled = true;
			break;
		case GameState.Combat:
			uiSets.enemyLifeBar.SetActive(true);
			uiSets.fighterLifeBar.SetActive(true);
			uiSets.specials.SetActive(false);
			if (gameManager.gameMode == GameMode.DetectiveLastLevel || gameManager.gameMode == GameMode.DetectiveReplay)
			{
				uiSets.textScore.SetActive(false);
				uiSets.questMain.SetActive(false);
				uiSets.horizontalCenterArrows.SetActive(true);
				uiSets.exploreUi.SetActive(false);
				exploreSetting.wallDetector.enabled = false;
			}
			break;
		case GameState.GunFight:
			uiSets.enemyLifeBar.SetActive(false);
			uiSets.fighterLifeBar.SetActive(true);
			uiSets.specials.SetActive(false);
			uiSets.horizontalCenterArrows.SetActive(false);
			uiSets.exploreUi.SetActive(false);
			exploreSetting.wallDetector.enabled = false;
			break;
		}
	}

	private void Restart()
	{
		// In detective mode a kill means the fight spot is won: go back to exploring, hide and
		// refill the enemy and reset the count, so each fight spot holds one enemy.
		if (gameManager.isDetectiveMode && enemyCounts > 0)
		{
			GoExplore();
			enemy.life = 10;
			enemy.animator.gameObject.SetActive(false);
			enemy.animator.SetTrigger("Reset");
			enemy.animator.SetTrigger("idle");
			fighter.animator.SetBool("haveToAct", false);
			enemyCounts = 0;
			return;
		}
		if (gameManager.GetOneTimeSuccess())
		{
			return;
		}
		// Otherwise a fresh enemy is prepared; canSpawnEnemy stays false until SlideDone.
		fighter.animator.SetBool("run", false);
		fighter.animator.SetTrigger("idle");
		canSpawnEnemy = false;
		ResetEnemyAnimator();
		zayeTimer = 0;
		int enemyNumber = enemyCounts + 1;
		attachments.LevelText.text = enemyNumber + " " + Fa.faConvert("نفر");
		// Punch speed grows with kills and caps at 1: 4 kills give 0.4, 12 kills give 1.
		float punchSpeed = Mathf.Min(1f, enemyCounts / 10f);
		enemy.animator.SetFloat("startPunchSpeed", punchSpeed);
		enemy.animator.SetBool("reached", false);
		enemy.animator.SetTrigger("Reset");
		// The enemy appears 7 units ahead on the facing side at the fighter's height, turned back
		// toward the fighter.
		float enemyOffset = 7f;
		if (isReversDirection)
		{
			enemyOffset = -enemyOffset;
		}
		enemy.animator.transform.position = new Vector3(transform.position.x + enemyOffset, fighter.animator.transform.position.y, 0f);
		if (isReversDirection)
		{
			enemy.animator.transform.eulerAngles = new Vector3(0f, 90f, 0f);
		}
		else
		{
			enemy.animator.transform.eulerAngles = new Vector3(0f, 270f, 0f);
		}
		enemy.life = 10;
		enemyIsDead = false;
		ResetEnemyTriggers();
		// Any pending decision is cancelled before the first one is scheduled two seconds out, so
		// only one ChangeState chain runs.
		CancelInvoke("ChangeState");
		EnemyLifeBarDamage();
		Invoke("ChangeState", 2f);
		// For mustache, hair and hat the roll may equal the array length, which matches no index
		// and hides them all; a head is always chosen.
		int look = Random.Range(0, enemy.mustash.Length + 1);
		for (int i = 0; i < enemy.mustash.Length; i++)
		{
			enemy.mustash[i].SetActive(i == look);
		}
		look = Random.Range(0, enemy.head.Length);
		for (int i = 0; i < enemy.head.Length; i++)
		{
			enemy.head[i].SetActive(i == look);
		}
		look = Random.Range(0, enemy.hair.Length + 1);
		for (int i = 0; i < enemy.hair.Length; i++)
		{
			enemy.hair[i].SetActive(i == look);
		}
		look = Random.Range(0, enemy.hat.Length + 1);
		for (int i = 0; i < enemy.hat.Length; i++)
		{
			enemy.hat[i].SetActive(i == look);
		}
	}

	/// <summary>
	/// Block poses hold their guide with a bool, while attack poses fire a one-shot guide trigger.
	/// </summary>
	private void SetMousePose(MousePose target)
	{
		switch (target)
		{
		case MousePose.Down_Block:
			mousePose = MousePose.Down_Block;
			attachments.touchGuideDownLeft.SetBool("showing", true);
			break;
		case MousePose.Down_damage:
			mousePose = MousePose.Down_damage;
			attachments.touchGuideDownRight.SetTrigger("show");
			break;
		case MousePose.Up_Block:
			mousePose = MousePose.Up_Block;
			attachments.touchGuideUpLeft.SetBool("showing", true);
			break;
		case MousePose.Up_damage:
			mousePose = MousePose.Up_damage;
			attachments.touchGuideUpRight.SetTrigger("show");
			break;
		}
	}

	/// <summary>
	/// Pointer hooks from the UI: down sets both the one-frame edge and the held flag, up clears
	/// only the held flag.
	/// </summary>
	public void OnPointerDown()
	{
		mouseDown = true;
		mousePressed = true;
	}

	public void OnPointerUp()
	{
		mousePressed = false;
	}

	private void Combat()
	{
		bool enemyNotAttacking = true;
		if (enemy.animator.GetCurrentAnimatorStateInfo(0).IsTag("attacking"))
		{
			enemyNotAttacking = false;
		}
		enemyCounStatic = Mathf.FloorToInt(enemyCounts);
		// Specials are locked while one is running, after the enemy dies, or before the enemy has
		// arrived; icon tints are refreshed only when this changes.
		canNotActiveSpecials = isSpecial || enemyIsDead || !enemyReaches;
		if (oldCanNotActiveSpecials != canNotActiveSpecials)
		{
			SetSpecialIcon_Disable_Enable();
		}
		oldCanNotActiveSpecials = canNotActiveSpecials;
		// A request queued by Special_Button starts here only while specials are allowed.
		if (!canNotActiveSpecials && doSpecial)
		{
			ActiveSpecial();
		}
		// When a special ends, a Chak use earns one Zaye point and a Pekhe use one Arbade point,
		// then the enemy timer restarts.
		if (oneTimeExitSpecial)
		{
			if (specialKind == SpecialKinds.Chak)
			{
				specials.Zaye++;
			}
			if (specialKind == SpecialKinds.Pekhe)
			{
				specials.Arbade++;
			}
			ShowSpecial();
			oneTimeExitSpecial = false;
			Invoke("ChangeState", 2f);
		}
		ComboCounter();
		if (isSpecial)
		{
			fighter.animator.SetBool("ComeOn", false);
			mouseDown = false;
			mousePressed = false;
		}
		if (haveToChangeEnemyState)
		{
			haveToChangeEnemyState = false;
			Invoke("ChangeState", 2f);
		}
		attachments.mouseLine.anchoredPosition = new Vector2(0f, verticalMousePosition);
		// Only the press frame picks an attack zone: the screen half on the facing side, upper or
		// lower by verticalCenter.
		if (mouseDown)
		{
			firstPressPos = Input.mousePosition;
			if (isReversDirection)
			{
				if (Input.mousePosition.x < Screen.width / 2 && verticalMousePosition > verticalCenter)
				{
					SetMousePose(MousePose.Up_damage);
				}
				if (Input.mousePosition.x < Screen.width / 2 && verticalMousePosition <= verticalCenter)
				{
					SetMousePose(MousePose.Down_damage);
				}
			}
			else
			{
				if (Input.mousePosition.x > Screen.width / 2 && verticalMousePosition > verticalCenter)
				{
					SetMousePose(MousePose.Up_damage);
				}
				if (Input.mousePosition.x > Screen.width / 2 && verticalMousePosition <= verticalCenter)
				{
					SetMousePose(MousePose.Down_damage);
				}
			}
		}
		if (mousePressed)
		{
			// Swipe length is in thousandths of screen width: dragging -300 px on a 1080 px screen
			// gives -277, a back swipe when facing right.
			currentSwipe = (Vector2)Input.mousePosition - firstPressPos;
			int swipe = Mathf.FloorToInt(1000f * (currentSwipe.x / Screen.width));
			bool swipeBack = false;
			bool swipeForward = true;
			if (isReversDirection)
			{
				swipeBack = swipe > 200;
				swipeForward = swipe < -200;
			}
			else
			{
				swipeBack = swipe < -200;
				swipeForward = swipe > 200;
			}
			if (swipeBack && canSwipeBack && !swiping)
			{
				fighter.animator.SetTrigger("swipeBack");
				canSwipeBack = false;
				swiping = true;
			}
			// A forward swipe taunts only an arrived, non-attacking enemy. ForceEnemyToAttack runs
			// before swiping is set, so ChangeState does not take its swiping branch and picks an
			// attack.
			if (swipeForward && canSwipeBack && !swiping && enemyReaches && enemyNotAttacking)
			{
				ForceEnemyToAttack();
				canSwipeBack = false;
				swiping = true;
				fighter.animator.SetTrigger("ComeOnOneTime");
				float value = Random.Range(0f, 3f);
				fighter.animator.SetFloat("ComeOnKind", value);
			}
			// Holding the other half of the screen sets a block pose; its guide is switched off
			// when the pointer leaves that quarter.
			if (isReversDirection)
			{
				if (Input.mousePosition.x >= Screen.width / 2 && verticalMousePosition > verticalCenter)
				{
					SetMousePose(MousePose.Up_Block);
				}
				else
				{
					attachments.touchGuideUpLeft.SetBool("showing", false);
				}
				if (Input.mousePosition.x >= Screen.width / 2 && verticalMousePosition <= verticalCenter)
				{
					SetMousePose(MousePose.Down_Block);
				}
				else
				{
					attachments.touchGuideDownLeft.SetBool("showing", false);
				}
			}
			else
			{
				if (Input.mousePosition.x <= Screen.width / 2 && verticalMousePosition > verticalCenter)
				{
					SetMousePose(MousePose.Up_Block);
				}
				else
				{
					attachments.touchGuideUpLeft.SetBool("showing", false);
				}
				if (Input.mousePosition.x <= Screen.width / 2 && verticalMousePosition <= verticalCenter)
				{
					SetMousePose(MousePose.Down_Block);
				}
				else
				{
					attachments.touchGuideDownLeft.SetBool("showing", false);
				}
			}
		}
		else
		{
			attachments.touchGuideUpLeft.SetBool("showing", false);
			attachments.touchGuideDownLeft.SetBool("showing", false);
			swiping = false;
			fighter.animator.SetBool("ComeOn", false);
		}
		if (enemy.life > 0)
		{
			enemy.animator.SetBool("avoidCombo", fighterDoingCombo);
		}
		// During a combo the enemy's attack and damage triggers are cleared and its next decision
		// is cancelled, so it cannot interrupt.
		if (fighterDoingCombo)
		{
			ResetEnemyTriggers();
			CancelInvoke("ChangeState");
		}
		enemyDirection = Mathf.Lerp(enemyDirection, enemyDirectionTarget, Time.deltaTime * enemy.ChangeStateSmooth);
		enemy.animator.SetFloat("direction", enemyDirection);
		// Defending lasts only while held; its first frame triggers the defend animation and
		// empties the attack queue.
		bool defending = (mousePose == MousePose.Down_Block || mousePose == MousePose.Up_Block) && mousePressed;
		fighter.animator.SetBool("isDefending", defending);
		if (defending && !oneTimeDefending)
		{
			fighter.animator.SetTrigger("defend");
			oneTimeDefending = true;
			for (int i = 0; i < moveBufferPattern.Length; i++)
			{
				moveBufferPattern[i] = 0;
			}
		}
		if (!defending && oneTimeDefending)
		{
			oneTimeDefending = false;
			fighter.animator.SetTrigger("idle");
		}
		switch (mousePose)
		{
		case MousePose.Up_damage:
			NextMove(1);
			break;
		case MousePose.Down_damage:
			NextMove(2);
			break;
		case MousePose.Up_Block:
			NextMove(3);
			break;
		case MousePose.Down_Block:
			NextMove(4);
			break;
		}
		// The fighter keeps acting while any queued move remains.
		fighter.animator.SetBool("haveToAct", SumArray(moveBufferPattern) > 0);
		// The enemy walks forward until it arrives, then holds the reached pose.
		if (!enemyReaches)
		{
			enemy.animator.transform.Translate(Vector3.forward * Time.deltaTime * enemy.WalkSpeed);
		}
		else
		{
			enemy.animator.SetBool("reached", true);
		}
		MovePattern();
	}

	/// <summary>
	/// Editor-only shortcuts for testing wins, screenshots, game over, specials, restart and start.
	/// </summary>
	private void TestKeys()
	{
		if (Application.isEditor && Input.GetKeyDown(KeyCode.End))
		{
			WinTest();
		}
		if (Application.isEditor && Input.GetKeyDown(KeyCode.S))
		{
			ScreenShot();
		}
		if (Application.isEditor && Input.GetKeyDown(KeyCode.Delete))
		{
			GameOverTester();
		}
		if (Application.isEditor && Input.GetKeyDown(KeyCode.Q))
		{
			SpecialTester(0);
		}
		if (Application.isEditor && Input.GetKeyDown(KeyCode.W))
		{
			SpecialTester(1);
		}
		if (Application.isEditor && Input.GetKeyDown(KeyCode.E))
		{
			SpecialTester(2);
		}
		if (Application.isEditor && Input.GetKeyDown(KeyCode.R))
		{
			SpecialTester(3);
		}
		if (Application.isEditor && Input.GetKeyDown(KeyCode.PageDown))
		{
			RestartGame();
		}
		if (Application.isEditor && Input.GetKeyDown(KeyCode.PageUp))
		{
			StartGame();
		}
	}

	/// <summary>
	/// Lights the medal matching the saved super power in both HUD and game-over sets; an unknown
	/// name leaves all of them off.
	/// </summary>
	private void ActiveSuperPowers()
	{
		switch (PlayerPrefs.GetString("SuperPower"))
		{
		case "Courage":
			ui_assets.medals[0].SetActive(true);
			ui_assets.medals_GameOver[0].SetActive(true);
			break;
		case "SenceOfHumor":
			ui_assets.medals[1].SetActive(true);
			ui_assets.medals_GameOver[1].SetActive(true);
			break;
		case "Intelligence":
			ui_assets.medals[2].SetActive(true);
			ui_assets.medals_GameOver[2].SetActive(true);
			break;
		case "Artistic":
			ui_assets.medals[3].SetActive(true);
			ui_assets.medals_GameOver[3].SetActive(true);
			break;
		}
	}

	public void HideFighters()
	{
		enemy.animator.gameObject.SetActive(false);
		fighter.animator.gameObject.SetActive(false);
	}

	private void ClapperSound()
	{
		Sound.Play(SoundsKinds.Clapper);
	}

	private void PrepareStartScene()
	{
		attachments.introMusic.Play();
	}

	/// <summary>
	/// Test shortcut: kills the enemy outright, fills the special counters, adds 3 coins, slows
	/// time to 0.3 and sets the kill count to 100.
	/// </summary>
	public void WinTest()
	{
		enemy.life = 0;
		s_chack_count = 100f;
		s_pekhe_count = 100f;
		s_zaye_count = 120f;
		s_arbade_count = 100f;
		enemyIsDead = true;
		enemy.animator.ResetTrigger("dizzy");
		enemy.animator.SetTrigger("die");
		enemy.die_Effect.Play();
		int coins = 3;
		attachments.coin.Pool(coins);
		int balance = int.Parse(PlayerPrefs.GetString("HS_Coins"));
		balance += coins;
		PlayerPrefs.SetString("HS_Coins", string.Empty + balance);
		Sound.Play(SoundsKinds.EnemyDie);
		ResetEnemyTriggers();
		attachments.camAnimator.SetTrigger("enemyDown");
		Time.timeScale = 0.3f;
		enemyCounts = 100;
	}

	public void CaptureScreenShot()
	{
		Application.CaptureScreenshot("LootiWar");
		Sound.Play(SoundsKinds.Click);
	}

	/// <summary>
	/// Only Chak and Pekhe are cleared; Zaye and Arbade points survive being hit.
	/// </summary>
	private void ResetAllSpecials()
	{
		specials.Chak = 0;
		specials.Pekhe = 0;
		ShowSpecial();
	}

	/// <summary>
	/// Runs one second after StartGame; hides the intro extras and unlocks pausing.
	/// </summary>
	private void SetFadeOff()
	{
		foreach (GameObject extra in startGameExtras)
		{
			extra.SetActive(false);
		}
		afterFade = true;
	}

	public void SetFightState(BeatingPart part)
	{
		fighterState = part;
	}

	/// <summary>
	/// UI callback: while specials are locked it only plays a click, otherwise it queues the kind
	/// for Combat to start.
	/// </summary>
	public void Special_Button(int kind)
	{
		if (canNotActiveSpecials)
		{
			Sound.Play(SoundsKinds.Click);
			return;
		}
		doSpecial = true;
		sKind = kind;
	}

	/// <summary>
	/// The queued int is cast to SpecialKinds and also sent to both animators. The enemy is made
	/// dizzy and its pending decision cancelled.
	/// </summary>
	private void ActiveSpecial()
	{
		doSpecial = false;
		specialKind = (SpecialKinds)sKind;
		fighter.animator.SetFloat("specialkind", sKind);
		fighter.animator.SetTrigger("special");
		isSpecial = true;
		enemy.animator.SetTrigger("dizzy");
		enemy.animator.SetFloat("dizzyKind", sKind);
		CancelInvoke("ChangeState");
		if (enemyReaches)
		{
			enemy.animator.SetTrigger("dizzy");
		}
		string superPower = PlayerPrefs.GetString("SuperPower");
		switch (specialKind)
		{
		// Chak adds to its use count and does no direct damage.
		case SpecialKinds.Chak:
			s_chack_count += 1f;
			specials.Chak = 0;
			break;
		case SpecialKinds.Pekhe:
			s_pekhe_count += 1f;
			specials.Pekhe = 0;
			// Pekhe deals 4, or 6 with SuperPowerName(1), clamped at 0. The death check runs 0.5 s
			// later in DoPekheDamage_Special, with effects at 0.4 s and a scream at 0.45 s.
			enemy.life -= 4;
			if (superPower == MedalManager.SuperPowerName(1))
			{
				enemy.life -= 2;
			}
			if (enemy.life < 0)
			{
				enemy.life = 0;
			}
			EnemyLifeBarDamage();
			Invoke("DoPekheDamage_Special", 0.5f);
			Invoke("DoPekhe_Effects", 0.4f);
			Invoke("SoundScream", 0.45f);
			break;
		case SpecialKinds.Zaye:
			s_zaye_count += 1f;
			specials.Zaye = 0;
			enemy.life -= 4;
			if (enemy.life < 0)
			{
				enemy.life = 0;
			}
			Sound.Play(SoundsKinds.Zaye);
			Invoke("SoundScream", 0.45f);
			enemy.animator.SetBool("zayeBoodan", true);
			// Zaye deals 4 and keeps the enemy in its Zaye state for the next 6 ChangeState ticks,
			// two seconds each.
			zayeTimer = 6;
			DoEnemyDamage(enemy.head[0].transform.position);
			EnemyLifeBarDamage();
			break;
		case SpecialKinds.Arbade:
		{
			s_arbade_count += 1f;
			specials.Arbade = 0;
			Invoke("Arbade_Effects", 0.4f);
			Invoke("SoundScream", 0.45f);
			// Arbade pools 4 coins at the enemy's head, raises saved HS_Coins by 4 and then by 6,
			// deals 4 damage and checks for death at once.
			attachments.coin.transform.position = enemy.head[0].transform.position;
			int coins = 4;
			attachments.coin.Pool(coins);
			int balance = int.Parse(PlayerPrefs.GetString("HS_Coins"));
			balance += coins;
			PlayerPrefs.SetString("HS_Coins", string.Empty + balance);
			enemy.life -= 4;
			if (enemy.life < 0)
			{
				enemy.life = 0;
			}
			coins = 6;
			balance = int.Parse(PlayerPrefs.GetString("HS_Coins"));
			balance += coins;
			PlayerPrefs.SetString("HS_Coins", string.Empty + balance);
			DoEnemyDamage(enemy.head[0].transform.position);
			EnemyLifeBarDamage();
			break;
		}
		}
		ShowSpecial();
	}

	/// <summary>
	/// Runs on a delay, so the scream plays only if the enemy is still alive by then.
	/// </summary>
	private void SoundScream()
	{
		if (enemy.life > 0)
		{
			Sound.Play(SoundsKinds.Scream);
			attachments.screamEffect.Play();
		}
	}

	private void DoPekhe_Effects()
	{
		attachments.pekheEffect.Play();
		Sound.Play(SoundsKinds.Pekhe);
	}

	private void Arbade_Effects()
	{
		Sound.Play(SoundsKinds.Arbade);
		attachments.arbadeEffect.Play();
	}

	private void DoPekheDamage_Special()
	{
		DoEnemyDamage(enemy.head[0].transform.position);
	}

	/// <summary>
	/// Upgrade level is floor(saved upgrade / 833.3333): 1700 gives 2. Chak and Pekhe are ready
	/// above 3 - level points, Zaye and Arbade above 4 - level, so Chak at level 0 needs 4 blocks
	/// and at level 2 needs 2.
	/// </summary>
	private void ShowSpecial()
	{
		int levelChack = Mathf.FloorToInt(PlayerPrefs.GetInt("upgrade_chack_temp") / 833.3333f);
		int levelPekhe = Mathf.FloorToInt(PlayerPrefs.GetInt("upgrade_pekhe_temp") / 833.3333f);
		int levelArbade = Mathf.FloorToInt(PlayerPrefs.GetInt("upgrade_arbade_temp") / 833.3333f);
		int levelZaye = Mathf.FloorToInt(PlayerPrefs.GetInt("upgrade_zaye_temp") / 833.3333f);
		bool chackReady = specials.Chak > 3 - levelChack;
		bool pekheReady = specials.Pekhe > 3 - levelPekhe;
		bool zayeReady = specials.Zaye > 4 - levelZaye;
		bool arbadeReady = specials.Arbade > 4 - levelArbade;
		attachments.SpecialButton_Chack.SetActive(chackReady);
		attachments.SpecialButton_Pekhe.SetActive(pekheReady);
		attachments.SpecialButton_Zaye.SetActive(zayeReady);
		attachments.SpecialButton_Arbade.SetActive(arbadeReady);
		if (chackReady)
		{
			ui_assets.chack.sprite = ui_assets.frame_On;
			ui_assets.chach_text.color = ui_assets.text_on;
		}
		else
		{
			ui_assets.chack.sprite = ui_assets.frame_Off;
			ui_assets.chach_text.color = ui_assets.text_off;
		}
		if (pekheReady)
		{
			ui_assets.pekhe.sprite = ui_assets.frame_On;
			ui_assets.pekhe_text.color = ui_assets.text_on;
		}
		else
		{
			ui_assets.pekhe.sprite = ui_assets.frame_Off;
			ui_assets.pekhe_text.color = ui_assets.text_off;
		}
		if (zayeReady)
		{
			ui_assets.zaye.sprite = ui_assets.frame_On;
			ui_assets.zaye_text.color = ui_assets.text_on;
		}
		else
		{
			ui_assets.zaye.sprite = ui_assets.frame_Off;
			ui_assets.zaye_text.color = ui_assets.text_off;
		}
		if (arbadeReady)
		{
			ui_assets.arbade.sprite = ui_assets.frame_On;
			ui_assets.arbade_text.color = ui_assets.text_on;
		}
		else
		{
			ui_assets.arbade.sprite = ui_assets.frame_Off;
			ui_assets.arbade_text.color = ui_assets.text_off;
		}
		ShowSpecialLights();
	}

	/// <summary>
	/// Setting Guard makes the next ChangeState branch pick an attack at once.
	/// </summary>
	private void ForceEnemyToAttack()
	{
		CancelInvoke("ChangeState");
		enemyState = FighterState.Guard;
		ChangeState();
	}

	private void ChangeState()
	{
		ResetEnemyTriggers();
		// While the Zaye timer runs, each tick only counts down and rechecks two seconds later.
		if (zayeTimer > 0)
		{
			zayeTimer--;
			Invoke("ChangeState", 2f);
			enemy.animator.SetBool("zayeBoodan", true);
			return;
		}
		enemy.animator.SetBool("zayeBoodan", false);
		zayeTimer = 0;
		// Decisions stop once the enemy is dead, the game is over or a combo is running; no new
		// tick is scheduled, so the chain restarts only through Restart, a special ending or
		// haveToChangeEnemyState.
		if (enemy.life >= 1 && !gameOver && !fighterDoingCombo)
		{
			// The guarded side is rolled as 0 or 1, for both the animator target and the Direction
			// used to block.
			int direction = Random.Range(0, 2);
			enemyDirectionState = (Direction)direction;
			enemyDirectionTarget = direction;
			CancelInvoke("ChangeState");
			// A joke turns into ToBeatUp, which the else-if below then turns into Guard. From
			// Guard, Random.Range(0, 5) > 2 picks an up attack 2 times in 5 and a down attack
			// otherwise; an attack always returns to Guard.
			if (enemyState == FighterState.ToJoking)
			{
				enemyState = FighterState.ToBeatUp;
			}
			if (enemyState == FighterState.Guard)
			{
				if (Random.Range(0, 5) > 2)
				{
					enemyState = FighterState.ToBeatUp;
				}
				else
				{
					enemyState = FighterState.ToBeatDown;
				}
			}
			else if (enemyState == FighterState.ToBeatUp || enemyState == FighterState.ToBeatDown)
			{
				enemyState = FighterState.Guard;
			}
			// If the player is mid-swipe the enemy guards; on the second such tick in a row it
			// jokes and the player loses 2 life.
			if (swiping)
			{
				enemyState = FighterState.Guard;
				jokeTimer++;
				if (jokeTimer > 1)
				{
					enemyState = FighterState.ToJoking;
					fighter.life = Mathf.Max(0, fighter.life - 2);
					FighterLifeBarDamage();
					attachments.jokerEffect.Play();
					attachments.shameEffect.Play();
					Sound.Play(SoundsKinds.Zaye);
					IsFighterDied();
					jokeTimer = 0;
				}
			}
			else
			{
				jokeTimer = 0;
			}
			switch (enemyState)
			{
			case FighterState.ToBeatDown:
				enemy.animator.SetTrigger("attack");
				enemy.animator.SetFloat("punchDir", 1f);
				enemyPunchDirection = BeatingPart.LeftHand;
				break;
			case FighterState.ToBeatUp:
				enemy.animator.SetTrigger("attack");
				enemy.animator.SetFloat("punchDir", 0f);
				enemyPunchDirection = BeatingPart.RightHand;
				break;
			case FighterState.ToJoking:
				enemy.animator.SetTrigger("joke");
				break;
			}
			// The next decision comes three seconds later.
			float time = 3f;
			Invoke("ChangeState", time);
		}
	}

	/// <summary>
	/// Called once per combo through OneTimeCombo; rolls a new punch side for the enemy's attack.
	/// </summary>
	private void ChangeEnemyPunchDirection()
	{
		OneTimeCombo = true;
		int punchDir = Random.Range(0, 2);
		ResetEnemyTriggers();
		switch (punchDir)
		{
		case 0:
			enemy.animator.SetFloat("punchDir", 0f);
			enemyPunchDirection = BeatingPart.RightHand;
			break;
		case 1:
			enemy.animator.SetFloat("punchDir", 1f);
			enemyPunchDirection = BeatingPart.LeftHand;
			break;
		}
	}

	/// <summary>
	/// Guard hides the hand hitboxes, re-enables the body and head colliders and re-arms Damage.
	/// Attacking shows the hands and can disable the body and head colliders so the enemy cannot be
	/// hit meanwhile.
	/// </summary>
	public static void EnterEnemyState(BeatingPart state, bool disableBodyParts, bool disableDamegeAnim)
	{
		enemyWalking = false;
		disableDamageAnimation = disableDamegeAnim;
		if (state == BeatingPart.Guard)
		{
			EnemyLeftHand.SetActive(false);
			EnemyRightHand.SetActive(false);
			oneTimeDamageMe = false;
			enemyStatic.body_Col.enabled = true;
			enemyStatic.head_Col.enabled = true;
			return;
		}
		EnemyLeftHand.SetActive(true);
		EnemyRightHand.SetActive(true);
		if (disableBodyParts)
		{
			enemyStatic.body_Col.enabled = false;
			enemyStatic.head_Col.enabled = false;
		}
	}

	/// <summary>
	/// Guard arms the combo reset and the swipe, hand states add to the combo. Every call empties
	/// one queue slot and advances circularly: with two slots, 0, 1, 0.
	/// </summary>
	public static void EnterState(BeatingPart state)
	{
		if (state == BeatingPart.Guard)
		{
			haveToResetComboTimer = true;
			canSwipeBack = true;
		}
		else if (state == BeatingPart.LeftHand || state == BeatingPart.RightHand)
		{
			haveToResetComboTimer = false;
			comboTimer++;
		}
		fighterState = state;
		moveBufferPattern[currentPattern] = 0;
		currentPattern++;
		if (currentPattern == moveBufferPattern.Length)
		{
			currentPattern = 0;
		}
	}

	/// <summary>
	/// Freezes time, shows the pause table and cancels any countdown already running from an
	/// earlier Resume.
	/// </summary>
	public void Pause()
	{
		Time.timeScale = 0f;
		paused = true;
		attachments.PauseTable.SetActive(true);
		attachments.clapper[0].SetActive(false);
		attachments.clapper[1].SetActive(true);
		Sound.Play(SoundsKinds.Cut);
		attachments.ResumeText.gameObject.SetActive(false);
		attachments.ResumeText.text = string.Empty;
		CancelInvoke("ResumeCounter");
		resume_timer = 0;
		if (graphicDetailToggle)
		{
			graphicDetailToggle.isOn = PlayerPrefs.GetString("ShowDetails") != "false";
		}
	}

	/// <summary>
	/// Starts the countdown with an immediate first tick and runs time at 0.001, near frozen, until
	/// DoResume restores full speed.
	/// </summary>
	public void Resume()
	{
		ResumeCounter();
		paused = false;
		attachments.PauseTable.SetActive(false);
		attachments.ResumeText.gameObject.SetActive(true);
		Time.timeScale = 0.001f;
	}

	private void ResumeCounter()
	{
		// Timer 0 shows 4, 1 to 100 show 3, 101 to 200 show 2, 201 to 300 show 1; at 301 DoResume
		// ends the countdown.
		int count = 1 + (300 - resume_timer) / 100;
		if (count != oldCounter)
		{
			oldCounter = count;
			Sound.Play(SoundsKinds.Counter);
		}
		attachments.ResumeText.text = string.Empty + count;
		resume_timer++;
		Invoke("ResumeCounter", 0.001f);
		if (resume_timer > 300)
		{
			DoResume();
		}
	}

	private void DoResume()
	{
		attachments.ResumeText.gameObject.SetActive(false);
		attachments.ResumeText.text = string.Empty;
		CancelInvoke("ResumeCounter");
		Time.timeScale = 1f;
		resume_timer = 0;
		attachments.clapper[0].SetActive(true);
		attachments.clapper[1].SetActive(false);
	}

	/// <summary>
	/// Clears the enemy's stale damage, die, block, attack and gameOver triggers so none fire on
	/// the next enemy.
	/// </summary>
	private void ResetEnemyAnimator()
	{
		fighter.animator.SetTrigger("reborn");
		fighter.animator.SetTrigger("dizzy");
		enemy.animator.SetTrigger("Reset");
		enemy.animator.ResetTrigger("damage");
		enemy.animator.ResetTrigger("die");
		enemy.animator.SetBool("reached", false);
		enemy.animator.ResetTrigger("block");
		enemy.animator.ResetTrigger("attack");
		enemy.animator.ResetTrigger("toBeatUp");
		enemy.animator.ResetTrigger("gameOver");
	}

	public void TestFilm()
	{
		UseMovieToReborn();
	}

	public void TestTapsel()
	{
		PayToReborn(true);
	}

	/// <summary>
	/// Without force, fails with an alert when coins are below payFee and charges through PayScore
	/// on success. Detective mode resets the kill count so Restart spawns a new enemy instead of
	/// returning to exploring.
	/// </summary>
	public void PayToReborn(bool force)
	{
		int coins = int.Parse(PlayerPrefs.GetString("HS_Coins"));
		if (!force && gameManager.payFee > coins)
		{
			attachments.notEnoughMoneyAlert.SetTrigger("show");
			Sound.Play(SoundsKinds.Block);
			return;
		}
		Time.timeScale = 1f;
		fighter.life = myLife;
		gameOver = false;
		attachments.GameOverTable.SetActive(false);
		FighterLifeBarDamage();
		attachments.reborn_effects.Play();
		if (!force)
		{
			gameManager.PayScore();
		}
		Sound.Play(SoundsKinds.Reborn);
		if (gameManager.isDetectiveMode)
		{
			enemyCounts = 0;
			fighter.animator.SetTrigger("reborn");
		}
		else
		{
			attachments.SpecialDeck.SetActive(true);
		}
		Restart();
		Debug.Log("myLife" + myLife);
	}

	/// <summary>
	/// Same revival as PayToReborn but with no coin check or payment.
	/// </summary>
	public void UseMovieToReborn()
	{
		Time.timeScale = 1f;
		fighter.life = myLife;
		Debug.Log("myLife" + myLife);
		gameOver = false;
		attachments.GameOverTable.SetActive(false);
		FighterLifeBarDamage();
		attachments.reborn_effects.Play();
		Sound.Play(SoundsKinds.Reborn);
		if (gameManager.isDetectiveMode)
		{
			enemyCounts = 0;
			fighter.animator.SetTrigger("reborn");
		}
		else
		{
			attachments.SpecialDeck.SetActive(true);
		}
		Restart();
	}

	private void ResetComboTimer()
	{
		comboTimer = 0;
	}

	/// <summary>
	/// After a return to Guard, comboTimer is reset 0.7 s later unless a hand hit clears the flag,
	/// which also cancels pending resets. More than 6 hand hits count as a combo.
	/// </summary>
	private void ComboCounter()
	{
		if (haveToResetComboTimer)
		{
			Invoke("ResetComboTimer", 0.7f);
		}
		else
		{
			CancelInvoke("ResetComboTimer");
		}
		fighterDoingCombo = comboTimer > 6;
		if (fighterDoingCombo)
		{
			if (!OneTimeCombo)
			{
				ChangeEnemyPunchDirection();
			}
		}
		else
		{
			OneTimeCombo = false;
		}
	}

	/// <summary>
	/// Gray icons mean locked, white means available.
	/// </summary>
	private void SetSpecialIcon_Disable_Enable()
	{
		if (canNotActiveSpecials)
		{
			attachments.SpecialImage_Chack.color = Color.gray;
			attachments.SpecialImage_Pekhe.color = Color.gray;
			attachments.SpecialImage_Zaye.color = Color.gray;
			attachments.SpecialImage_Arbade.color = Color.gray;
		}
		else
		{
			attachments.SpecialImage_Chack.color = Color.white;
			attachments.SpecialImage_Pekhe.color = Color.white;
			attachments.SpecialImage_Zaye.color = Color.white;
			attachments.SpecialImage_Arbade.color = Color.white;
		}
	}

	/// <summary>
	/// Editor-only: hides the two test icons and the cursor, then saves a PNG named with the
	/// current game time into the data folder.
	/// </summary>
	private void ScreenShot()
	{
		testIcon1.SetActive(false);
		testIcon2.SetActive(false);
		Cursor.visible = false;
		Application.CaptureScreenshot(Application.dataPath + "/Screenshot " + Time.time + ".png");
		Sound.Play(SoundsKinds.Click);
		Cursor.visible = true;
	}

	private void ResetFighterTriggers()
	{
		fighter.animator.ResetTrigger("damage");
		fighter.animator.ResetTrigger("defend");
		fighter.animator.ResetTrigger("idle");
		fighter.animator.ResetTrigger("die");
		fighter.animator.ResetTrigger("block");
		fighter.animator.ResetTrigger("reborn");
		fighter.animator.ResetTrigger("special");
		fighter.animator.ResetTrigger("swipeBack");
	}

	public int SumArray(int[] toBeSummed)
	{
		int sum = 0;
		foreach (int value in toBeSummed)
		{
			sum += value;
		}
		return sum;
	}

	private void MovePattern()
	{
	}

	private void NextMove(int move)
	{
		// Input is ignored before the enemy arrives, after it dies, or when the queue sum exceeds
		// 2: [1, 2] sums to 3 and is refused, [2, 0] sums to 2 and accepts one more.
		if (!enemyReaches || SumArray(moveBufferPattern) > 2 || enemy.life < 1)
		{
			return;
		}
		// The animator direction is 1 for an up attack or down block and 0 for a down attack or up
		// block; blocks stop there.
		switch (move)
		{
		case 1:
			fighter.animator.SetFloat("direction", 1f);
			break;
		case 2:
			fighter.animator.SetFloat("direction", 0f);
			break;
		case 3:
			fighter.animator.SetFloat("direction", 0f);
			break;
		case 4:
			fighter.animator.SetFloat("direction", 1f);
			break;
		}
		if (move > 2)
		{
			return;
		}
		// With an empty queue and currentPattern 0 the move goes to slot 0; on the next call slot
		// 0 is occupied, so nextBuffer becomes 1 and the move goes to slot 1.
		for (int i = 0; i < moveBufferPattern.Length; i++)
		{
			int slot = currentPattern + nextBuffer;
			if (slot >= moveBufferPattern.Length)
			{
				nextBuffer = 0;
				slot = currentPattern + nextBuffer;
			}
			if (moveBufferPattern[slot] != 0)
			{
				nextBuffer++;
				break;
			}
		}
		if (currentPattern < moveBufferPattern.Length - nextBuffer)
		{
			moveBufferPattern[currentPattern + nextBuffer] = move;
		}
		else
		{
			moveBufferPattern[0] = move;
		}
	}

	public void Blocked()
	{
		fighter.animator.SetTrigger("blocked");
	}

	/// <summary>
	/// One lamp per earned point for each special. Outside detective mode, the threshold lamps show
	/// the points needed: Chak level 1 lights 3 of 4, matching its readiness at more than 2 points.
	/// </summary>
	private void ShowSpecialLights()
	{
		for (int i = 0; i < attachments.SpecialLights_Chack.Length; i++)
		{
			attachments.SpecialLights_Chack[i].SetActive(specials.Chak > i);
		}
		for (int i = 0; i < attachments.SpecialLights_Pekhe.Length; i++)
		{
			attachments.SpecialLights_Pekhe[i].SetActive(specials.Pekhe > i);
		}
		for (int i = 0; i < attachments.SpecialLights_Zaye.Length; i++)
		{
			attachments.SpecialLights_Zaye[i].SetActive(specials.Zaye > i);
		}
		for (int i = 0; i < attachments.SpecialLights_Arbade.Length; i++)
		{
			attachments.SpecialLights_Arbade[i].SetActive(specials.Arbade > i);
		}
		if (PlayerPrefs.GetString("GameMode") == "Detective")
		{
			return;
		}
		int levelChack = Mathf.FloorToInt(PlayerPrefs.GetInt("upgrade_chack_temp") / 833.3333f);
		int levelPekhe = Mathf.FloorToInt(PlayerPrefs.GetInt("upgrade_pekhe_temp") / 833.3333f);
		int levelArbade = Mathf.FloorToInt(PlayerPrefs.GetInt("upgrade_arbade_temp") / 833.3333f);
		int levelZaye = Mathf.FloorToInt(PlayerPrefs.GetInt("upgrade_zaye_temp") / 833.3333f);
		for (int i = 0; i < 5; i++)
		{
			if (i < 4)
			{
				attachments.SpecialLights_Chack_P[i].SetActive(i < 4 - levelChack);
				attachments.SpecialLights_Pekhe_P[i].SetActive(i < 4 - levelPekhe);
			}
			attachments.SpecialLights_Zaye_P[i].SetActive(i < 5 - levelZaye);
			attachments.SpecialLights_Arbade_P[i].SetActive(i < 5 - levelArbade);
		}
	}

	/// <summary>
	/// Deals 3 damage, clamped at 0, only while the fighter is alive.
	/// </summary>
	private void BulletDamage()
	{
		Debug.Log("Damage from bullet");
		if (fighter.life > 0)
		{
			int damage = 3;
			fighter.life = Mathf.Max(0, fighter.life - damage);
			FighterLifeBarDamage();
			Sound.Play(SoundsKinds.Hero_02);
			IsFighterDied();
		}
	}

	/// <summary>
	/// Only the first contact of each enemy attack counts. Holding the block pose that matches the
	/// attack height blocks it and earns a Chak point.
	/// </summary>
	public void Damage(Direction dir, Vector3 point, BeatingPart beatedPart)
	{
		if (oneTimeDamageMe)
		{
			return;
		}
		fighter.animator.SetBool("ComeOn", false);
		bool blocked = (mousePose == MousePose.Down_Block && dir == Direction.Down) || (mousePose == MousePose.Up_Block && dir == Direction.Up);
		oneTimeDamageMe = true;
		if (blocked)
		{
			Sound.Play(SoundsKinds.Block);
			fighter.animator.SetTrigger("block");
			fighter.block_Effect.transform.position = point;
			fighter.block_Effect.Play();
			specials.Chak++;
			ShowSpecial();
			return;
		}
		// An unblocked hit clears Chak and Pekhe and deals 3, or 2 with SuperPowerName(0). The
		// hurt animation is skipped on death and during specials.
		enemy.blood_Effect.transform.position = point;
		enemy.blood_Effect.Play();
		Sound.Play(SoundsKinds.Beat);
		Invoke("HeroDamageSound", 0.3f);
		ResetAllSpecials();
		int damage = 3;
		if (PlayerPrefs.GetString("SuperPower") == MedalManager.SuperPowerName(0))
		{
			damage = 2;
		}
		fighter.life = Mathf.Max(0, fighter.life - damage);
		FighterLifeBarDamage();
		IsFighterDied();
		if (fighter.life > 0 && !isSpecial)
		{
			fighter.animator.SetFloat("damageDir", (int)dir);
			fighter.animator.SetTrigger("damage");
		}
	}

	private void IsFighterDied()
	{
		// Endless score is coins plus 10 per kill: 25 coins and 7 kills give 95.
		if (fighter.life <= 0)
		{
			int coins = int.Parse(PlayerPrefs.GetString("HS_Coins"));
			if (gameManager.questKind == QuestKind.Endless)
			{
				attachments.gameover_LevelText.text = Fa.faConvert("بی پایان");
				int score = coins + enemyCounts * 10;
				attachments.gameover_HighScore.text = string.Empty + score;
				attachments.ShareGameOver.SetActive(true);
			}
			else
			{
				attachments.gameover_LevelText.text = enemyCounts + " " + Fa.faConvert("نفر");
				attachments.ShareGameOver.SetActive(false);
			}
			attachments.gameover_MoneyText.text = Fa.faConvert("قرون") + " " + coins + " " + Fa.faConvert("مایه");
			attachments.gameover_CoinText.text = Fa.faConvert("قرون میدم زنده بشم") + " " + gameManager.payFee;
			attachments.SpecialDeck.SetActive(false);
			fighter.animator.SetTrigger("die");
			Sound.Play(SoundsKinds.EnemyDie);
			attachments.GameOverTable.SetActive(true);
			// The watch-film option appears only with the soomla flag set and a saved movie count
			// of at least 1.
			if (gameManager.soomla)
			{
				if (PlayerPrefs.GetInt("movie_temp") < 1)
				{
					ButtonPayFilm.SetActive(false);
					attachments.YouHaveFilm.SetActive(false);
					attachments.YouDontHaveFilm.SetActive(true);
				}
				else
				{
					ButtonPayFilm.SetActive(true);
					attachments.YouHaveFilm.SetActive(true);
					attachments.YouDontHaveFilm.SetActive(false);
				}
			}
			else
			{
				ButtonPayFilm.SetActive(false);
			}
			attachments.FreeCoinsIcon.SetActive(!GameManager.OneTimeDead);
			enemy.animator.SetTrigger("gameOver");
			// The enemy's decision chain stops and time slows to 0.3 for the death sequence.
			CancelInvoke("ChangeState");
			gameOver = true;
			attachments.camAnimator.SetTrigger("die");
			if (gameManager.gameState == GameState.GunFight)
			{
				fighter.animator.SetTrigger("gunDie");
				fighter.animator.SetBool("Shoot", false);
			}
			Time.timeScale = 0.3f;
		}
		else
		{
			attachments.camAnimator.SetTrigger("shake");
			if (gameManager.gameState == GameState.GunFight)
			{
				fighter.animator.SetTrigger("gunDamage");
			}
		}
	}

	private void DoEnemyDamage(Vector3 point)
	{
		// Only an exact 0 counts as death; every caller clamps life at 0 first.
		if (enemy.life == 0)
		{
			ResetEnemyTriggers();
			enemyCounts++;
			enemyIsDead = true;
			enemy.animator.ResetTrigger("dizzy");
			enemy.animator.SetTrigger("die");
			enemy.die_Effect.transform.position = point;
			enemy.die_Effect.Play();
			attachments.coin.transform.position = point;
			// A kill pays 2 coins outside detective mode, plus 3 more and a specialNefleh point
			// when it happens during a special.
			if (!gameManager.isDetectiveMode)
			{
				int coins = 2;
				attachments.coin.Pool(coins);
				int balance = int.Parse(PlayerPrefs.GetString("HS_Coins"));
				balance += coins;
				PlayerPrefs.SetString("HS_Coins", string.Empty + balance);
			}
			Sound.Play(SoundsKinds.EnemyDie);
			ResetEnemyTriggers();
			if (gameManager.gameMode != GameMode.Endless)
			{
				fighter.animator.SetTrigger("idle");
			}
			fighter.animator.SetBool("haveToAct", false);
			attachments.camAnimator.SetTrigger("enemyDown");
			// Time stays at 0.3 until ResetTimescale or ZoomBack restores it.
			Time.timeScale = 0.3f;
			if (isSpecial)
			{
				specialNefleh++;
				int coins = 3;
				attachments.coin.Pool(coins);
				int balance = int.Parse(PlayerPrefs.GetString("HS_Coins"));
				balance += coins;
				PlayerPrefs.SetString("HS_Coins", string.Empty + balance);
				attachments.alertSpecialNefleh.SetTrigger("show");
			}
		}
		else
		{
			attachments.camAnimator.SetTrigger("shake");
		}
	}

	private void HeroDamageSound()
	{
		// The int upper bound of Random.Range is exclusive, so +1 includes Hero_03; the enum
		// values from Hero_01 to Hero_03 must be contiguous.
		Sound.Play((SoundsKinds)Random.Range((int)SoundsKinds.Hero_01, (int)SoundsKinds.Hero_03 + 1));
	}

	public void RestartGame()
	{
		// Time.timeScale is global and survives loading, so it is restored before the reload.
		Time.timeScale = 1f;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void GoMainMenu()
	{
		// Endless runs save the high score first; the destination is stored under targetLevel
		// before the Loading scene opens.
		if (gameManager.questKind == QuestKind.Endless)
		{
			SetHighScore();
		}
		Time.timeScale = 1f;
		PlayerPrefs.SetString("targetLevel", "Map");
		Application.LoadLevel("Loading");
	}

	private void SetHighScore()
	{
		// HighScore must hold a numeric string or int.Parse throws. A new best also stores its
		// kill count and coins.
		int highScore = int.Parse(PlayerPrefs.GetString("HighScore"));
		int coins = int.Parse(PlayerPrefs.GetString("HS_Coins"));
		int score = coins + enemyCounts * 10;
		if (score > highScore)
		{
			PlayerPrefs.SetString("HighScore", string.Empty + score);
			PlayerPrefs.SetString("HS_EnemyCounts", string.Empty + enemyCounts);
			PlayerPrefs.SetString("HS_Coins", string.Empty + coins);
		}
		Debug.Log("HighScore = " + highScore + "   & game score = " + score);
	}

	public void LoadHighScores()
	{
		SetHighScore();
		Time.timeScale = 1f;
		PlayerPrefs.SetString("targetLevel", "Login");
		Application.LoadLevel("Loading");
	}

	public int GetDetectiveStars()
	{
		return gameStars;
	}

	public void GoStory()
	{
		Time.timeScale = 1f;
		PlayerPrefs.SetString("targetLevel", "Map");
		// Later checks override earlier ones: Map by default, Story in Default mode, back to Map
		// past the maximum level, Medal beyond level 12 with no super power chosen.
		if (gameManager.gameMode == GameMode.Default)
		{
			PlayerPrefs.SetString("targetLevel", "Story");
		}
		if (PlayerPrefs.GetInt("level") > PlayerPrefs.GetInt("maximumLevel"))
		{
			PlayerPrefs.SetString("targetLevel", "Map");
		}
		Debug.Log(PlayerPrefs.GetString("SuperPower") + "*********************" + PlayerPrefs.GetInt("SelectedLevel"));
		if (PlayerPrefs.GetInt("level") > 12 && PlayerPrefs.GetString("SuperPower") == "Null")
		{
			PlayerPrefs.SetString("targetLevel", "Medal");
		}
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// Two seconds after a hit the enemy guards the side it was struck on: a Down hit maps to 1 and
	/// any other to 0.
	/// </summary>
	private void EnemyReaction()
	{
		CancelInvoke("EnemyReaction");
		int direction = 0;
		if (enemyBeatedDirection == Direction.Down)
		{
			direction = 1;
		}
		enemyDirectionTarget = direction;
		enemyDirectionState = (Direction)direction;
	}

	/// <summary>
	/// Sets the flags that the next Combat frame consumes to close the special.
	/// </summary>
	public static void ExitSpecials()
	{
		isSpecial = false;
		oneTimeExitSpecial = true;
	}

	public void Beat(Direction dir, Vector3 point, BeatingPart beatedPart)
	{
		// A hit counts only from the body part matching fighterState, on a living enemy, outside a
		// combo. Striking the guarded side is blocked unless a special is running.
		if (beatedPart != fighterState || enemy.life <= 0 || fighterDoingCombo)
		{
			return;
		}
		if (dir == enemyDirectionState && !isSpecial)
		{
			Sound.Play(SoundsKinds.Block);
			enemy.animator.SetTrigger("block");
			enemy.block_Effect.transform.position = point;
			enemy.block_Effect.Play();
			return;
		}
		float damageDir = (int)dir;
		if (isSpecial)
		{
			damageDir = 2f;
		}
		// Base damage is 1, or 2 with SuperPowerName(2); a special adds 2 more, plus another 2
		// with SuperPowerName(3). A special hit with only the last power deals 1 + 2 + 2 = 5.
		string superPower = PlayerPrefs.GetString("SuperPower");
		if (superPower == MedalManager.SuperPowerName(2))
		{
			enemy.life -= 2;
		}
		else
		{
			enemy.life--;
		}
		// Past three hand hits in a row every landed blow adds a Pekhe point.
		if (comboTimer > 3)
		{
			specials.Pekhe++;
			ShowSpecial();
		}
		if (isSpecial)
		{
			enemy.life -= 2;
			if (superPower == MedalManager.SuperPowerName(3))
			{
				enemy.life -= 2;
			}
			enemy.slap_Effect.transform.position = point;
			enemy.slap_Effect.Play();
			Sound.Play(SoundsKinds.Slap);
		}
		else
		{
			enemy.blood_Effect.transform.position = point;
			enemy.blood_Effect.Play();
			Sound.Play(SoundsKinds.Enemy);
		}
		if (enemy.life < 0)
		{
			enemy.life = 0;
		}
		EnemyLifeBarDamage();
		DoEnemyDamage(point);
		// A surviving enemy plays its damage animation, direction 2 during specials. Outside Zaye
		// it turns its guard after two seconds; during Zaye it goes back into the Zaye pose after
		// one.
		if (enemy.life > 0 && !disableDamageAnimation)
		{
			enemy.animator.SetFloat("damageDir", damageDir);
			enemy.animator.SetTrigger("damage");
			enemyBeatedDirection = dir;
			if (zayeTimer < 1)
			{
				Invoke("EnemyReaction", 2f);
			}
			else
			{
				Invoke("ToZayeBoodan", 1f);
			}
		}
	}

	private void ToZayeBoodan()
	{
		enemy.animator.SetBool("zayeBoodan", true);
	}

	private void EnemyLifeBarDamage()
	{
		// Life 0 to 10 gives indices 10 down to 0, so lifeBar_color needs 11 entries.
		int lifeLost = 10 - enemy.life;
		foreach (Image image in attachments.enemy_lifeBar_Star_effects)
		{
			image.color = attachments.lifeBar_color[lifeLost];
		}
		float life = enemy.life / 10f;
		enemy.life_Bar.SetTrigger("damage");
		enemy.life_Bar.SetFloat("life", life);
	}

	private void FighterLifeBarDamage()
	{
		// Life is capped at 10 because myLife can be higher, which keeps the color index and the
		// bar fraction in range.
		int lifeLeft = Mathf.Min(fighter.life, 10);
		int lifeLost = 10 - lifeLeft;
		foreach (Image image in attachments.lifeBar_Star_effects)
		{
			image.color = attachments.lifeBar_color[lifeLost];
		}
		float life = lifeLeft / 10f;
		fighter.life_Bar.SetTrigger("damage");
		fighter.life_Bar.SetFloat("life", life);
	}

	/// <summary>
	/// Ends the slide and lets Update spawn the next enemy.
	/// </summary>
	public static void SlideDone()
	{
		canSpawnEnemy = true;
	}

	public static void ResetTimescale()
	{
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Restores full speed after a kill's slow motion and advances the turn through the live
	/// instance.
	/// </summary>
	public static void ZoomBack()
	{
		Time.timeScale = 1f;
		me.Run();
	}

	private void Run()
	{
		// Every turnEnd-th call outside detective mode plays a slide and parks the enemy at (6, 0,
		// 0) until the next Restart; other calls spawn the next enemy at once.
		if (!gameManager.GetOneTimeSuccess())
		{
			turn++;
			if (turn == turnEnd && !gameManager.isDetectiveMode)
			{
				fighter.animator.SetBool("run", true);
				attachments.background.SetTrigger("slide");
				coins.Slide();
				enemy.animator.transform.position = new Vector3(6f, 0f, 0f);
				turn = 0;
				turnEnd = Random.Range(3, 6);
			}
			else
			{
				Restart();
			}
		}
	}

	private void ResetEnemyTriggers()
	{
		enemy.animator.ResetTrigger("damage");
		enemy.animator.ResetTrigger("attack");
	}

	public void GameOverTester()
	{
		fighter.life = 0;
		IsFighterDied();
	}

	/// <summary>
	/// Each value sits one above the base threshold, 4 for Chak and Pekhe, 5 for Zaye and Arbade,
	/// so the special is ready even without upgrades.
	/// </summary>
	public void SpecialTester(int kind)
	{
		switch (kind)
		{
		case 0:
			specials.Chak = 4;
			break;
		case 1:
			specials.Pekhe = 4;
			break;
		case 2:
			specials.Zaye = 5;
			break;
		case 3:
			specials.Arbade = 5;
			break;
		}
		ShowSpecial();
		ShowSpecialLights();
	}
}
