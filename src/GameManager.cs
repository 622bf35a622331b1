/*
 * Runs one level. On Start it reads the game mode and level from PlayerPrefs, resets the static
 * flags, shows the coin balance and builds the quest text. GameQuest compares the quest target
 * with the fighter's counters. Once the target is reached it schedules SetOneTimeSuccess, which
 * latches onetimeActiveSuccess, records two bonus conditions and schedules NextLevel. NextLevel
 * shows the win screen, keeps the best star count and advances the saved level in the last-level
 * modes. Coins are stored as a string under HS_Coins and parsed on each read. Rewarded-video
 * handlers revive the fighter through the static fighter reference set in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;



public class GameManager : MonoBehaviour {
	
public Fighter fighter;
static protected Fighter fighter_static;

public Text scoreBoard;
public Text scoreBoardFinal;
public static Text scoreBoard_static;

public Text gameQuest ,gameHint,gameHintGameOver ,gameQuest_inPause;
public Text quest_remainCountDown;

 [HideInInspector]public int payFee;
public GameObject Success;
public GameObject Specials;
bool onetimeActiveSuccess =false;
public bool GetOneTimeSuccess(){return onetimeActiveSuccess;}
public bool levelIsComplete;
public static bool adIsAvailable =false;
public static bool OneTimeDead =false;
public GameState gameState =GameState.Combat;

protected int myLevel;
 public Soomla.Store.Example.InAppPurchace soomla;

public GameObject[] activeQuest;


public static bool tapselConnected ;
public static bool tapsellAvailable ;
protected int tapsellAward ;
int MinimumAward =2;
public GameObject  detectiveUi;
public bool isReplay;
protected int selectedLevel;
 

protected bool critics_specialNefleh;
protected bool critics_Full_Life;
public GameObject level3Help ;


public GameMode gameMode;

public bool isDetectiveMode;
public bool isLootiMode;
public bool isOpenWorld;


public QuestKind questKind;
int count;

public Text  questIngameTitle;
public GameObject critics_Object_specialNefleh
,critics_Object_fullLife;
public GameObject [] DetectiveStars;

static Dictionary<string, int> itemValues;


void Start(){


	// Start always replaces the fee with 70 and mirrors it into PlayerPrefs as a float under
	// payFee.
	payFee = 70;
	PlayerPrefs.SetFloat("payFee",payFee);
	// If no object carries the Soomla tag, the GetComponent call throws and the empty catch leaves
	// soomla as it was. Every later use of soomla checks it before calling.
	try{
		soomla = GameObject.FindWithTag("Soomla").GetComponent<Soomla.Store.Example.InAppPurchace>();
	}catch{}

	string gameModeString = PlayerPrefs.GetString("GameMode");

	// An unknown or empty mode string matches no case, so gameMode keeps its inspector value and
	// myLevel stays 0. The detective modes read their level from a separate key.
	switch(gameModeString){
		case "LootiwarLastLevel"	:				gameMode =GameMode.LootiWarLastLevel;
														myLevel= PlayerPrefs.GetInt("SelectedLevel");
													  break;
		case "LootiwarReplay"		:					gameMode =GameMode.LootiWarReplay;
														myLevel= PlayerPrefs.GetInt("SelectedLevel");
														break;
		case "Endless"				:		gameMode =GameMode.Endless;
														myLevel= PlayerPrefs.GetInt("SelectedLevel");
														break;
		case "DetectiveReplay"	:		gameMode =GameMode.DetectiveReplay;
														myLevel= PlayerPrefs.GetInt("DetectiveSelectedLevel");
														break;
		case "DetectiveLastLevel"	:	gameMode =GameMode.DetectiveLastLevel;
														myLevel=  PlayerPrefs.GetInt("DetectiveSelectedLevel");
														break;
	}

	// The help object is shown only when myLevel is 3.
	if(level3Help)
		level3Help.SetActive(myLevel==3);
	if(isDetectiveMode && detectiveUi)
		detectiveUi.SetActive(true);

	// The reward callbacks reach this scene's fighter through these static copies.
	fighter_static= fighter;
	scoreBoard_static= scoreBoard;
	levelIsComplete =false;
	Success.SetActive(false);
	adIsAvailable=false;
	OneTimeDead =false;
	ShowScore();
	GameQuest();

	// Every quest marker is hidden, then at most one is shown for the quest kind that GameQuest
	// just loaded. The Arbade case needs activeQuest to hold at least four entries.
	foreach(GameObject g in activeQuest)
		g.SetActive(false);

	if(questKind==QuestKind.Chack)
		activeQuest[0].SetActive(true);

	if(questKind==QuestKind.Pekhe)
		activeQuest[1].SetActive(true);

	if(questKind==QuestKind.Zaye)
		activeQuest[2].SetActive(true);

	if(questKind==QuestKind.Arbade)
		activeQuest[3].SetActive(true);
}
	

	/// <summary>
	/// Redisplays the saved HS_Coins balance on the score board, and copies it to the final board
	/// when one is assigned.
	/// </summary>
	public void  AddScore(int count){
		int coins = int.Parse(PlayerPrefs.GetString("HS_Coins"));
		scoreBoard.text= string.Empty + coins;
		if(scoreBoardFinal)
			scoreBoardFinal.text = scoreBoard.text;
	}
	
	/// <summary>
	/// Subtracts payFee from the saved balance, writes it back as a string and refreshes the board.
	/// For example, 100 coins with a fee of 70 stores 30.
	/// </summary>
	public void  PayScore(){
	int coins = int.Parse(PlayerPrefs.GetString("HS_Coins")) - payFee;
	PlayerPrefs.SetString("HS_Coins",string.Empty + coins);
	ShowScore();
	}
	
	public void ShowScore(){
	int coins = int.Parse(PlayerPrefs.GetString("HS_Coins"));
	scoreBoard.text= string.Empty + coins;
	}
	

/// <summary>
/// When movie_temp is below 1, the fighter's film alert is triggered. Otherwise the request goes to
/// the store component, if one exists.
/// </summary>
public void Use_MOVIE(){
	

		if(PlayerPrefs.GetInt("movie_temp") <1)
			fighter.attachments.FilmAlert.SetTrigger("show");
		else if(soomla)
				soomla.Use_MOVIE();
}

	
public void Buy_MOVIE_PACK(){
		if(soomla)
			soomla.Buy_MOVIE_PACK();
}
	
	


	/// <summary>
	/// Loads the quest, fills the title, hint and countdown texts, and schedules SetOneTimeSuccess
	/// one second after the matching counter reaches the target. Once success is latched it returns
	/// at once, so the texts stop changing. Several calls within that one second are harmless,
	/// because SetOneTimeSuccess ignores repeats.
	/// </summary>
	public void GameQuest(){
	if( onetimeActiveSuccess) 
		return;


	// The quest kind and the target are stored as floats and floored, so 2.0 becomes kind index 2.
	// Endless mode overrides the stored kind.
	questKind = (QuestKind)Mathf.FloorToInt(PlayerPrefs.GetFloat("questKind"));

	if(gameMode == GameMode.Endless)
		questKind = QuestKind.Endless;

	count =Mathf.FloorToInt(PlayerPrefs.GetFloat("questCount"));
	gameQuest.text= StoryManager.ChangeTitle(questKind,count);
	gameHint.text = StoryManager.ChangeHint(questKind);

	if(gameHintGameOver)
		gameHintGameOver.text = gameHint.text;

	// Detective mode replaces the title and hint with fixed texts. The pause and in-game titles
	// copy whichever title ends up set.
	if(isDetectiveMode){
		gameQuest.text="پلیسی جنایی".faConvert(); 
		gameHint.text ="دنبال پرونده جنایی بگرد".faConvert();
	}
		

	gameQuest_inPause.text = gameQuest.text;
	questIngameTitle.text = gameQuest.text;


	// remain starts at count, and each case subtracts the matching counter. For example, a target
	// of 5 with 3 recorded leaves 2. The Kill case reads the static enemy counter instead of the
	// fighter instance. Endless shows the kill count itself.
	int remain = count;

		switch(questKind){
			
			case QuestKind.Kill		: remain = count - (int)Fighter.enemyCounStatic;
										if (Fighter.enemyCounStatic >= count) {
											Invoke("SetOneTimeSuccess",1);;
											
										}
										break;

			case QuestKind.Chack	: remain = count - fighter.ChackCount();
										if (fighter.ChackCount() >= count) {
											Invoke("SetOneTimeSuccess",1);;
											
										}
										break;

			case QuestKind.Pekhe	: remain = count - fighter.PekheCount();
										if (fighter.PekheCount() >= count) {
											Invoke("SetOneTimeSuccess",1);;
											
										}
										break;

			case QuestKind.Zaye		: remain = count - fighter.ZayeCount();
										if (fighter.ZayeCount() >= count) { 
										Invoke("SetOneTimeSuccess",1);;
													
										}
										break;

			case QuestKind.Arbade	: remain = count -  fighter.ArbadeCount();
										if ( fighter.ArbadeCount() >= count) {
											Invoke("SetOneTimeSuccess",1f)	;;
											
										}
										break;

			case QuestKind.Endless 	: remain =(int) Fighter.enemyCounStatic;
									
										break;
	}
		

		// Only 0, 1 and values above 1 are handled. When the counter passes the target, remain is
		// negative (target 5 with 7 recorded gives -2) and the countdown text is left unchanged.
		if(remain==0){
			quest_remainCountDown.text="تمومه".faConvert();
		}
	if(remain==1){
	quest_remainCountDown.text="یکی مونده".faConvert();
		}
		if(remain >1){
			quest_remainCountDown.text= string.Empty+" تا مونده".faConvert() + remain;
		
		}
		


	}

	/// <summary>
	/// Runs once per level, because the flag blocks repeats and also freezes GameQuest. It captures
	/// the two bonus conditions at this moment: the inner fighter's life above 9, and the special
	/// value above 1. It then plays the wrapped sound after half a second and runs NextLevel after
	/// one second.
	/// </summary>
	public void SetOneTimeSuccess(){
		 
		if( onetimeActiveSuccess) 
			return;

		 
		onetimeActiveSuccess =true;

		critics_Full_Life = fighter.fighter.life>9;
		critics_specialNefleh = fighter.GetSpecialNefleh()>1;

		Invoke("NextLevel",1) ;
		Invoke("Wrapped",0.5f);
		
	}

	void Wrapped(){
		Sound.Play(SoundsKinds.wrapped);
	}

	/// <summary>
	/// Builds the win screen. Stars start at 0. Detective mode takes the fighter's detective stars
	/// and uses the detective level and star keys. Looti mode counts 1 plus one per bonus, so both
	/// bonuses give 3.
	/// </summary>
	void NextLevel(){

		fighter.HideFighters();

		int stars=0;
		// The saved level plus one is the level number displayed on the win screen.
		int currentLevel = PlayerPrefs.GetInt("level")+1;
		string starStringKey = "LevelStar" + PlayerPrefs.GetInt("SelectedLevel");
		if(isDetectiveMode){
			currentLevel = PlayerPrefs.GetInt("policiLevel")+1;
			starStringKey = "LevelPoliciStar" + PlayerPrefs.GetInt("DetectiveSelectedLevel");
			stars = fighter.GetDetectiveStars();

			// Star object a is shown when stars exceeds a, so 2 stars show the first two.
			// DetectiveStars needs at least three entries.
			for(int a=0;a<3;a++)
				DetectiveStars[a].SetActive(stars>a);

			}


		if(isLootiMode){
		fighter.ui_assets.criticalMessage.text= Attributes.My_Attitude_Message(PlayerPrefs.GetInt("courae"),PlayerPrefs.GetInt("sensofhumor"),PlayerPrefs.GetInt("intelligence"),PlayerPrefs.GetInt("artistic"));

		fighter.ui_assets.gameLevelMessage.text=string.Empty+ currentLevel;
		fighter.ui_assets.questDoneMessage.text = StoryManager.ChangeMagNews(questKind,count);
		fighter.ui_assets.screenShotSuccess.text= currentLevel + string.Empty + "مرحله ".faConvert();

		stars=1;
		if(critics_specialNefleh)
			stars++;
		if(critics_Full_Life)
			stars++;

		critics_Object_specialNefleh.SetActive(critics_specialNefleh);
		critics_Object_fullLife.SetActive(critics_Full_Life);


		}

		Success.SetActive(true);

		//set stars
		int starPref = PlayerPrefs.GetInt(starStringKey);

		// Only a better result is saved over the stored star count, and Endless mode never saves
		// stars.
		if(stars > starPref && gameMode != GameMode.Endless)
			PlayerPrefs.SetInt(starStringKey,stars);


		Specials.SetActive(false);

	Sound.Play(SoundsKinds.WinMusic);

	// Cancels every pending Invoke on the fighter component.
	fighter.CancelInvoke();

	levelIsComplete = true;
		// Outside detective mode, the whole current HS_Coins balance is passed to the store's coin
		// item through GiveItem.
		int coins = int.Parse(PlayerPrefs.GetString("HS_Coins"));
	if(soomla && !isDetectiveMode)
		soomla.GiveItem("coin",coins);
//level up
	if(gameMode == GameMode.LootiWarLastLevel){
		PlayerPrefs.SetInt("level",PlayerPrefs.GetInt("level")+1);
		PlayerPrefs.SetInt("SelectedLevel",PlayerPrefs.GetInt("level")+1);
	}


	if(gameMode == GameMode.DetectiveLastLevel){
		PlayerPrefs.SetInt("policiLevel",PlayerPrefs.GetInt("policiLevel")+1);
		PlayerPrefs.SetInt("DetectiveSelectedLevel",PlayerPrefs.GetInt("policiLevel")+1);
	}
	

	}

	
	/// <summary>
	/// Simulates a rewarded video locally. The award of 1 always raises the total, so every call
	/// revives the fighter and refreshes the score.
	/// </summary>
	public void TapselTest(){
		
		bool connected = true;
		bool isAvailable = true;
		int award =1;
		tapselConnected = connected;
		tapsellAvailable = isAvailable;

		int oldAward= tapsellAward;
		tapsellAward=tapsellAward+award;
		if ( tapsellAward > oldAward){
			fighter_static.PayToReborn(true);
			ShowScore();
		}


		Debug.Log("tapseltester");

		}
	
	/// <summary>
	/// Allows one rewarded revive per level. After a reward, OneTimeDead is set and later calls
	/// only play the block sound; Start clears the flag. An award of 0 leaves the total, and
	/// everything else, unchanged.
	/// </summary>
	public void FreeCoin(){ 

		if(OneTimeDead){
			Sound.Play(SoundsKinds.Block);
			return;
		}
			

		DeveloperInterface.getInstance().showNewVideo(MinimumAward, DeveloperInterface.VideoPlay_TYPE_NON_SKIPPABLE, delegate (bool connected, bool isAvailable, int award) {
			tapselConnected = connected;
			tapsellAvailable = isAvailable;
			int oldAward= tapsellAward;
			tapsellAward=tapsellAward+award;
			if ( tapsellAward > oldAward){
				fighter_static.PayToReborn(true);
				ShowScore();
				OneTimeDead=true;
			}
		});
	}
	
	
	/// <summary>
	/// Off Android this always returns false. On Android it returns whatever the availability
	/// callback has written to the local flag by the time the check call returns.
	/// </summary>
	public bool GetAdAvailable(){
		bool TapselAvailable = false;
		if (Application.platform == RuntimePlatform.Android) {
			DeveloperInterface.getInstance().checkCtaAvailability(MinimumAward, DeveloperInterface.VideoPlay_TYPE_NON_SKIPPABLE, 
			delegate(bool connected, bool isAvailable) { 
				TapselAvailable = isAvailable;
			});
		}
		
		return TapselAvailable;
	}
	
}
