/*
 * Each test starts from the clean state GameTest sets up, loads the game from scene 0 or through
 * to a slot, and drives it by frames and named taps. Checks read what a player would see, such as
 * scene names, label texts and button states, along with the stored coins, XP and level and lines
 * written to the console. Tests that touch the network accept either result and derive the
 * expected text from NetPoint's status. The last two call DatabaseStorer and GameTimer directly,
 * without a scene.
 */
using System.IO;
using System.Text.RegularExpressions;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, each from the start through its scene.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartScreenShowsTheAdThenTheHomePage()
    {
        Boot();
        // Boot leaves an interstitial cached at the default location; it is gone by the time the
        // home page is up.
        Assert.True(Chartboost.hasInterstitial(CBLocation.Default));
        // The expected log value follows the network check, so the test holds with or without
        // internet.
        string inet = WaitForNetPoint() ? "ok" : "no";
        Run(2);
        Assert.Equal("Start", Engine.sceneName);
        RunUntil(() => Engine.sceneName == "HomePage", 4);
        Assert.False(Chartboost.hasInterstitial(CBLocation.Default));
        Assert.Contains("getDataProbleb [inet, " + inet + "]", log.ToString());
    }

    [Fact]
    public void StartScreenWithUi1OffersTheServerOrNoInternetPanel()
    {
        Boot();
        // With _ui at 1, set before NetPoint answers, the start screen shows a panel and waits for
        // PlayNext.
        UnityEngine.Object.FindObjectOfType<FoobarCounter>().dataSender._ui = 1;
        Beninners beninners = UnityEngine.Object.FindObjectOfType<Beninners>();
        bool online = WaitForNetPoint();
        // The object that does not match the network result is expected to be removed: online
        // drops inet, offline drops sserver.
        GameObject other = online ? beninners.inet : beninners.sserver;
        RunUntil(() => GameObject.Find(online ? "ServerPanel" : "NoInternetPanel"), 6);
        Run(1);
        Assert.True(other == null);
        Assert.Equal("Start", Engine.sceneName);
        Tap("PlayNext");
        // One frame is enough because LoadScene is queued to the end of the frame.
        Engine.RunFrames(1);
        Assert.Equal("HomePage", Engine.sceneName);
    }

    [Fact]
    public void SdksStartAndAttributionSendsTheInstallEventOnce()
    {
        Boot();
        AdColonyAds ads = UnityEngine.Object.FindObjectOfType<AdColonyAds>();
        // The first call shows nothing and the second shows zone 1. A third call adds no second
        // show, and the log holds two ad requests in all.
        ads.DisplayAds();
        Assert.DoesNotContain("AdColony: ShowAd", log.ToString());
        ads.DisplayAds();
        Assert.Contains("AdColony: ShowAd YOUR_ADCOLONY_ZONE_ID_1", log.ToString());
        ads.DisplayAds();
        Assert.Single(Regex.Matches(log.ToString(), "AdColony: ShowAd"));
        Assert.Equal(2, Regex.Matches(log.ToString(), "AdColony: RequestInterstitialAd").Count);

        FoobarCounter counter = UnityEngine.Object.FindObjectOfType<FoobarCounter>();
        RunUntil(() => counter.userInfo != null, 1);
        Assert.Contains("FacebookInit:: OnInitComplete", log.ToString());
        Assert.False(PlayerPrefs.HasKey("trackInstall"));
        // The same data is sent twice so the checks below can prove the install event is sent only
        // once.
        for (int i = 0; i < 2; i++)
        {
            GameObject.Find("FileAdsController").SendMessage("didReceiveConversionData", "{\"media_source\":\"Facebook Ads\",\"campaign\":\"spring\"}");
        }
        // media_source fills uts_ and campaign fills ucmp_; each field the data lacks is written
        // as 0.
        Assert.Equal("uts_Facebook Ads_utm_0_ucmp_spring_ucnt_0|0|0_lid_0_ofid_0_key_0_aid_0", counter.userInfo);
        // The media source Facebook Ads is reported with the registration method Facebook.
        Assert.Single(Regex.Matches(log.ToString(), "trackRichEvent af_complete_registration \\[af_registration_method, Facebook\\]"));
    }

    [Fact]
    public void HomePageBuysCoinsAndOpensTheCentredSlot()
    {
        PlayerPrefs.SetInt("coin", 999);
        Home();
        Assert.Equal("HomePortrait", Find<Image>("Background").sprite.name);
        // From 999 coins, BuyCoin leaves 1000; at 1000 the second tap only opens the alert and the
        // coins stay put.
        Tap("BuyCoin");
        Assert.Equal(1000, Coins);
        // N0 groups digits by the current culture, so the label is compared with the same
        // formatting.
        Assert.Equal(1000.ToString("N0"), Text("HomePage/TopBar/TxtCoin"));
        Tap("BuyCoin");
        Run(0.5f);
        Assert.Equal("Your coins is enough!", Text("AlertPopUp(Clone)/Container/TxtInfo"));
        Assert.Equal(1000, Coins);

        // An offset of -380 is close to the -400 that OpenLevel uses for slot 2, and it still
        // selects slot 2.
        Find<RectTransform>("Slots").anchoredPosition = new Vector2(-380, 0);
        Tap("Play");
        Run(0.3f);
        Assert.Equal("HomePage", Engine.sceneName);
        RunUntil(() => Engine.sceneName == "Lv2", 1);
        Assert.Equal(2, GameUtil.Instance.slotLevel);
    }

    [Fact]
    public void SpinChargesLinesTimesBetAndPaysTheWin()
    {
        OpenLevel(1);
        Tap("ButtonSpin");
        // A new player has 5000 coins. Twenty lines at bet 1 are charged as soon as Spin is
        // tapped, and Spin stays off until the round ends.
        Assert.Equal(5000 - 20, Coins);
        Assert.False(Find<Button>("ButtonSpin").interactable);
        StopOn("1 2 3 4 5|7 7 7 2 3|6 8 9 10 1");
        // This stop wins 10 in all: 5000 - 20 + 10 = 4990, which the top bar also shows.
        Assert.Equal(5000 - 20 + 10, Coins);
        Assert.Equal("10", Text("BottomBar1/TextWin (1)"));
        Assert.Equal(4990.ToString("N0"), Text("GameUI/TopBar/TxtCoin"));
        Assert.Equal(20, GameDataUtil.GetXP());
        Assert.True(Find<Button>("ButtonSpin").interactable);
        Assert.True(Find<UILineRenderer>("Lines/Line1").enabled);
    }

    [Fact]
    public void LineAndBetButtonsWrapAndMaxLinesSpinsOnlyWithEnoughCoins()
    {
        // With level 2 stored, the bet list reaches 5.
        PlayerPrefs.SetInt("level", 2);
        OpenLevel(1);
        Tap("ButtonLine+");
        Assert.Equal("1", Text("BottomBar1/TextLines (1)"));
        Tap("ButtonLine-");
        Assert.Equal("20", Text("BottomBar1/TextLines (1)"));
        // Going down from bet 1 wraps to the last bet, 5, for a total of 20 × 5 = 100; going up
        // from 5 wraps back to 1.
        Tap("ButtonBet-");
        Assert.Equal("5", Text("BottomBar1/TextBet (1)"));
        Assert.Equal("100", Text("BottomBar1/TextTotalBet (1)"));
        Tap("ButtonBet+");
        Assert.Equal("1", Text("BottomBar1/TextBet (1)"));

        PlayerPrefs.SetInt("coin", 99);
        // With 99 coins, MaxLines sets the top bet but does not spin, because 100 is out of reach.
        Tap("ButtonMaxLines");
        Assert.Equal(99, Coins);
        Assert.Equal("5", Text("BottomBar1/TextBet (1)"));
        Assert.True(Find<Button>("ButtonSpin").interactable);
        PlayerPrefs.SetInt("coin", 100);
        // At exactly 100 coins it spins, charging all 100 and turning Spin off for the round.
        Tap("ButtonMaxLines");
        Assert.Equal(0, Coins);
        Assert.False(Find<Button>("ButtonSpin").interactable);
    }

    [Fact]
    public void PayTableTurnsPagesAndCloses()
    {
        OpenLevel(1);
        Tap("ButtonPayTable");
        Run(0.5f);
        Assert.False(Find<Button>("Prev").interactable);
        Tap("Next");
        Assert.Equal("Page 2", Text("PageView/Page2"));
        Assert.Null(Find<Text>("PageView/Page1"));
        Assert.False(Find<Button>("Next").interactable);
        Tap("Prev");
        Assert.Equal("Page 1", Text("PageView/Page1"));
        Tap("Close");
        Run(1);
        Assert.Null(Find<PayTablePopUp>("PayTablePopUp(Clone)"));
    }

    [Fact]
    public void ThreeScattersGiveFreeSpinsThatCostNothingAndAScatterAddsMore()
    {
        OpenLevel(1);
        // Symbol 11 on the diagonal makes three scatters, which are worth 5 free spins.
        SpinWith("11 1 2 3 4|5 11 6 7 8|9 10 11 1 2");
        Run(2.5f);
        Assert.Equal("5", Text("FreeSpinPopUp(Clone)/Container/TxtFreeSpin"));
        int coins = Coins;
        Run(1);
        Tap("StartFreeSpins");
        StopOn("11 1 2 3 4|5 11 6 7 8|9 10 11 1 2");
        // The free spin is not charged, and this stop adds no coins.
        Assert.Equal(coins, Coins);
        // One of the 5 spins has been used, and the second set of three scatters added 5 more.
        Assert.Equal(4 + 5, GameUtil.Instance.freeSpin);

        RunUntil(() => Find<FreeSpinOverPopUp>("FreeSpinOverPopUp(Clone)"), 900);
        Run(0.5f);
        // The pattern needs two digits or more, so at least 10 spins, matching the two awards of
        // 5.
        Assert.Matches("^Won in [1-9][0-9]+ free spins$", Text("FreeSpinOverPopUp(Clone)/Container/TxtInfo"));
        Assert.Equal(coins + int.Parse(Text("FreeSpinOverPopUp(Clone)/Container/TxtFreeSpin")), Coins);
        Run(1);
        Tap("Collect");
        Run(1);
        Assert.Null(Find<FreeSpinOverPopUp>("FreeSpinOverPopUp(Clone)"));
        Assert.True(Find<Button>("ButtonSpin").interactable);
    }

    [Fact]
    public void LevelUpShowsTheNewMaxBetAndOffersTheNewBets()
    {
        PlayerPrefs.SetInt("level", 5);
        PlayerPrefs.SetInt("XP", GameDataUtil.GetMaxXPByLevel(5) - 10);
        OpenLevel(1);
        Tap("ButtonBet+");
        // At bet 2, this losing spin supplies the last 10 XP and lifts the level to 6.
        SpinWith("1 2 3 4 5|6 7 8 9 10|6 8 9 10 1");
        Assert.Equal(6, GameDataUtil.GetLv());
        Run(2);
        Assert.Equal("6", Text("Top/TextVal"));
        Assert.Equal("Max bet: 20", Text("Center/TextBet"));
        Assert.Equal("Time bonus: 100", Text("Center/TextCoin"));
        Tap("Continue");
        Run(1);
        Assert.Null(Find<LevelUpPopUp>("LevelUpPopUp(Clone)"));
        // After the popup the bet is back at 1; going down from 1 then wraps to 20, the new top
        // bet.
        Assert.Equal("1", Text("BottomBar1/TextBet (1)"));
        Tap("ButtonBet+");
        Assert.Equal("2", Text("BottomBar1/TextBet (1)"));
        Tap("ButtonBet-");
        Tap("ButtonBet-");
        Assert.Equal("20", Text("BottomBar1/TextBet (1)"));
    }

    [Fact]
    public void MusicToggleMutesAndHomeShowsAnAdAndGoesHome()
    {
        OpenLevel(1);
        Tap("Music");
        Assert.True(AudioListener.pause);
        Tap("Music");
        Assert.False(AudioListener.pause);
        Assert.False(Chartboost.hasInterstitial(CBLocation.Default));
        Tap("Home");
        // Tapping Home caches an interstitial before the scene changes.
        Assert.True(Chartboost.hasInterstitial(CBLocation.Default));
        RunUntil(() => Engine.sceneName == "HomePage", 1);
    }

    [Fact]
    public void DatabaseStorerKeepsStringsInItsJsonFile()
    {
        DatabaseStorer.Save("player", "ann");
        DatabaseStorer.Save("player", "bob");
        Assert.Equal("bob", DatabaseStorer.Load("player"));
        Assert.Contains("\"player\":\"bob\"", File.ReadAllText(Application.persistentDataPath + "/fashen.json"));
    }

    [Fact]
    public void GameTimerCountsDownAndFormats()
    {
        var timer = new GameTimer(System.TimeSpan.FromHours(1).Ticks);
        System.Threading.Thread.Sleep(20);
        timer.Update();
        Assert.InRange(timer.duration, System.TimeSpan.FromMinutes(59).Ticks, System.TimeSpan.FromHours(1).Ticks - 1);
        // Taking 20 ms off one hour leaves 59 min 59.98 s, shown as 00 : 59 : 59, so part seconds
        // are cut rather than rounded.
        Assert.Equal("00 : 59 : 59", timer.GetTimeString());
    }
}
