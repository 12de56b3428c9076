// Stand-in for Android.App.Service, IntentService and the [Service] attribute.
using System;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public enum StartCommandResult
    {
        NotSticky = 2
    }

    [Flags]
    public enum StartCommandFlags
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public string Permission { get; set; }
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public abstract class Service : ContextWrapper
    {
        public abstract IBinder OnBind(Intent intent);

        /// <summary>
        /// Returns NotSticky, while Android's default returns START_STICKY.
        /// </summary>
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.NotSticky;
        }
    }

    public abstract class IntentService : Service
    {
        protected abstract void OnHandleIntent(Intent intent);

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }
}
