// Stand-in for Android.Content.BroadcastReceiver, its attributes and ComponentName.
using System;

namespace Android.Content
{
    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);

        public PendingResult GoAsync() => new PendingResult();

        // The host keeps the app running, so there is nothing to hold until Finish.
        public class PendingResult
        {
            public void Finish()
            {
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    public class ComponentName
    {
        /// <summary>
        /// The context is ignored and no package is kept, unlike Android's ComponentName, which
        /// also records the package name.
        /// </summary>
        public ComponentName(Context pkg, string cls)
        {
            ClassName = cls;
        }

        public string ClassName { get; }
    }
}
