/*
 * The billing store and the ads: InAppPurchace's sync into PlayerPrefs, the unpaid
 * purchases and a paid one raised by the test, and the ads stand-in's "not connected, no ad".
 */
using Soomla.Store;
using Soomla.Store.Example;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots into MainMenu and drives InAppPurchace and the store inventory. Balances are copied into
/// PlayerPrefs under the item key and its _temp and _old keys, either at once by InAppPurchace's
/// own calls or by a sync every two seconds. Purchases only log an attempt until a purchase event
/// is raised, and the ads report no connection and no ad on Android.
/// </summary>
public class StoreTests {
    /// <summary>
    /// Waits 1.6 s, asserts that MainMenu is loaded and returns the store component found there.
    /// </summary>
    static InAppPurchace BootToMenu() {
        Scene.Boot();
        Scene.Run("wait 1.6");
        Assert.Equal("MainMenu", Host.LoadedScene);
        return Scene.Get<InAppPurchace>();
    }

    [Fact]
    public void TheSyncCopiesBalancesIntoPrefsAndOnlyChangedOnesIntoTheTempCounts() {
        InAppPurchace store = BootToMenu();
        // InAppPurchace.GiveItem writes the balance to both the item key and its _temp key at
        // once.
        Scene.Run("call InAppPurchace.GiveItem coin 10");
        Assert.Equal(10, PlayerPrefs.GetInt("coin"));
        Assert.Equal(10, PlayerPrefs.GetInt("coin_temp"));
        PlayerPrefs.SetInt("star_temp", 5);
        // upgrade_zaye is given straight through StoreInventory, not through InAppPurchace, so
        // only the sync can copy it into prefs.
        StoreInventory.GiveItem("upgrade_zaye", 40);
        // the sync runs every secTime (2) seconds of the scene's own time
        Scene.Run("wait 2.5");
        // After the sync, upgrade_zaye appears in all three keys and coin_old records 10.
        // star_temp keeps its hand-set 5 because star's balance did not change, and only the
        // changed item is logged.
        Assert.Equal(40, PlayerPrefs.GetInt("upgrade_zaye"));
        Assert.Equal(40, PlayerPrefs.GetInt("upgrade_zaye_temp"));
        Assert.Equal(40, PlayerPrefs.GetInt("upgrade_zaye_old"));
        Assert.Equal(10, PlayerPrefs.GetInt("coin_old"));
        Assert.Equal(5, PlayerPrefs.GetInt("star_temp"));
        Assert.True(Scene.Logged("SYNC upgrade_zaye  40"));
        Assert.False(Scene.Logged("SYNC star"));
        // During the sync, an invoke of ResetStates is logged as one that couldn't be called.
        Assert.True(Scene.Logged("Trying to Invoke method: InAppPurchace.ResetStates couldn't be called."));

        // TakeItem lowers the balance and the temp count together: 10 − 4 = 6.
        Scene.Run("call InAppPurchace.TakeItem coin 4");
        Assert.Equal(6, store.Get_Item_Count("coin"));
        Assert.Equal(6, PlayerPrefs.GetInt("coin_temp"));
        store.ClearItem("coin");
        Assert.Equal(0, store.Get_Item_Count("coin"));
        Assert.Equal(0, PlayerPrefs.GetInt("coin"));
    }

    [Fact]
    public void InTheGameScenesTheMovieCountShowsTheTempCount() {
        BootToMenu();
        // movie_temp is set by hand, and the Game scene's movie count shows that value.
        PlayerPrefs.SetInt("movie_temp", 7);
        Scene.Run("editor on", "key G", "wait 0.1");
        Assert.Equal("Game", Host.LoadedScene);
        Assert.Equal("7", Scene.Get<Fighter>().attachments.moviesCount_Text.text);
    }

    [Fact]
    public void PurchasesAreUnpaidUntilTheStoreReportsAPaidOne() {
        InAppPurchace store = BootToMenu();
        // B starts a Coin Chest purchase and Buy_MOVIE_PACK starts a Movie Pack; both only log an
        // attempt, leaving coins and coin_temp at 0.
        Scene.Run("key B");
        store.Buy_MOVIE_PACK();
        Assert.True(Scene.Logged("attempt to purchase: Coin Chest"));
        Assert.True(Scene.Logged("attempt to purchase: Movie Pack"));
        Assert.Equal(0, store.Get_Item_Count("coin"));
        Assert.Equal(0, PlayerPrefs.GetInt("coin_temp"));

        // Raising the purchased events credits 2500 to coin_temp and 50 to movie_temp.
        StoreEvents.OnItemPurchased(InAppAssets.COIN_CHEST, "");
        StoreEvents.OnItemPurchased(InAppAssets.MOVIE_PACK, "");
        Assert.Equal(2500, PlayerPrefs.GetInt("coin_temp"));
        Assert.Equal(50, PlayerPrefs.GetInt("movie_temp"));
    }

    [Fact]
    public void OnAndroidTheAdsAreAskedForAndAnswerNotConnectedWithNoAward() {
        Scene.Boot();
        Scene.Run("platform Android", "wait 1.6");
        Assert.NotNull(GameObject.Find("TapsellObject").GetComponent<TapsellWrapper>());
        Assert.False(AdsManager.GetTapselAvailableSkippable());
        Scene.Run("call MainMenu.ShowTapsel");
        Assert.Equal("Connected : False\nSkippable : False\nNon Skippable : False", Scene.Get<MainMenu>().TapselStates.text);

        // In the game, GameOverTester ends the fight at life 0 and shows the game-over table, and
        // FreeCoin finds no ad available.
        Scene.Run("editor on", "key G", "wait 0.1", "call Fighter.GameOverTester", "call GameManager.FreeCoin");
        Fighter fighter = Scene.Get<Fighter>();
        Assert.True(fighter.attachments.GameOverTable.activeSelf);
        Assert.Equal(0, fighter.fighter.life);
        Assert.False(Scene.Get<GameManager>().GetAdAvailable());
    }
}
