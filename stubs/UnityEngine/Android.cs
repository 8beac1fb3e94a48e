// Stand-in for the Unity engine's Android bridge: a pretend device that prints every Java call,
// runs UI-thread work at once, answers the language from the host, and keeps ads loaded or not.
using System;
using System.Globalization;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        // How the object shows up in printed calls.
        private protected string name;
        private bool isAd;
        private bool adLoaded;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.name = LastSegment(className);
            this.isAd = className.EndsWith("InterstitialAd") || className.EndsWith("AdView");
            Console.WriteLine("[android] new " + className + "(" + FormatArgs(args) + ")");
        }

        private protected AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            this.Print(methodName + "(" + FormatArgs(args) + ")");
            if (methodName == "runOnUiThread")
            {
                ((AndroidJavaRunnable)args[0])();
            }
            else if (this.isAd && methodName == "loadAd")
            {
                this.adLoaded = true;
            }
            else if (this.isAd && methodName == "show")
            {
                this.adLoaded = false;
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            this.Print(methodName + "(" + FormatArgs(args) + ")");
            if (methodName == "getLanguage")
            {
                return (T)(object)HostLanguage();
            }

            if (this.isAd && methodName == "isLoaded")
            {
                return (T)(object)this.adLoaded;
            }

            return Answer<T>(methodName + "()");
        }

        public T Get<T>(string fieldName)
        {
            this.Print(fieldName);
            return Answer<T>(fieldName);
        }

        public T GetStatic<T>(string fieldName)
        {
            this.Print(fieldName);
            return Answer<T>(fieldName);
        }

        // Nothing is held on the Java side; the release is printed like every other call.
        public void Dispose()
        {
            this.Print("Dispose()");
        }

        private protected static string LastSegment(string className)
        {
            return className.Substring(className.LastIndexOf('.') + 1);
        }

        // A Java object answer is a new stand-in named after the call or field; anything else is blank.
        private static T Answer<T>(string name)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject { name = name };
            }

            if (typeof(T) == typeof(string))
            {
                return (T)(object)string.Empty;
            }

            return default;
        }

        // LANG's language part (ru_RU.UTF-8 gives ru), else the host's UI culture.
        private static string HostLanguage()
        {
            string lang = Environment.GetEnvironmentVariable("LANG");
            if (!string.IsNullOrEmpty(lang))
            {
                string language = lang.Split('_', '.', '@')[0];
                if (language != string.Empty && language != "C" && language != "POSIX")
                {
                    return language;
                }
            }

            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }

        private static string FormatArgs(object[] args)
        {
            string[] parts = new string[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                parts[i] = args[i] switch
                {
                    null => "null",
                    AndroidJavaObject javaObject => javaObject.name,
                    AndroidJavaRunnable => "runnable",
                    IFormattable number => number.ToString(null, CultureInfo.InvariantCulture),
                    _ => args[i].ToString(),
                };
            }

            return string.Join(", ", parts);
        }

        private void Print(string member)
        {
            Console.WriteLine("[android] " + this.name + "." + member);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            this.name = LastSegment(className);
        }
    }
}
