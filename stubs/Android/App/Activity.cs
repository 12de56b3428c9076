// Stand-in for Android.App.Activity and Application: activities live on the host's stack (see AndroidHost).
using System;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    public class Application : ContextWrapper
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : ContextWrapper
    {
        internal readonly FrameLayout Content;
        internal Android.Support.V4.App.Fragment Requester;
        internal int RequestCode;

        public Activity()
        {
            Content = new FrameLayout(this);
        }

        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        public View CurrentFocus { get; internal set; }
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        internal void Create() => OnCreate(null);

        public void SetContentView(int layoutResID)
        {
            Content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Content, true);
        }

        public void SetContentView(View view)
        {
            Content.RemoveAllViews();
            Content.AddView(view);
        }

        public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);

        public void RunOnUiThread(Action action) => AndroidHost.RunOnUiThread(action);

        public void Finish() => AndroidHost.Finish(this);

        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// Always reports Granted, unlike Android, which reports whether the app actually holds the
        /// permission.
        /// </summary>
        public Permission CheckSelfPermission(string permission) => Permission.Granted;

        /// <summary>
        /// Does nothing here: no prompt appears and no permission result is ever sent back, unlike
        /// Android.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
        }

        public Java.IO.File GetExternalFilesDir(string type)
        {
            var path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "external", type);
            System.IO.Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}
