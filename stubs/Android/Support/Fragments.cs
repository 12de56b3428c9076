// Stand-in for Android.Support.V4.App fragments: transactions run on the UI thread and call the lifecycle methods in order.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        internal int ContainerId;

        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public View View { get; internal set; }
        public Resources Resources => Activity.Resources;

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public void RequestPermissions(string[] permissions, int requestCode) => Activity.RequestPermissions(permissions, requestCode);

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        public void StartActivityForResult(Intent intent, int requestCode) => AndroidHost.StartActivity(intent, this, requestCode);
    }

    public class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        /// <summary>
        /// Shows the dialog at once, ignores the tag and never calls OnCreateView, whereas Android
        /// adds the fragment through a transaction.
        /// </summary>
        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.Owner;
            OnCreate(null);
            Dialog = OnCreateDialog(null);
            Dialog.Show();
        }

        public void Dismiss() => Dialog?.Dismiss();
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(this);
        }

        public FragmentManager SupportFragmentManager { get; }
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly FragmentActivity Owner;
        internal readonly List<Fragment> Added = new List<Fragment>();

        internal FragmentManager(FragmentActivity owner)
        {
            Owner = owner;
        }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        internal void Attach(int containerId, Fragment fragment)
        {
            var container = Owner.FindViewById<ViewGroup>(containerId) ?? throw new System.InvalidOperationException($"No view found for id {containerId:x} for {fragment.GetType().Name}");
            fragment.Activity = Owner;
            fragment.ContainerId = containerId;
            Added.Add(fragment);
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(Owner.LayoutInflater, container, null);
            if (fragment.View != null)
            {
                container.AddView(fragment.View);
            }
            fragment.OnActivityCreated(null);
        }

        internal void Detach(Fragment fragment)
        {
            Added.Remove(fragment);
            // Only the view is removed, whereas Android also takes a replaced fragment through its
            // pause, stop and destroy callbacks.
            fragment.View?.ParentGroup?.RemoveView(fragment.View);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<(int Container, Fragment Fragment)> replaces = new List<(int, Fragment)>();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            replaces.Add((containerViewId, fragment));
            return this;
        }

        public int Commit()
        {
            AndroidHost.Post(Execute, 0);
            // Always 0, whereas Android returns a negative number unless the transaction was added
            // to the back stack.
            return 0;
        }

        void Execute()
        {
            foreach (var (container, fragment) in replaces)
            {
                foreach (var old in manager.Added.Where(f => f.ContainerId == container).ToList())
                {
                    manager.Detach(old);
                }
                manager.Attach(container, fragment);
            }
        }
    }
}
