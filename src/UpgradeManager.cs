/*
 * Runs the upgrade shop screen. Every frame it reads coin, star and upgrade totals from
 * PlayerPrefs and shows them as text, progress bars and rows of lights, and it derives the
 * fighter's life from the star total. Purchases go through the InAppPurchace component found by
 * tag in Start. Each upgrade click spends buyAmount coins and is refused once the upgrade reaches
 * the 2500 cap. While a help panel is open the particle effect stays hidden, and Escape either
 * closes the panels or returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

public enum SpecialKinds {Chak, Pekhe, Zaye, Arbade}

public class UpgradeManager : MonoBehaviour
{
	/// <summary>
	/// Coins taken and upgrade points granted per click.
	/// </summary>
	public int buyAmount = 50;
	public Text coins;
	public Text stars;
	public Text life;
	public Text count_chack;
	public Text count_pekhe;
	public Text count_zaye;
	public Text count_arbadeh;
	public Transform arbadehBar;
	public Transform zayeBar;
	public Transform pekheBar;
	public Transform chakBar;
	public Soomla.Store.Example.InAppPurchace soomla;
	public Animator fader;
	
	public AudioSource click;
	public AudioSource block;
	public GameObject[] chack_lights;
	public GameObject[] pekhe_lights;
	public GameObject[] zaye_lights;
	public GameObject[] arbadeh_lights;
	public GameObject helpLifePanel;
	public GameObject helpLightPanel;
	public GameObject helpBuyPanel;
	bool helpOpened;

	public GameObject particleEffect;
	
	public void OpenHelpLife(){
		helpLifePanel.SetActive (true);
		particleEffect.SetActive (false);
		click.Play ();
		helpOpened = true;
	}
	public void CloseHelpLife(){
		helpLifePanel.SetActive (false);
		helpBuyPanel.SetActive (false);
		particleEffect.SetActive (true);
		click.Play ();
		helpOpened = false;
	}

	public void OpenHelpLight(){
		helpLightPanel.SetActive (true);
		particleEffect.SetActive (false);
		click.Play ();
		helpOpened = true;
	}
	public void CloseHelpLight(){
		helpLightPanel.SetActive (false);
		particleEffect.SetActive (true);
		click.Play ();
		helpOpened = false;
	}
	
	public void GoGame()
	{
		// Stores where the Loading scene should go before switching to it.
		PlayerPrefs.SetString ("targetLevel", "FromUpgrade");
		Application.LoadLevel("Loading");
	}
	
	public void ExitGame()
	{
		Application.Quit();
	}

	void Start(){
		fader.SetTrigger ("show");


		// With no object tagged Soomla, GetComponent on null throws; the catch leaves soomla
		// unchanged, and buying and upgrading are then skipped.
		try{
		soomla = GameObject.FindWithTag ("Soomla").GetComponent<Soomla.Store.Example.InAppPurchace> ();
		}catch 
		{
		print ("no soomla");
		}
	}

	public void BuyCoins(){

		Debug.Log ("Buy");
		if(soomla){
		soomla.Buy_COIN_CHEST ();
		}

		// The buy panel opens even when no purchase component was found.
		helpBuyPanel.SetActive (true);
		helpOpened = true;
		particleEffect.SetActive (false);
	}


	/// <summary>
	/// kind maps onto SpecialKinds in order 0 Chak, 1 Pekhe, 2 Zaye, 3 Arbade; any other value
	/// matches no case and does nothing.
	/// </summary>
	public void UpgradeItem(int kind)
	{
		if (soomla) {
			if (PlayerPrefs.GetInt ("coin_temp") < buyAmount) {
				block.Play ();
				return;
			}
			SpecialKinds sKind = (SpecialKinds)kind;

			Debug.Log (sKind);
			switch (sKind) {
			case SpecialKinds.Chak:

					// The cap is checked before granting, so a count just under 2500 still
					// receives the full buyAmount.
					if(  PlayerPrefs.GetInt("upgrade_chack_temp") < 2500){
						soomla.GiveItem ("upgrade_chack", buyAmount);
					click.Play ();
						soomla.TakeItem ("coin", buyAmount);
				}else{
					block.Play();
				}

				
				break;
			case SpecialKinds.Pekhe:

				if(  PlayerPrefs.GetInt("upgrade_pekhe_temp") < 2500){
					soomla.GiveItem ("upgrade_pekhe", buyAmount);
					click.Play ();
					soomla.TakeItem ("coin", buyAmount);
				}else{
					block.Play();
				}

				
				break;

			case SpecialKinds.Zaye:

				if(  PlayerPrefs.GetInt("upgrade_zaye_temp") < 2500){
					soomla.GiveItem ("upgrade_zaye", buyAmount);
					click.Play ();
					soomla.TakeItem ("coin", buyAmount);
				}else{
					block.Play();
				}
				
				break;

			case SpecialKinds.Arbade:

				if(  PlayerPrefs.GetInt("upgrade_arbade_temp") < 2500){
					soomla.GiveItem ("upgrade_arbade", buyAmount);
					click.Play ();
					soomla.TakeItem ("coin", buyAmount);
				}else{
					block.Play();
				}
				
				break;
			}
			
		}
	}

	
	private void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(helpOpened){
				// Calls both close methods, so the click sound plays twice.
				CloseHelpLife();
				CloseHelpLight();
			} else {
				Application.LoadLevel ("MainMenu");
			}
		}

		coins.text = "" + PlayerPrefs.GetInt("coin_temp");

		int starsCount = 0;
		// Sums LevelStar0 through LevelStar{level}, one key per reached level.
		int howMany = PlayerPrefs.GetInt ("level")+1;
		for (int i = 0; i < howMany; i++) {
			string keyTag = "LevelStar" + i;
			int lStar = PlayerPrefs.GetInt (keyTag);
			starsCount += lStar;
				
		}
		stars.text = "" + starsCount;

		// Every three stars add one life point: 10 stars give 100 + 3 = 103. This value is written
		// back to PlayerPrefs every frame.
		int lifeCount = 100 + (Mathf.FloorToInt (starsCount / 3f));
		PlayerPrefs.SetInt ("fighter_life_upgrade", lifeCount);
		life.text = "" + lifeCount;

		int chackCount = PlayerPrefs.GetInt ("upgrade_chack_temp");
		int pekheCount = PlayerPrefs.GetInt ("upgrade_pekhe_temp");
		int zayeCount = PlayerPrefs.GetInt ("upgrade_zaye_temp");
		int arbadehCount = PlayerPrefs.GetInt ("upgrade_arbade_temp");

		// Bar scale runs from 0 to 1 over the 2500 cap: 1250 gives 0.5.
		float chakBarValue = chackCount / 2500f;
		float pekheBarValue = pekheCount / 2500f;
		float zayeBarValue = zayeCount / 2500f;
		float arbadehBarValue = arbadehCount / 2500f;

		arbadehBar.localScale = new Vector3 (arbadehBarValue, 1, 1);
		zayeBar.localScale = new Vector3 (zayeBarValue	, 1, 1);
		pekheBar.localScale = new Vector3 (pekheBarValue	, 1, 1);
		chakBar.localScale = new Vector3 (chakBarValue	, 1, 1);

		// One level per third of the cap: 1700 gives floor(2.04) = 2, and 2500 gives 3.
		int level_chak = Mathf.FloorToInt (chackCount / 833.3333f);
		int level_pekhe = Mathf.FloorToInt (pekheCount / 833.3333f);
		int level_arbadeh = Mathf.FloorToInt (arbadehCount / 833.3333f);
		int level_zaye = Mathf.FloorToInt (zayeCount / 833.3333f);

		// Chak and pekhe use four lights and zaye and arbadeh use five, so the arrays need at
		// least that many entries; a level of 2 leaves lights 0 to 1 of a four-light row on.
		for (int i = 0; i < 5; i++) {
			if(i < 4){
				chack_lights [i].SetActive (i < 4 - level_chak);
				pekhe_lights [i].SetActive (i < 4 - level_pekhe);
			}

			zaye_lights [i].SetActive (i < 5 - level_zaye);
			arbadeh_lights [i].SetActive (i < 5 - level_arbadeh);
		}

		count_chack.text = "" + chackCount;
		count_pekhe.text = "" + pekheCount;
		count_zaye.text = "" + zayeCount;
		count_arbadeh.text = "" + arbadehCount;
	}
}
