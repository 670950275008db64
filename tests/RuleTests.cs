/*
 * These tests check the game's pay, level, bet, storage, timer, attribution and alert rules. Some
 * spin level 1 with set stops and read the coins and labels after the round. Others call
 * LevelUpData, GameDataUtil, DatabaseStorer and GameTimer directly and need no scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// One line (the middle row) at bet 1: the win is what the first line pays in level 1's table.
    /// </summary>
    [Theory]
    [InlineData("7 7 7 7 3", 25)]
    [InlineData("7 7 7 7 7", 100)]
    [InlineData("0 0 0 11 3", 50)]
    [InlineData("7 0 0 0 3", 25 + 50)]
    [InlineData("7 7 11 7 7", 0)]
    public void OneLinePaysItsRunFromTheLeftWithWilds(string middleRow, int win)
    {
        OpenLevel(1);
        // Lines wrap from 20 up to 1, so only the middle row pays and the spin costs 1.
        Tap("ButtonLine+");
        SpinWith("1 2 3 4 5|" + middleRow + "|6 8 9 10 1");
        // The result is 5000, minus 1, plus the win. In 7 0 0 0 3 the 0s count as 7s for four 7s
        // (25) and also as their own run of three (50), 75 in all. In 7 7 11 7 7 the 11 ends the
        // run at two 7s, which pay nothing.
        Assert.Equal(5000 - 1 + win, Coins);
        Assert.Equal(win.ToString(), Text("BottomBar1/TextWin (1)"));
    }

    [Fact]
    public void Lv1AfterLv2PaysWithLevel1sTable()
    {
        OpenLevel(2);
        Tap("Home");
        RunUntil(() => Engine.sceneName == "HomePage", 2);
        Run(1.5f);
        Tap("Play");
        RunUntil(() => Engine.sceneName == "Lv1", 2);
        Run(1.5f);
        SpinWith("1 2 3 4 6|5 5 5 2 3|6 8 9 10 1");
        // Three 5s win 5 here, level 1's pay, even though level 2's table was in use just before.
        Assert.Equal("5", Text("BottomBar1/TextWin (1)"));
    }

    [Fact]
    public void ABetOf1000ReadsBackFromItsLabel()
    {
        PlayerPrefs.SetInt("level", 50);
        PlayerPrefs.SetInt("coin", 100000);
        OpenLevel(1);
        Tap("ButtonMaxLines");
        // At level 50 the top bet is 1000, and its label shows the number grouped.
        Assert.Equal(1000.ToString("N0"), Text("BottomBar1/TextBet (1)"));
        // The full charge of 20 × 1000 shows that the bet read back from that label is still 1000.
        Assert.Equal(100000 - 20 * 1000, Coins);
    }

    [Fact]
    public void LevelsRiseOneStepPerSpinAndTheBarShowsProgressInTheLevel()
    {
        PlayerPrefs.SetInt("XP", 2000);
        OpenLevel(1);
        SpinWith("1 2 3 4 5|6 7 8 9 10|6 8 9 10 1");
        // XP 2000 is already past level 1's 1250, yet one spin lifts the level by only one step.
        Assert.Equal(2, GameDataUtil.GetLv());
        Run(2);
        Tap("Continue");
        Run(1);
        SpinWith("1 2 3 4 5|6 7 8 9 10|6 8 9 10 1");
        Assert.Equal(3, GameDataUtil.GetLv());
        Run(0.5f);
        // XP is now 2000 + 20 + 20 = 2040, so the bar shows (2040 - 1000) / 1250 ≈ 0.832, compared
        // to three places.
        Assert.Equal((2040 - 1000) / 1250f, Find<Image>("GameUI/TopBar/LvProbar").fillAmount, 3);
        Assert.Equal("3", Text("GameUI/TopBar/LvProbar/TextLv"));
    }

    [Fact]
    public void LevelUpDataAndGameDataUtilRules()
    {
        Assert.Equal(new[] { 1 }, LevelUpData.Instance.GetAllBetsByLv(0));
        Assert.Equal(new[] { 1, 2 }, LevelUpData.Instance.GetAllBetsByLv(1));
        Assert.Equal(new[] { 1, 2, 5, 10, 15, 20 }, LevelUpData.Instance.GetAllBetsByLv(6));
        Assert.Equal(1000, LevelUpData.Instance.GetAllBetsByLv(50)[^1]);
        Assert.Equal(100, LevelUpData.Instance.GetCountTimeRewards(10));
        Assert.Equal(200, LevelUpData.Instance.GetCountTimeRewards(11));
        // Max XP does not rise with level: it is 1250, 1000 and 5500 for levels 1, 2 and 5.
        Assert.Equal(1250, GameDataUtil.GetMaxXPByLevel(1));
        Assert.Equal(1000, GameDataUtil.GetMaxXPByLevel(2));
        Assert.Equal(5500, GameDataUtil.GetMaxXPByLevel(5));
        PlayerPrefs.SetInt("level", 2);
        Assert.Equal(15000, GameDataUtil.GetUnlockCoin(5));
        Assert.Equal(0, GameDataUtil.GetUnlockCoin(2));
        Assert.Equal(0, GameDataUtil.GetLevelUpRewards(1));
        Assert.Equal(200, GameDataUtil.GetLevelUpRewards(5));
    }

    [Fact]
    public void DatabaseStorerSavesDefaultsDeletesAndReadsItsFileAgain()
    {
        // Loading an absent key with a default also stores that default, so HasKey becomes true.
        Assert.Equal("none", DatabaseStorer.Load("absent", "none"));
        Assert.True(DatabaseStorer.HasKey("absent"));
        DatabaseStorer.DeleteKey("absent");
        Assert.False(DatabaseStorer.HasKey("absent"));
        DatabaseStorer.Save("kept", "yes");
        // Clearing isInit makes the next call read the file again: kept is still there and the
        // deleted key stays gone.
        SetStatic(typeof(DatabaseStorer), "isInit", false);
        Assert.Equal("yes", DatabaseStorer.Load("kept"));
        Assert.False(DatabaseStorer.HasKey("absent"));
    }

    [Fact]
    public void GameTimerCallsOverFromZeroAndFormatsBothWays()
    {
        int over = 0;
        var timer = new GameTimer(0);
        timer.OverCallBack += () => over++;
        // At zero, each Update calls OverCallBack again and duration stays at 0.
        timer.Update();
        timer.Update();
        Assert.Equal(2, over);
        Assert.Equal(0, timer.duration);
        Assert.Equal("00 : 00 : 00", timer.GetTimeString());
        Assert.Equal("01 : 01 : 01", GameTimer.FormatTime(TimeSpan.FromSeconds(3661).Ticks));
        Assert.Equal("01 : 01", GameTimer.FormatTime2(TimeSpan.FromSeconds(3661).Ticks));
        // A negative tick count formats as zero.
        Assert.Equal("00 : 00", GameTimer.FormatTime2(-1));
    }

    /// <summary>
    /// A multi prefix writes its first field alone when present, else lists the rest.
    /// </summary>
    [Fact]
    public void AttributionStringAndInstallEventFollowTheConversionData()
    {
        Boot();
        FoobarCounter counter = UnityEngine.Object.FindObjectOfType<FoobarCounter>();
        RunUntil(() => counter.userInfo != null, 1);
        Assert.Equal("uts_0_utm_0_ucmp_0_ucnt_0|0|0_lid_0_ofid_0_key_0_aid_0", counter.userInfo);
        Assert.DoesNotContain("trackRichEvent", log.ToString());
        GameObject.Find("FileAdsController").SendMessage("didReceiveConversionData", "{\"af_adset\":\"s1\",\"adset\":\"a1\",\"adgroup\":\"g1\",\"af_sub1\":\"m\"}");
        // Because af_adset is present, ucnt_ holds s1 alone and adset is left out; af_sub1 fills
        // utm_ and adgroup fills aid_.
        Assert.Equal("uts_0_utm_m_ucmp_0_ucnt_s1_lid_0_ofid_0_key_0_aid_g1", counter.userInfo);
        GameObject.Find("FileAdsController").SendMessage("didReceiveConversionData", "{\"media_source\":\"googleadwords_int\",\"adset\":\"a1\",\"af_ad\":\"ad1\"}");
        // Each message builds the string afresh, so m and g1 are gone. Without af_adset, ucnt_
        // joins its fields with |, writing 0 for each missing one.
        Assert.Equal("uts_googleadwords_int_utm_0_ucmp_0_ucnt_aid|a1|0|0_lid_0_ofid_0_key_0_aid_ad1", counter.userInfo);
        // The media source googleadwords_int is reported as Google Ads.
        Assert.Contains("trackRichEvent af_complete_registration [af_registration_method, Google Ads]", log.ToString());
    }

    [Fact]
    public void AlertCallsBackOnceAndCloses()
    {
        Home();
        // With 5000 coins, BuyCoin only opens the alert, which has a Yes button and no No button.
        Tap("BuyCoin");
        AlertPopUp alert = UnityEngine.Object.FindObjectOfType<AlertPopUp>();
        int answers = 0;
        alert.callBack = answer => answers += answer;
        Assert.Null(Find<Button>("AlertPopUp(Clone)/Container/No"));
        Tap("Yes");
        // A tap made at once gives no answer.
        Assert.Equal(0, answers);
        Run(0.3f);
        Tap("Yes");
        Tap("Yes");
        // Of two taps in a row, only one calls back.
        Assert.Equal(1, answers);
        Run(0.8f);
        Assert.False(alert);
    }
}
