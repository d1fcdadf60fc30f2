// Stand-in for Unity's Android bridge (not Unity): the game's Android activity, which only prints the calls it gets.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        /// <summary>
        /// Only prints, where Unity invokes the Java method.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            string[] parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                parts[i] = args[i] == null ? "" : args[i].ToString();
            }
            Engine.Print("Android: " + methodName + "(" + string.Join(", ", parts) + ")");

            // An interstitial request: no ad is shown, and the activity sends nextFunction straight back.
            if (methodName == "Reklame" && args.Length > 1)
            {
                string nextFunction = args[1] as string;
                if (!string.IsNullOrEmpty(nextFunction))
                {
                    GameObject komunikacija = GameObject.Find("Komunikacija");
                    if (komunikacija != null)
                    {
                        komunikacija.SendMessage("ContinueExecution", nextFunction);
                    }
                }
            }
        }

        /// <summary>
        /// Empty, unlike Unity, which frees the Java reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        /// <summary>
        /// Unity reads the static Java field; here any field but currentActivity gives default.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject("currentActivity");
            }
            return default(T);
        }
    }
}
