// Stand-in for UnityEngine.AndroidJavaClass/AndroidJavaObject and the game's Android activity (there
// is no Android player here). The activity answers the calls the game makes: its version code, the
// permission request (granted: "0" goes back to the game's ADManager object, as UnitySendMessage
// sends it, in the next frame) and share (the path is recorded and logged).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The app's version code (bundleVersionCode) and name.</summary>
        public const int VersionCode = 20200;
        public const string VersionName = "2.2.0";

        /// <summary>Paths handed to the activity's share.</summary>
        public static readonly List<string> Shared = new List<string>();

        public AndroidJavaObject(string className) { }

        public void Call(string method, params object[] args) => CallStatic(method, args);

        public void CallStatic(string method, params object[] args)
        {
            switch (method)
            {
                case "SetPermission":
                    PlayerLoop.Post(() => GameObject.Find("ADManager")?.SendMessage("MessageFromJava", "0"));
                    break;
                case "share":
                    Shared.Add((string)args[0]);
                    Debug.Log("Share: " + args[0]);
                    break;
            }
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            if (method == "GetBundleVersionCode") return (T)(object)VersionCode;
            return default;
        }

        /// <summary>The current activity of the player class.</summary>
        public T GetStatic<T>(string field) where T : AndroidJavaObject => (T)new AndroidJavaObject(field);

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
