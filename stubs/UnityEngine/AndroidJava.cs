// Stand-in for Unity's Android JNI bridge (UnityEngine.AndroidJavaObject, AndroidJavaClass,
// AndroidJavaException). It answers as a pretend Android device: the installed applications are the package
// names in the setting GAME_INSTALLED_APPS (comma-separated; none when unset), and no installed application
// declares intent filters, so intent queries find nothing. Any other class, method or field throws
// AndroidJavaException, as a missing Java member does.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        readonly string className;
        readonly object[] state;

        /// <summary>
        /// Construction never fails here, whatever the class name. Unity creates the Java object
        /// and throws AndroidJavaException when the class or constructor is missing; in this stub
        /// an error comes only when an unknown member is asked for.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            state = args;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args) => (ReturnType)Answer(methodName, args);
        /// <summary>
        /// Instance and static members are looked up in the same way, so Get and GetStatic, like
        /// Call and CallStatic, give the same answer for a name. Unity looks them up separately, so
        /// there a static member asked for as an instance one fails.
        /// </summary>
        public FieldType Get<FieldType>(string fieldName) => (FieldType)Answer(fieldName, null);
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => (ReturnType)Answer(methodName, args);
        public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)Answer(fieldName, null);

        object Answer(string member, object[] args)
        {
            switch (className + "." + member)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
                case "android.app.Activity.getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
                case "android.content.pm.PackageManager.GET_META_DATA": return 128;
                case "android.content.pm.PackageManager.MATCH_DEFAULT_ONLY": return 65536;
                case "android.content.pm.PackageManager.getInstalledApplications":
                    return new AndroidJavaObject("java.util.ArrayList", InstalledApps()
                        .Select(p => (object)new AndroidJavaObject("android.content.pm.ApplicationInfo", p)).ToArray());
                case "android.content.pm.PackageManager.queryIntentActivities": return new AndroidJavaObject("java.util.ArrayList");
                case "android.content.pm.ApplicationInfo.packageName": return state[0];
                case "java.util.ArrayList.size": return state.Length;
                case "java.util.ArrayList.get": return state[(int)args[0]];
                case "android.content.Intent.ACTION_VIEW": return "android.intent.action.VIEW";
                case "android.content.Intent.FLAG_ACTIVITY_NEW_TASK": return 0x10000000;
                case "android.content.Intent.setFlags":
                case "android.content.Intent.setData": return this;
                case "android.net.Uri.parse": return new AndroidJavaObject("android.net.Uri", args[0]);
                default: throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + member);
            }
        }

        static string[] InstalledApps() =>
            (Environment.GetEnvironmentVariable("GAME_INSTALLED_APPS") ?? "")
                .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
