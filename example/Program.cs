// The start: plays the game's part against the SDK and runs the engine's frames for about 3 s.
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Evledex4Unity sdk = Evledex4Unity.Instance;
        AdVedioCallBack.Instance.SetCallback(() => sdk.ShowVideoRewardDlg(100));
        sdk.ShowVideoAd("video");
        AdPayCallback.Instance.SetCallback((payid, payStr) => Debug.Log("+++ Purchased: " + payid + " " + payStr));
        sdk.Pay(1, "gold");
        sdk.ShowDelayFullScreen("13");
        while (Time.realtimeSinceStartup < 3)
        {
            MonoBehaviour.RunFrame();
            Thread.Sleep(10);
        }
    }
}
