/*
 * Wraps the Java ad and payment classes behind a lazily created singleton and keeps small
 * per-device counters in PlayerPrefs. On first access, Init binds the Java classes and the current
 * activity, initialises both classes, and creates the two callback GameObjects whose names the
 * Java side is given. It then increments PLAYTIMES, which the ad methods read so that a value of 1
 * marks the first launch. Delayed and cancelled ads go through the AdVedioCallBack instance, and
 * the bonus and purchase helpers only read and write PlayerPrefs.
 */
using UnityEngine;
using System;

public class Evledex4Unity
{

    private readonly string AndroidAdClassName = "com.offsdk.OffSdkApi";
    private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
    private readonly string AndroidPayClassName = "com.off.OffPaySdk2.OffPayApi";
    private static Evledex4Unity mInstance;
    //Android sdk
    private AndroidJavaClass mAndroidAdClass = null;
    private AndroidJavaClass mAndroidPayClass = null;
    private AndroidJavaObject mAndroidGameObj = null;
    private AndroidJavaObject mActivity = null;

    /// <summary>
    /// Init runs only on the first access; later accesses reuse the same wrapper objects.
    /// </summary>
    public static Evledex4Unity Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Evledex4Unity();
                mInstance.Init();
            }
            return mInstance;
        }
    }
    private void Init()
    {
        if (null == mAndroidAdClass)
            mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
        if (null == mAndroidPayClass)
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
        if (null == mActivity)
        {
            // The UnityPlayer class wrapper is only needed to read currentActivity, so it is
            // disposed right after.
            using (AndroidJavaClass cls = new AndroidJavaClass(UnityPlayerName))
            {
                mActivity = cls.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        if (null != mAndroidAdClass && null != mActivity)
        {
            mAndroidAdClass.CallStatic("init", mActivity);
        }
        if (null != mAndroidPayClass && null != mActivity)
        {
            mAndroidPayClass.CallStatic("onCreate", mActivity);
        }
        GameObject adCallbackGameObject = new GameObject();
        adCallbackGameObject.name = "AdVedioCallBack";
        // The name is registered before the component is added; SetHandleName calls the ad class
        // without a null check.
        SetHandleName(adCallbackGameObject.name);
        adCallbackGameObject.AddComponent<AdVedioCallBack>();

        GameObject payCallbackGameObject = new GameObject();
        payCallbackGameObject.name = "PayCallback";
        if (mAndroidPayClass != null)
        {
            mAndroidPayClass.CallStatic("setHandleName", payCallbackGameObject.name);
        }
        payCallbackGameObject.AddComponent<AdPayCallback>();

        // Runs last, so the launch ad coroutine that AdVedioCallBack starts in Awake sees the
        // updated count.
        RecordTimes();
    }
    private void SetHandleName(string name)
    {
        mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }
    public void ShowBanner(string position)
    {
        Debug.Log("+++ ShowBanner: " + position);
    }

    public void CloseBanner()
    {
    }
    public void ShowFullScreenAd(string type)
    {
        Debug.Log("+++ ShowFullScreenAd: " + type);
        mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
    }

    /// <summary>
    /// Unlike ShowFirstAd in AdVedioCallBack, this shows ad "10" without checking PLAYTIMES.
    /// </summary>
    public void ShowFirst()
    {
        Debug.Log("+++ ShowFirst: ");
        mAndroidAdClass.CallStatic("showFullAd", mActivity, "10");
    }
    public void ShowVideoAd(string type)
    {
        Debug.Log("+++ ShowVideoAd: " + type);
        mAndroidAdClass.CallStatic("showVideo", mActivity, type);
    }
    public void MoreGame()
    {
        mAndroidAdClass.CallStatic("MoreGame", mActivity, "moregame");
    }
    public void ExitGame()
    {
        if (mAndroidAdClass != null)
        {
            Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure exit game?");
        }
    }
    public void Toast(string msg)
    {
        Debug.Log("+++ Show Toast:" + msg);
        mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }
    /// <summary>
    /// The toast shows double the given amount, so cash 150 displays "Gold: 300".
    /// </summary>
    public void ShowVideoRewardDlg(int cash)
    {
        string message = string.Format("Congratulations! Get a double rewards, Gold: {0}", cash * 2);
        Toast(message);
    }

    /// <summary>
    /// Mirrors the shown or hidden state locally so CheckInVideoIconArea can return false without
    /// calling Java.
    /// </summary>
    private bool isShowVideoIcon = false;
    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        Debug.Log("+++ ShowVideoIcon");
        isShowVideoIcon = true;
        mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
    }
    public void HiddenVideoIcon()
    {
        Debug.Log("+++ HiddenVideoIcon");
        isShowVideoIcon = false;
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }
    public void ShowVideoIcon()
    {
        ShowVideoIcon("doublereward_icon", "21", 0, 0, 0, 0, true);
    }

    /// <summary>
    /// Only the first touch in its Began phase is checked; the Unity screen position, with its
    /// origin at the bottom left, is passed to Java.
    /// </summary>
    public bool CheckInVideoIconArea()
    {
        if (isShowVideoIcon == false)
            return false;
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            float x = Input.GetTouch(0).position.x;
            float y = Input.GetTouch(0).position.y;
            bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x, y);
            Debug.Log("+++ CheckInVideoIconArea : x: " + x + " y: " + y + "flag: " + flag);
            return flag;
        }
        return false;
    }

    /// <summary>
    /// Both Pay overloads do nothing when the pay class could not be created.
    /// </summary>
    public void Pay(int payid)
    {
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            mAndroidPayClass.CallStatic("doCharge", payid);
        }
    }

    public void Pay(int payid, string payStr)
    {
        if (mAndroidPayClass != null)
        {
            Debug.Log("+++ pay id: " + payid);
            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
        }
    }

    public int GetBonusCount()
    {
        return PlayerPrefs.GetInt("BonusCount", 0);
    }

    /// <summary>
    /// Only month and day are compared, so a last bonus on 3 March and a check on 3 March a year
    /// later count as the same day. An empty stored value counts as a new day.
    /// </summary>
    public bool IsNextDay()
    {
        DateTime today = DateTime.Now;
        string lastTime = PlayerPrefs.GetString("LastBonusDataTime", "");
        if (lastTime == "")
        {
            return true;
        }
        DateTime dtLastTime = DateTime.Parse(lastTime);
        if (today.Month == dtLastTime.Month && today.Day == dtLastTime.Day)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Stores the current time as text for IsNextDay to parse; BonusCount only grows here and is
    /// never reset.
    /// </summary>
    public void SetBonusCount()
    {
        Debug.Log("+++  SetBonusCount");
        PlayerPrefs.SetString("LastBonusDataTime", DateTime.Now.ToString());
        int count = PlayerPrefs.GetInt("BonusCount", 0);
        count++;
        PlayerPrefs.SetInt("BonusCount", count);
    }

    /// <summary>
    /// Counts the seconds up to the next midnight: at 23:59:59 this gives 0+0+1 = 1, and at
    /// 00:00:00 it gives 82800+3540+60 = 86400.
    /// </summary>
    public int RemainSeconds()
    {
        DateTime today = DateTime.Now;
        return (23 - today.Hour) * 3600 + (59 - today.Minute) * 60 + (60 - today.Second);
    }

    /// <summary>
    /// Keys are the prefix plus the index, such as "CashPurchaseTimes3"; 0 is returned when the key
    /// was never set.
    /// </summary>
    public int GetCashPurchaseTimes(int index)
    {
        Debug.Log("+++ GetCashPurchaseTimes: " + index);
        return PlayerPrefs.GetInt("CashPurchaseTimes" + index, 0);
    }

    public int GetGoldPurchaseTimes(int index)
    {
        Debug.Log("+++ GetGoldPurchaseTimes: " + index);
        return PlayerPrefs.GetInt("GoldPurchaseTimes" + index, 0);
    }

    public int GetPackagePurchaseTimes(int index)
    {
        Debug.Log("+++ GetPackagePurchaseTimes: " + index);
        return PlayerPrefs.GetInt("PackagePurchaseTimes" + index, 0);
    }

    /// <summary>
    /// Sets the value to 1 rather than incrementing it, so the matching Get methods return only 0
    /// or 1 despite the name.
    /// </summary>
    public void AddCashPurchaseTimes(int index)
    {
        Debug.Log("+++ AddCashPurchaseTimes: " + index);
        PlayerPrefs.SetInt("CashPurchaseTimes" + index, 1);
    }

    public void AddGoldPurchaseTimes(int index)
    {
        Debug.Log("+++ AddGoldPurchaseTimes: " + index);
        PlayerPrefs.SetInt("GoldPurchaseTimes" + index, 1);
    }

    public void AddPackagePurchaseTimes(int index)
    {
        Debug.Log("+++ AddPackagePurchaseTimes: " + index);
        PlayerPrefs.SetInt("PackagePurchaseTimes" + index, 1);
    }


    /// <summary>
    /// Ad "12" is suppressed on the first launch; every other number is delegated to the
    /// AdVedioCallBack delay coroutine.
    /// </summary>
    public void ShowDelayFullScreen(string adNumber)
    {
        if(adNumber == "12" && PlayerPrefs.GetInt("PLAYTIMES") == 1)
        {
            Debug.Log("+++ First time play,NO ad !!!");
        }
        else
        {
            AdVedioCallBack.Instance.ShowDelayFullScreen(adNumber);
        }
    }
    public void CancelPauseAd()
    {
        AdVedioCallBack.Instance.CancelPauseAd();
    }

    /// <summary>
    /// On the first launch no interval ad is shown.
    /// </summary>
    public void ShowInterValAd(string adNumber)
    {
        if (PlayerPrefs.GetInt("PLAYTIMES") == 1)
        {
            
        }
        else
        {
            ShowFullScreenAd(adNumber);
        }
    }

    /// <summary>
    /// The default of 0 makes the first call store 1.
    /// </summary>
    public void RecordTimes()
    {
        PlayerPrefs.SetInt("PLAYTIMES",PlayerPrefs.GetInt("PLAYTIMES",0) + 1);
    }


}
