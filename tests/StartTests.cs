/*
 * The start: booting through Splash into MainMenu and the Loading scene's loader.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Boots through Splash and follows AdsManager's loading bar and store object across timed waits
/// into MainMenu, including the Android set-up. Then loads the Loading scene with different
/// targetLevel values and checks which scene it opens one step later.
/// </summary>
public class StartTests {
    [Fact]
    public void BootFillsTheBarSwitchesTheStoreOnAndOpensTheMainMenuKeepingBoth() {
        Scene.Boot();
        AdsManager ads = Scene.Get<AdsManager>();
        Host.Step();
        // One step after boot the bar is at 0.1 and the store object is still off. By 0.5 s the
        // bar is at 0.4 and the object is on, and the bar holds there until MainMenu loads at 1.6
        // s, when it fills to 1.
        Assert.Equal(0.1f, ads.bar.localScale.x);
        Assert.False(ads.Soomla.activeSelf);
        Host.Wait(0.5f);
        Assert.Equal(0.4f, ads.bar.localScale.x);
        Assert.True(ads.Soomla.activeSelf);
        Host.Wait(0.5f);
        Assert.Equal(0.4f, ads.bar.localScale.x);
        Host.Wait(0.6f);
        Assert.Equal("MainMenu", Host.LoadedScene);
        Assert.Equal(1f, ads.bar.localScale.x);
        // The -1 default shows that FirstTimeAds was actually written as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("FirstTimeAds", -1));
        Assert.True(ads.gameObject.activeInHierarchy);
        Assert.Same(ads.Soomla, GameObject.FindWithTag("Soomla"));
    }

    [Fact]
    public void OnAndroidTheAdsAreSetUpAtSevenTenths() {
        Scene.Boot();
        // On Android, by 1.05 s the bar reads 0.7 and a TapsellObject exists.
        Scene.Run("platform Android", "wait 1.05");
        Assert.Equal(0.7f, Scene.Get<AdsManager>().bar.localScale.x);
        Assert.NotNull(GameObject.Find("TapsellObject"));
    }

    [Theory]
    [InlineData("Map", "Map")]
    [InlineData("FromUpgrade", "Game")]
    public void LoadingOpensTheSceneThatTargetLevelNames(string target, string opened) {
        // "Map" opens Map, while "FromUpgrade" opens Game; either way the scene is loaded one step
        // after Loading starts.
        Scene.Load("Loading", ("targetLevel", target));
        Host.Step();
        Assert.Equal(opened, Host.LoadedScene);
    }
}
