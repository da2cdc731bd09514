// Stand-in for Fabric Crashlytics (the service is not available here): log lines go to Debug.Log.
namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void Log(string message) => UnityEngine.Debug.Log("Crashlytics: " + message);
    }
}
