// Stand-in for the Android device behind Unity's JNI bridge (AndroidJavaClass, AndroidJavaObject,
// AndroidJNI): it answers as a plain device would. Its ids come from the settings ANDROID_ID and
// ANDROID_IMEI, its installed apps from ANDROID_APPS (comma-separated packages); the intents it is
// asked to start are kept in Device.started.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class AndroidDevice
    {
        static string Setting(string name, string fallback) { return Environment.GetEnvironmentVariable(name) ?? fallback; }
        public static string androidId = Setting("ANDROID_ID", "9774d56d682e549c");
        public static string imei = Setting("ANDROID_IMEI", "358240051111110");
        public static List<string> installedApps = Setting("ANDROID_APPS", "").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
        public static readonly List<string> started = new List<string>();
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
        public static int PushLocalFrame(int capacity) { return 0; }
        /// <summary>
        /// Always returns IntPtr.Zero in this stub. Unity returns a reference to result that is
        /// valid in the previous frame.
        /// </summary>
        public static IntPtr PopLocalFrame(IntPtr result) { return IntPtr.Zero; }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal readonly List<object> values;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            values = args.ToList();
        }

        /// <summary>
        /// Does nothing in this stub. Unity's Dispose releases the Java object's reference.
        /// </summary>
        public void Dispose() { }

        public ReturnType Call<ReturnType>(string method, params object[] args) { return (ReturnType)Invoke(method, args); }
        public void Call(string method, params object[] args) { Invoke(method, args); }
        public ReturnType CallStatic<ReturnType>(string method, params object[] args) { return (ReturnType)Invoke(method, args); }
        public FieldType GetStatic<FieldType>(string field) { return (FieldType)Invoke(field, null); }
        public FieldType Get<FieldType>(string field) { return (FieldType)Invoke(field, null); }

        object Invoke(string member, object[] args)
        {
            switch (className + "." + member)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity": return new AndroidJavaObject("android.app.Activity");
                case "android.app.Activity.getContentResolver": return new AndroidJavaObject("android.content.ContentResolver");
                case "android.app.Activity.getSystemService": return new AndroidJavaObject("android.telephony.TelephonyManager");
                case "android.app.Activity.getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
                case "android.app.Activity.startActivity": AndroidDevice.started.Add(((AndroidJavaObject)args[0]).Describe()); return null;
                case "android.telephony.TelephonyManager.getDeviceId": return AndroidDevice.imei;
                case "android.provider.Settings$Secure.getString": return "android_id".Equals(args[1]) ? AndroidDevice.androidId : null;
                case "android.content.pm.PackageManager.getInstalledApplications":
                    return new AndroidJavaObject("java.util.List", AndroidDevice.installedApps.Select(p => (object)new AndroidJavaObject("android.content.pm.ApplicationInfo", p)).ToArray());
                case "java.util.List.size": return values.Count;
                case "java.util.List.get": return values[(int)args[0]];
                case "android.content.pm.ApplicationInfo.packageName": return values[0];
                case "android.net.Uri.parse": return new AndroidJavaObject("android.net.Uri", args[0]);
                case "android.content.Intent.setPackage": values.Add(args[0]); return this;
            }
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + member);
        }

        string Describe()
        {
            return string.Join(" ", values.Select(v => v is AndroidJavaObject o ? string.Join(" ", o.values) : v));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// In this stub a class object is the same as an instance, so static calls go through the
        /// same member switch.
        /// </summary>
        public AndroidJavaClass(string className) : base(className) { }
    }
}
