/*
 * Checks the Evledex4Unity wrapper against the stubs: each test drives the shared SDK object, then
 * asserts on the lines that the stub SDKs and the callbacks print, on PlayerPrefs values and on
 * how often callbacks run. The constructor installs a StringWriter as the console, so Output shows
 * only what was printed during the current test. Delayed behaviour is checked through RunFrames,
 * which pumps the stub's coroutines in real time, so those assertions rest on wall-clock windows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using com.off.OffPaySdk2;
using UnityEngine;
using Xunit;

// One class: the engine stand-in is one global state, so these run one at a time.
public class EvledexTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with an empty writer, but
    /// Console.SetOut is global, so a coroutine left running by an earlier test can still print
    /// into it.
    /// </summary>
    private StringWriter mOutput = new StringWriter();
    private Evledex4Unity mSdk;

    public EvledexTests()
    {
        Console.SetOut(mOutput);
        mSdk = Evledex4Unity.Instance;
    }

    private string Output
    {
        get { return mOutput.ToString(); }
    }

    /// <summary>
    /// Calls RunFrame about every 10 ms until the span has passed, and a zero or negative span runs
    /// no frame.
    /// </summary>
    private static void RunFrames(float seconds)
    {
        float end = Time.realtimeSinceStartup + seconds;
        while (Time.realtimeSinceStartup < end)
        {
            MonoBehaviour.RunFrame();
            Thread.Sleep(10);
        }
    }

    private static Touch TouchAt(float x, float y, TouchPhase phase)
    {
        return new Touch { position = new Vector2(x, y), phase = phase };
    }

    [Fact]
    public void StartRegistersBothCallbacksAndCountsThePlay()
    {
        mSdk.ShowVideoAd("1");
        mSdk.Pay(7);
        Assert.Contains("+++AdVedioCallBack handleResult: 1", Output);
        // Pay with no text still ends in a comma, because the stub sends the paid flag, payid and
        // an empty payStr, and it answers unpaid unless AnswerPaid(true) was called.
        Assert.Contains("+++AdPayCallback handleResult: 0,7,", Output);

        PlayerPrefs.SetInt("PLAYTIMES", 5);
        mSdk.RecordTimes();
        Assert.Equal(6, PlayerPrefs.GetInt("PLAYTIMES"));
    }

    [Fact]
    public void FirstFullScreenAdComesAfterStartUnlessFirstPlay()
    {
        // The SDK's own first ad, due 1.8 s after its start, has come before this one starts.
        PlayerPrefs.SetInt("PLAYTIMES", 1);
        // Runs until 1.9 s on the stub clock, just past that 1.8 s mark, and if that time has
        // already passed no frame runs.
        RunFrames(1.9f - Time.realtimeSinceStartup);
        Assert.DoesNotContain("full-screen ad 10", Output);

        PlayerPrefs.SetInt("PLAYTIMES", 2);
        AdVedioCallBack callBack = AdVedioCallBack.Instance.gameObject.AddComponent<AdVedioCallBack>();
        callBack.DelayShow();
        // The two waits bracket the ad: it is absent 1.6 s after DelayShow and printed by 2.2 s,
        // and the ShowFirst log is expected only within a further 2 s.
        RunFrames(1.6f);
        Assert.DoesNotContain("full-screen ad 10", Output);
        RunFrames(0.6f);
        Assert.Contains("[ad SDK] full-screen ad 10", Output);
        Assert.DoesNotContain("+++ ShowFirst", Output);
        RunFrames(2f);
        Assert.Contains("+++ ShowFirst", Output);

        PlayerPrefs.SetInt("PLAYTIMES", 1);
        callBack.ShowFirstAd();
        Assert.Contains("+++ This is first time play!!!", Output);
    }

    [Fact]
    public void FullScreenAndIntervalAds()
    {
        mSdk.ShowFullScreenAd("5");
        mSdk.ShowFirst();
        PlayerPrefs.SetInt("PLAYTIMES", 1);
        mSdk.ShowInterValAd("6");
        PlayerPrefs.SetInt("PLAYTIMES", 2);
        mSdk.ShowInterValAd("7");
        Assert.Contains("[ad SDK] full-screen ad 5", Output);
        Assert.Contains("[ad SDK] full-screen ad 10", Output);
        Assert.DoesNotContain("full-screen ad 6", Output);
        Assert.Contains("[ad SDK] full-screen ad 7", Output);
    }

    [Fact]
    public void DelayedAdShowsOnceAndCancelStopsIt()
    {
        PlayerPrefs.SetInt("PLAYTIMES", 1);
        mSdk.ShowDelayFullScreen("12");
        Assert.Contains("+++ First time play,NO ad !!!", Output);

        mSdk.ShowDelayFullScreen("13");
        RunFrames(1.2f);
        // Exactly one match after 1.2 s, so the delayed ad shows once and is not repeated.
        Assert.Single(Regex.Matches(Output, "full-screen ad 13"));

        mSdk.ShowDelayFullScreen("11");
        RunFrames(0.7f);
        mSdk.ShowDelayFullScreen("14");
        // The cancel has to stop both the 11 started 0.7 s earlier and the 14 started just before,
        // so neither prints in the next 0.7 s.
        mSdk.CancelPauseAd();
        RunFrames(0.7f);
        Assert.DoesNotContain("full-screen ad 11", Output);
        Assert.DoesNotContain("full-screen ad 14", Output);
    }

    [Fact]
    public void VideoRunsItsCallbackOnceAndRewardDoublesTheCash()
    {
        int rewards = 0;
        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        mSdk.ShowVideoAd("1");
        mSdk.ShowVideoAd("1");
        // Two videos give one reward, so the callback is expected to run once and then be dropped
        // until SetCallback sets it again.
        Assert.Equal(1, rewards);

        AdVedioCallBack.Instance.SetCallback(() => rewards++);
        AdVedioCallBack.Instance.handleResult("0");
        AdVedioCallBack.Instance.handleResult("");
        Assert.Equal(1, rewards);

        mSdk.ShowVideoRewardDlg(50);
        Assert.Contains("[ad SDK] toast: Congratulations! Get a double rewards, Gold: 100", Output);
    }

    [Fact]
    public void VideoIconAnswersOnlyATouchBeganInsideTheIconShown()
    {
        mSdk.ShowVideoIcon("icon", "21", 100, 200, 50, 40, false);
        // The icon spans x 100 to 150 and y 200 to 240 in the stub, so 120,220 is inside it and
        // 10,220 lies left of it.
        Input.SetTouches(TouchAt(120, 220, TouchPhase.Began));
        Assert.True(mSdk.CheckInVideoIconArea());
        Input.SetTouches(TouchAt(10, 220, TouchPhase.Began));
        Assert.False(mSdk.CheckInVideoIconArea());
        Input.SetTouches(TouchAt(120, 220, TouchPhase.Moved));
        Assert.False(mSdk.CheckInVideoIconArea());
        Input.SetTouches();
        Assert.False(mSdk.CheckInVideoIconArea());

        Input.SetTouches(TouchAt(120, 220, TouchPhase.Began));
        mSdk.HiddenVideoIcon();
        Assert.False(mSdk.CheckInVideoIconArea());
        Input.SetTouches();
    }

    [Fact]
    public void Dialogs()
    {
        mSdk.Toast("hello");
        mSdk.ExitGame();
        mSdk.MoreGame();
        Assert.Contains("[ad SDK] toast: hello", Output);
        Assert.Contains("[ad SDK] exit dialog: Are you sure exit game?", Output);
        Assert.Contains("[ad SDK] more games: moregame", Output);
    }

    [Fact]
    public void PayRunsTheCallbackOnceOnlyWhenPaid()
    {
        List<string> purchases = new List<string>();
        AdPayCallback.Instance.SetCallback((payid, payStr) => purchases.Add(payid + ":" + payStr));
        mSdk.Pay(3);
        mSdk.Pay(4, "gem");
        Assert.Empty(purchases);

        OffPayApi.AnswerPaid(true);
        try
        {
            mSdk.Pay(5, "gem");
            // Only 5:gem is expected, so after one paid purchase the callback does not run again
            // for 6.
            mSdk.Pay(6);
        }
        finally
        {
            OffPayApi.AnswerPaid(false);
        }
        Assert.Equal(new[] { "5:gem" }, purchases);
        Assert.Contains("+++AdPayCallback payStr : ", Output);
    }

    [Fact]
    public void DailyBonusOncePerDay()
    {
        PlayerPrefs.SetString("LastBonusDataTime", "");
        PlayerPrefs.SetInt("BonusCount", 3);
        Assert.True(mSdk.IsNextDay());
        // Expected to raise the count from 3 to 4 and to mark today, after which IsNextDay is
        // false.
        mSdk.SetBonusCount();
        Assert.Equal(4, mSdk.GetBonusCount());
        Assert.False(mSdk.IsNextDay());

        PlayerPrefs.SetString("LastBonusDataTime", DateTime.Now.AddDays(-1).ToString());
        Assert.True(mSdk.IsNextDay());

        // This is the number of seconds to the coming midnight, and the window of one below and
        // two above allows for truncation and for time passing between the two reads.
        int expected = (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
        Assert.InRange(mSdk.RemainSeconds(), expected - 1, expected + 2);
    }

    [Fact]
    public void PurchaseRecordsAreKeptPerKindAndIndex()
    {
        PlayerPrefs.SetInt("CashPurchaseTimes2", 0);
        PlayerPrefs.SetInt("GoldPurchaseTimes2", 0);
        PlayerPrefs.SetInt("PackagePurchaseTimes2", 0);
        mSdk.AddCashPurchaseTimes(2);
        Assert.Equal(0, mSdk.GetGoldPurchaseTimes(2));
        mSdk.AddGoldPurchaseTimes(2);
        mSdk.AddPackagePurchaseTimes(2);
        Assert.Equal(1, mSdk.GetCashPurchaseTimes(2));
        Assert.Equal(1, mSdk.GetGoldPurchaseTimes(2));
        Assert.Equal(1, mSdk.GetPackagePurchaseTimes(2));
    }
}
