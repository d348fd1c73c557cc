// Stand-ins for the Java side of the Android app, found by AndroidJavaClass under their Java names:
// Unity's UnityPlayer, the ad SDK OffSdkApi and the pay SDK OffPayApi. No ad or billing service is reached;
// each prints what the player would see and hands its results back through UnitySendMessage.
using System;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static AndroidJavaObject currentActivity = new AndroidJavaObject();

        /// <summary>
        /// Delivers the message at once, on the calling thread, to each component of the first
        /// object with that name, while Unity's UnitySendMessage queues it to run later on the main
        /// thread.
        /// </summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            GameObject target = GameObject.mGameObjects.Find(g => g.name == gameObjectName);
            foreach (MonoBehaviour component in target.mComponents.ToArray())
            {
                component.Call(methodName, new object[] { message });
            }
        }
    }
}

namespace com.offsdk
{
    using com.unity3d.player;

    public class OffSdkApi
    {
        private static string mHandleName;
        private static float[] mVideoIcon;

        public static void init(AndroidJavaObject activity)
        {
            Console.WriteLine("[ad SDK] started");
        }

        public static void setHandleName(AndroidJavaObject activity, string name)
        {
            mHandleName = name;
        }

        public static void showFullAd(AndroidJavaObject activity, string type)
        {
            Console.WriteLine("[ad SDK] full-screen ad " + type);
        }

        public static void showVideo(AndroidJavaObject activity, string type)
        {
            Console.WriteLine("[ad SDK] video ad " + type + " played");
            UnityPlayer.UnitySendMessage(mHandleName, "handleResult", "1");
        }

        public static void MoreGame(AndroidJavaObject activity, string type)
        {
            Console.WriteLine("[ad SDK] more games: " + type);
        }

        public static void showExitDialog(AndroidJavaObject activity, string message)
        {
            Console.WriteLine("[ad SDK] exit dialog: " + message);
        }

        public static void showAlertDialog(string message)
        {
            Console.WriteLine("[ad SDK] toast: " + message);
        }

        public static void showVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
        {
            Console.WriteLine("[ad SDK] video icon " + imgName + " at " + x + "," + y + " size " + w + "x" + h);
            mVideoIcon = new float[] { x, y, w, h };
        }

        public static void hiddenVideoIcon()
        {
            Console.WriteLine("[ad SDK] video icon hidden");
            mVideoIcon = null;
        }

        public static bool checkVideoIconClick(float x, float y)
        {
            return mVideoIcon != null && x >= mVideoIcon[0] && x <= mVideoIcon[0] + mVideoIcon[2]
                && y >= mVideoIcon[1] && y <= mVideoIcon[1] + mVideoIcon[3];
        }
    }
}

namespace com.off.OffPaySdk2
{
    using com.unity3d.player;

    // A billing stand-in: every charge is answered unpaid, unless a test's own call to AnswerPaid says otherwise.
    public class OffPayApi
    {
        private static string mHandleName;
        private static bool mPaid = false;

        public static void AnswerPaid(bool paid)
        {
            mPaid = paid;
        }

        public static void onCreate(AndroidJavaObject activity)
        {
            Console.WriteLine("[pay SDK] started");
        }

        public static void setHandleName(string name)
        {
            mHandleName = name;
        }

        public static void doCharge(int payid)
        {
            doCharge(payid, "");
        }

        public static void doCharge(int payid, string payStr)
        {
            Console.WriteLine("[pay SDK] charge " + payid + " " + payStr + ": " + (mPaid ? "paid" : "unpaid"));
            UnityPlayer.UnitySendMessage(mHandleName, "handleResult", (mPaid ? "1," : "0,") + payid + "," + payStr);
        }
    }
}
