/*
 * Declares plain serializable containers that group Inspector fields for other components, plus an
 * empty Classes component. Because each container is marked Serializable, Unity shows and saves it
 * as a nested field of the MonoBehaviour that holds it. The field initializers here are therefore
 * only defaults for newly added components; values already saved in a scene or prefab take
 * precedence. None of these classes has methods, so their behaviour comes from whatever reads
 * them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An empty component; attaching it adds no behaviour.
/// </summary>
public class Classes : MonoBehaviour
{
}

[Serializable]
public class MovesBuffer
{
    public int Up_damage;
    public int Up_Block;
    public int Down_damage;
    public int Down_Block;
}

[Serializable]
public class Specials
{
    public int Chak;
    public int Pekhe, Zaye, Arbade;
}

[Serializable]
public class Attitude
{
    public string name;
    public int values;
}

/// <summary>
/// Defaults are life 10, WalkSpeed 2 and ChangeStateSmooth 7, applied only when the holding
/// component is first created or reset.
/// </summary>
[Serializable]
public class Life
{
    public int life = 10;
    public Animator life_Bar;
    public Animator animator;
    public int WalkSpeed = 2;
    public int ChangeStateSmooth = 7;
    public ParticleSystem blood_Effect, slap_Effect, die_Effect, block_Effect;
    public GameObject EnemyRightHandRef, EnemyLeftHandRef;
    /// <summary>
    /// Each cosmetic object array gets its length from the Inspector, so the arrays may differ in
    /// length.
    /// </summary>
    public GameObject[] mustash, hair, hat, head;
    public BoxCollider body_Col;
    public SphereCollider head_Col;

}

[Serializable]
public class Settings
{
    /// <summary>
    /// combatCamResetPose and combatCamPoseReverse differ only in x (0.24 against -0.4), while the
    /// two gun fight poses share the same default.
    /// </summary>
    public Vector3 combatCamResetPose = new Vector3(.24f, .37f, 0),
                          combatCamPoseReverse = new Vector3(-.4f, .37f, 0),
                          targetCamHolderPose = new Vector3(0, 0, 0),
                          gunFightCamResetPose = new Vector3(.7f, .37f, 0),
                          gunFightCamReversePose = new Vector3(.7f, .37f, 0);

    /// <summary>
    /// These have no initializer, so both speeds start at 0.
    /// </summary>
    public float currentSpeed, targetSpeed;

    public int exploreRunSpeed = 10,
                                exploreSmooth = 5,
                                exploreWalkSpeed = 3,
                                cameraSmooth = 10;
}

[Serializable]
public class UiSets
{
    public GameObject specials, fighterLifeBar, enemyLifeBar, textScore, questMain, horizontalCenterArrows, exploreUi;
    public Animator[] starsUi, keysUi;
}

[Serializable]
public class UI_Assets
{
    public Image chack, pekhe, zaye, arbade;
    public Sprite frame_On, frame_Off;
    public Text chach_text, pekhe_text, zaye_text, arbade_text;
    public Color text_on, text_off;

    public GameObject introButton, introClapper;

    public Text criticalMessage, questDoneMessage, gameLevelMessage, screenShotSuccess;

    public GameObject[] medals;
    public GameObject medalHolder;
    public GameObject[] medals_GameOver;
    public GameObject medalHolder_GameOver;

    public RectTransform enemyLifeRect, fighterLifeRect, firstEnemyLifeRect, firstFighterLifeRect;
}

[Serializable]
public class ExploreSetting
{
    public float exploringCamPose = 5.5f, gunFightCamPose = 2, lockAnimPose = 2, elevatorUpSpeed = 5, elevatorDownSpeed = 7;
    /// <summary>
    /// canWalk defaults to true and sneaking to false, so a fresh component starts able to walk and
    /// not sneaking.
    /// </summary>
    public bool canWalk = true;
    public Animator lockAnim;
    public SpriteRenderer lockRenderer;
    public Sprite lockSprite, keySprite;
    public GameObject[] fightSpot;
    public Transform EndGame;
    /// <summary>
    /// Each array's length comes from the Inspector; nothing here ties the lengths of keySpots and
    /// the evidence spot arrays together.
    /// </summary>
    public Vector3[] keySpots, evidenceSpots1, evidenceSpots2, evidenceSpots3;
    public int[] evidenceRandomPose;
    public BoxCollider wallDetector;
    public GameObject[] DetailsGraphic;
    public Elevator[] elevators;
    public ParticleSystem punchFromBehindEffect;
    public bool sneaking;
    public GameObject generadeUI;
    public StairSelector[] stairSelector;
}

/// <summary>
/// Holds a large set of scene references, grouped by the comments inside it; every object field is
/// null until it is assigned in the Inspector.
/// </summary>
[Serializable]
public class Attachments
{

    //Tools
    public GameObject[] TestTools;

    //stars
    public Animator alertSpecialNefleh;

    //Coins
    public CoinPooler coin;

    //Lines
    public RectTransform horizontalLine, mouseLine;

    //Films
    public GameObject YouHaveFilm, YouDontHaveFilm;
    public Animator FilmAlert;

    //Tables
    public GameObject GameOverTable;
    public GameObject PauseTable;
    public GameObject ShareGameOver;

    public Text ResumeText;
    public Text LevelText;
    public Text gameover_HighScore;
    public Text endless_HighScore;

    public Text gameover_LevelText;
    public Text gameover_MoneyText;
    public Text gameover_CoinText;

    public CanvasScaler canvasScaler;

    public UnityEngine.UI.Image[] lifeBar_Star_effects, enemy_lifeBar_Star_effects;
    public Color[] lifeBar_color;

    public Transform camHolder;
    public Animator camAnimator;
    public Animator notEnoughMoneyAlert;
    public Animator touchGuideUpRight, touchGuideDownRight, touchGuideUpLeft, touchGuideDownLeft,fader;
    public Animator introClapper;
    public Animator background;

    //particles
    public ParticleSystem reborn_effects;
    public ParticleSystem pekheEffect, arbadeEffect, zayeEffect, screamEffect, jokerEffect, shameEffect;
    public ParticleSystem filmNoise;
    public ParticleSystem fireGun;

    public GameObject[] clapper;
    public GameObject SpecialDeck, introPanel;
    public AudioSource introMusic;
    public GameObject SpecialButton_Chack, SpecialButton_Pekhe, SpecialButton_Zaye, SpecialButton_Arbade;
    public Image SpecialImage_Chack, SpecialImage_Pekhe, SpecialImage_Zaye, SpecialImage_Arbade;
    public GameObject[] SpecialLights_Chack, SpecialLights_Pekhe, SpecialLights_Zaye, SpecialLights_Arbade;
    public GameObject[] SpecialLights_Chack_P, SpecialLights_Pekhe_P, SpecialLights_Zaye_P, SpecialLights_Arbade_P;
    public GameObject FreeCoinsIcon;
    public Text moviesCount_Text;
    public Text introLevelText;
    /// <summary>
    /// screenTouchMid is the only field in this class with an initializer, 1.6.
    /// </summary>
    public float screenTouchMid = 1.6f;
    public Transform rightHandPose;
    public Transform fighter;
    public Rigidbody[] bullete;
    public ParticleSystem gunEffect;
    public SetPieceTtrigger[] setPieces;
    public GameObject gun;
}
