/*
 * Holds inspector references for the fighter, the score and quest texts and the success UI, plus a
 * default fee of 20 and two static flags.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla;
using Soomla.Store;


public class GameAssets : MonoBehaviour {

	public Fighter fighter;
	public int payFee=20;
	public static Text scoreBoard_static;
	public Text scoreBoard	;
	public Text gameQuest;

	public  int score =0;
	public GameObject Success;
	public GameObject Specials;
	public Animator questList;
	public bool levelIsComplete;

	public static bool adIsAvailable =false;
	public static bool OneTimeDead =false;
}
