/*
 * A store bridge that survives scene loads and initializes Soomla with InAppAssets. Every secTime
 * seconds it copies each currency balance into PlayerPrefs. Each currency uses three keys: the ID
 * holds the latest balance, ID_old the last synced balance, and ID_temp the value the game reads
 * and spends. Give and take calls change Soomla and the _temp key together. In the two gameplay
 * scenes it finds the player's Fighter and shows the movie_temp count.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using UnityEngine.UI;

namespace Soomla.Store.Example {
public class InAppPurchace : MonoBehaviour
{

		public Text moviesCount_Text;
		public float totTime;
		public global::Fighter fighter;
		public bool inGame;
		public float secTime= 2;
#region InAppAssets
 

void	Awake(){
	DontDestroyOnLoad(this.gameObject);
}

/// <summary>
/// Scenes 2 and 8 count as gameplay. There, an object tagged Player must exist and carry a Fighter,
/// or the lookup throws.
/// </summary>
void	OnLevelWasLoaded(	int level){
	inGame = level ==2 || level==8;
	if(inGame){
	fighter = GameObject.FindWithTag("Player").GetComponent<global::Fighter>();
	moviesCount_Text = fighter.attachments.moviesCount_Text;
	}
}
	/// <summary>
	/// The purchase handler is subscribed after initialization and restore, and it adds a bonus on
	/// top of what each pack grants.
	/// </summary>
	void  Start () {
		SoomlaStore.Initialize(new InAppAssets());
		SoomlaStore.RestoreTransactions();
		SoomlaStore.TransactionsAlreadyRestored();
		
		StoreEvents.OnItemPurchased += onItemPurchased;
	}
	
	/// <summary>
	/// Matches purchases by display name: the movie pack adds 50 to movie_temp, and the coin chest
	/// adds 2500 to coin_temp.
	/// </summary>
	public void onItemPurchased(PurchasableVirtualItem pvi, string payload) {

		if (pvi.Name == "100 movies")
			GiveTemp("movie_temp",50);

		if (pvi.Name == "5000 cois")
			GiveTemp("coin_temp",2500);
	}
	
	/// <summary>
	/// timeSinceLevelLoad restarts after each scene load while totTime carries over. A deadline of
	/// 30 set in an earlier scene can therefore delay the first poll in the new scene by up to 30
	/// seconds.
	/// </summary>
	void	Update(){
		if(Time.timeSinceLevelLoad > totTime){
				CheckIAP_PurchaseStatus();
			totTime = Time.timeSinceLevelLoad + secTime;
		}
		


		if(!inGame)
			return;

		if(moviesCount_Text)
			moviesCount_Text.text= string.Empty+ PlayerPrefs.GetInt("movie_temp");
	}

	
	/// <summary>
	/// Repeats one pattern for each currency: read the Soomla balance, store it under the item ID,
	/// then let SyncChech compare it with the _old key.
	/// </summary>
	void CheckIAP_PurchaseStatus(){
		string itemName  = InAppAssets.MOVIE_MAIN_ID;
		string key		= "" + itemName;
		string oldkey	= "" + itemName + "_old";
		string tempKey  ="" + itemName + "_temp";

		int  val =0;
		val = (int) StoreInventory.GetItemBalance (itemName);
		PlayerPrefs.SetInt(key,val);
		SyncChech(itemName,oldkey,tempKey,val);





		itemName  = InAppAssets.COIN_MAIN_ID;
		key		= "" + itemName;
		oldkey	= "" + itemName + "_old";
		tempKey  ="" + itemName + "_temp";
		
		 val =0;
		val = (int)StoreInventory.GetItemBalance(itemName);
		PlayerPrefs.SetInt(key,val);
		SyncChech(itemName,oldkey,tempKey,val);


		itemName  = InAppAssets.STAR_MAIN_ID;
		key		= "" + itemName;
		oldkey	= "" + itemName + "_old";
		tempKey  ="" + itemName + "_temp";
		
		val =0;
		val = (int) StoreInventory.GetItemBalance (itemName);
		PlayerPrefs.SetInt(key,val);
		SyncChech(itemName,oldkey,tempKey,val);

		itemName  = InAppAssets.CHACK_MAIN_ID;
		key		= "" + itemName;
		oldkey	= "" + itemName + "_old";
		tempKey  ="" + itemName + "_temp";
		
		 val =0;
		val = (int)StoreInventory.GetItemBalance(itemName);
		PlayerPrefs.SetInt(key,val);
		SyncChech(itemName,oldkey,tempKey,val);

		itemName  = InAppAssets.PEKHE_MAIN_ID;
		key		= "" + itemName;
		oldkey	= "" + itemName + "_old";
		tempKey  ="" + itemName + "_temp";
		
		val =0;
		val = (int) StoreInventory.GetItemBalance (itemName);
		PlayerPrefs.SetInt(key,val);
		SyncChech(itemName,oldkey,tempKey,val);


		itemName  = InAppAssets.ZAYE_MAIN_ID;
		key		= "" + itemName;
		oldkey	= "" + itemName + "_old";
		tempKey  ="" + itemName + "_temp";
		
		val =0;
		val = (int) StoreInventory.GetItemBalance (itemName);
		PlayerPrefs.SetInt(key,val);
		SyncChech(itemName,oldkey,tempKey,val);


		itemName  = InAppAssets.ABADE_MAIN_ID;
		key		= "" + itemName;
		oldkey	= "" + itemName + "_old";
		tempKey  ="" + itemName + "_temp";
		
		val =0;
		val = (int) StoreInventory.GetItemBalance (itemName);
		PlayerPrefs.SetInt(key,val);
		SyncChech(itemName,oldkey,tempKey,val);
	}


	/// <summary>
	/// The balance stored under itemName is compared with the last synced value. On a change, _temp
	/// is reset to the store balance, which drops local adjustments, and _old is updated so the
	/// next poll sees no change. For example, with old 3 and balance 5, both keys become 5.
	/// ResetStates is scheduled four seconds later.
	/// </summary>
	void SyncChech(string itemName,string oldId,string tempId,int count){

		if ( PlayerPrefs.GetInt(itemName) != PlayerPrefs.GetInt(oldId ))
			{
			PlayerPrefs.SetInt(tempId,count);
			PlayerPrefs.SetInt(oldId,count);
			Invoke("ResetStates",4F);
			Debug.Log("SYNC " + itemName + "  " + count  + "  temp id= " + tempId);
			}


	}

/// <summary>
/// Keeps Soomla, the ID key and the _temp key in step. The ID key is re-read from the store, while
/// _temp grows by plus rather than being reset.
/// </summary>
public void GiveItem(string item_id ,int plus){
	StoreInventory.GiveItem(item_id,plus);
	PlayerPrefs.SetInt(item_id,(int)StoreInventory.GetItemBalance(item_id));
	GiveTemp(item_id + "_temp",plus);
}
public void TakeItem(string item_id ,int minus){
	StoreInventory.TakeItem(item_id,minus);
	PlayerPrefs.SetInt(item_id,(int)StoreInventory.GetItemBalance(item_id));

	TakeTemp(item_id + "_temp",minus);
}



/// <summary>
/// Empties the store item and the ID key but leaves _temp and _old alone. If _old was nonzero, the
/// next poll sees a change and resets _temp to 0.
/// </summary>
public void ClearItem(string item_id ){
	StoreInventory.TakeItem(item_id,StoreInventory.GetItemBalance(item_id));
	PlayerPrefs.SetInt(item_id,(int)StoreInventory.GetItemBalance(item_id));
}

	void TakeTemp(string tempName,int count){

		int temp = PlayerPrefs.GetInt(tempName);
		temp-=count;
		PlayerPrefs.SetInt(tempName,temp);
	}
	/// <summary>
	/// A missing key reads as 0, so the first gift of 50 stores 50.
	/// </summary>
	void GiveTemp(string tempName,int count){
		int temp = PlayerPrefs.GetInt(tempName);
		temp+=count;
		PlayerPrefs.SetInt(tempName,temp);
	}


	public int Get_Item_Count(string id){

		int data =  (int)StoreInventory.GetItemBalance(id);

		return data;
	}




	/// <summary>
	/// Requires a fighter, so it works only in a gameplay scene. It takes one movie straight from
	/// Soomla; movie_temp changes only when the next poll sees the lower balance and resets it.
	/// </summary>
	public void	Use_MOVIE(){
Debug.Log("use movie");
			if(PlayerPrefs.GetInt("movie_temp") >0 )
			{ 
				fighter.UseMovieToReborn();
				StoreInventory.TakeItem(InAppAssets.MOVIE_MAIN_ID,1);
		}

	}




		/// <summary>
		/// Starts a market purchase and logs any exception. Soomla and onItemPurchased grant the
		/// items once the purchase completes.
		/// </summary>
		public void Buy_MOVIE_PACK(){ 
	Debug.Log("buy pack");
		string itemId = InAppAssets.MOVIE_PACK_ID;
			try {
			Debug.Log("attempt to purchase: Movie Pack");
			StoreInventory.BuyItem(itemId);
		}catch (System.Exception e){
			Debug.Log("SOOMLA/UNITY" + e.Message);
		}




	}

	/// <summary>
	/// Starts a market purchase for the coin chest and logs any exception.
	/// </summary>
	public void Buy_COIN_CHEST(){ 

Debug.Log("buy chest");
		
		string itemId = InAppAssets.COIN_CHEST_ID;

		try {
			
			Debug.Log("attempt to purchase: Coin Chest");
			StoreInventory.BuyItem(itemId);
			
		} catch (System.Exception e){
			Debug.Log("SOOMLA/UNITY" + e.Message);
		}

		
	}
	#endregion	
}


}
