// Stand-in for Android.Content: contexts, intents and dialog callbacks; activities start through the host.
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Views.InputMethods;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string AlarmService = "alarm";
        public const string JobSchedulerService = "jobscheduler";

        public Resources Resources => Resources.Instance;
        public string PackageName => "nl.example.sportpaspoort";
        public PackageManager PackageManager { get; } = new PackageManager();

        public object GetSystemService(string name)
        {
            return name == InputMethodService ? new InputMethodManager() : AndroidHost.GetSystemService(name);
        }

        public Drawable GetDrawable(int id) => Resources.GetDrawable(id);

        public void StartActivity(Intent intent)
        {
            AndroidHost.StartActivity(intent, null, 0);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }
    }

    public class ContextWrapper : Context
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        SingleTop = 0x20000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";

        internal readonly Dictionary<string, object> Extras = new Dictionary<string, object>();
        internal Type Component;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public string Action { get; }
        public Android.Net.Uri Data { get; }

        public Intent SetClass(Context packageContext, Type type)
        {
            Component = type;
            return this;
        }

        /// <summary>
        /// Flags are ignored here, so SingleTop does not reuse an activity already on top.
        /// </summary>
        public Intent SetFlags(ActivityFlags flags) => this;

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, Android.Net.Uri value) => Put(name, value);

        Intent Put(string name, object value)
        {
            Extras[name] = value;
            return this;
        }

        public bool HasExtra(string name) => Extras.ContainsKey(name);
        public int GetIntExtra(string name, int defaultValue) => Extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => Extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;

        /// <summary>
        /// Gives null only for an image capture when no camera picture is set; any other intent
        /// resolves, even one no activity handles, where Android would give null.
        /// </summary>
        public ComponentName ResolveActivity(PackageManager pm)
        {
            return Action == Android.Provider.MediaStore.ActionImageCapture && AndroidHost.CameraPicture == null ? null : new ComponentName(null, Component?.FullName ?? Action);
        }
    }
}

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
    }
}
