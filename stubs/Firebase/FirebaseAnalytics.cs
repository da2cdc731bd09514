// Stand-in for Firebase Analytics (the service is not available here): events are written to the
// log through Debug.Log.
namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) : this(name, value.ToString()) { }
        public string Name { get; }
        public string Value { get; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string text = "Analytics " + name;
            foreach (var p in parameters) text += " " + p.Name + "=" + p.Value;
            UnityEngine.Debug.Log(text);
        }

        public static void SetCurrentScreen(string screenName, string screenClass) => UnityEngine.Debug.Log("Analytics screen " + screenName);
    }
}
