/*
 * Declares the Soomla store catalog: seven virtual currencies and two packs bought through the
 * market. The currencies' IDs also serve as PlayerPrefs keys in InAppPurchace. GetCurrencies and
 * GetCurrencyPacks list them for SoomlaStore.Initialize, while the goods and categories lists are
 * empty and the version is 0.
 */
using Soomla.Store;

namespace Soomla.Store.Example {
	public class InAppAssets : IStoreAssets {
    /// <summary>
    /// InAppPurchace uses these IDs as PlayerPrefs keys, adding the _old and _temp suffixes for
    /// sync state.
    /// </summary>
    public const string MOVIE_PACK_ID 	= "movie_pack";
	public const string MOVIE_MAIN_ID 	= "movie";
	public const string COIN_MAIN_ID 	= "coin";
  	public const string COIN_CHEST_ID 	= "coin_chest";
	public const string STAR_MAIN_ID 	= "star";
	public const string CHACK_MAIN_ID 	= "upgrade_chack";
	public const string PEKHE_MAIN_ID 	= "upgrade_pekhe";
	public const string ZAYE_MAIN_ID 	= "upgrade_zaye";
	public const string ABADE_MAIN_ID 	= "upgrade_arbade";


	
	public static VirtualCurrency CHACK_MAIN = new VirtualCurrency (
		CHACK_MAIN_ID, "upgrade_chack main", CHACK_MAIN_ID );

		public static VirtualCurrency PEKHE_MAIN = new VirtualCurrency (
		PEKHE_MAIN_ID, "upgrade_pekhe main", PEKHE_MAIN_ID );


	public static VirtualCurrency ZAYE_MAIN = new VirtualCurrency (
	ZAYE_MAIN_ID, "upgrade_zaye main", ZAYE_MAIN_ID );

	public static VirtualCurrency ABADE_MAIN = new VirtualCurrency (
	ABADE_MAIN_ID, "upgrade_arbade main", ABADE_MAIN_ID );


	public static VirtualCurrency STAR_MAIN = new VirtualCurrency (
	STAR_MAIN_ID, "star main", STAR_MAIN_ID );

		public static VirtualCurrency MOVIE_MAIN = new VirtualCurrency (
		MOVIE_MAIN_ID, "movie main", MOVIE_MAIN_ID );
		

		/// <summary>
		/// The pack grants 100 units of the movie currency through the market product with the same
		/// ID, priced at 0.99. InAppPurchace.onItemPurchased matches the "100 movies" name exactly,
		/// so renaming it stops that handler's bonus.
		/// </summary>
		public static VirtualCurrencyPack MOVIE_PACK = new VirtualCurrencyPack (
		"100 movies", "Pack of Movies", MOVIE_PACK_ID, 100, MOVIE_MAIN_ID,new PurchaseWithMarket(MOVIE_PACK_ID, 0.99) );


		public static VirtualCurrency COIN_MAIN = new VirtualCurrency (
		COIN_MAIN_ID, "coin main", COIN_MAIN_ID );


		/// <summary>
		/// Grants 5000 coins. onItemPurchased matches the "5000 cois" name exactly, spelling
		/// included.
		/// </summary>
		public static VirtualCurrencyPack COIN_CHEST = new VirtualCurrencyPack (
		"5000 cois", "Chest of Coins", COIN_CHEST_ID, 5000, COIN_MAIN_ID,new PurchaseWithMarket(COIN_CHEST_ID, 0.99) );
	
		public int GetVersion() {
			return 0;
		}
		/// <summary>
		/// CheckIAP_PurchaseStatus polls all seven of these currencies.
		/// </summary>
		public VirtualCurrency[] GetCurrencies(){
			return new VirtualCurrency[]{MOVIE_MAIN,COIN_MAIN,STAR_MAIN ,CHACK_MAIN ,PEKHE_MAIN ,ZAYE_MAIN ,ABADE_MAIN};
		}
		
		public VirtualGood[] GetGoods() {

			VirtualGood[] g;
			g = new VirtualGood[] {};
			return g;
		}
		public VirtualCurrencyPack[] GetCurrencyPacks() {
			return new VirtualCurrencyPack[]{MOVIE_PACK ,COIN_CHEST};
		}
		
		public VirtualCategory[] GetCategories() { 
			VirtualCategory[] cat;
			cat = new VirtualCategory[] {};

			return cat;
		}


		

		
	}


}
