// Stand-in host: the UI thread, the activity stack, dialogs and toasts, and the commands the Device and the tests give.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Provider;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    public static partial class AndroidHost
    {
        sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => AndroidHost.Post(() => d(state), 0);

            public override void Send(SendOrPostCallback d, object state) => OnUi(() => { d(state); return 0; });

            public override void OperationStarted() => Count(1);

            public override void OperationCompleted() => Count(-1);

            public override SynchronizationContext CreateCopy() => this;
        }

        static readonly object gate = new object();
        static readonly List<(DateTime Due, Action Action)> queue = new List<(DateTime, Action)>();
        static readonly List<Activity> activities = new List<Activity>();
        static readonly Thread thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
        static int operations;
        static bool busy;
        static DateTime lastWork;
        static Exception failure;

        internal static readonly List<Dialog> OpenDialogs = new List<Dialog>();

        static AndroidHost()
        {
            thread.Start();
        }

        public static Activity TopActivity => activities.LastOrDefault();
        public static string CameraPicture { get; set; }
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static List<string> Toasts { get; } = new List<string>();
        public static List<DialogInfo> Dialogs => OnUi(() => ActivityDialogs.Select(d => d.Info).ToList());

        static IEnumerable<Dialog> ActivityDialogs => OpenDialogs.Where(d => d.Context == TopActivity);

        static void Count(int delta)
        {
            lock (gate)
            {
                operations = Math.Max(0, operations + delta);
                lastWork = DateTime.Now;
            }
        }

        internal static void Post(Action action, long delayMillis)
        {
            lock (gate)
            {
                queue.Add((DateTime.Now.AddMilliseconds(delayMillis), action));
                Monitor.PulseAll(gate);
            }
        }

        internal static void RunOnUiThread(Action action)
        {
            if (Thread.CurrentThread == thread)
            {
                action();
            }
            else
            {
                Post(action, 0);
            }
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            while (true)
            {
                Action action;
                lock (gate)
                {
                    int next;
                    // Takes the first entry in posting order whose time has come, not the one due
                    // earliest as Android's looper does; the 10 ms wait bounds how late a delayed
                    // entry runs.
                    while ((next = queue.FindIndex(q => q.Due <= DateTime.Now)) < 0)
                    {
                        Monitor.Wait(gate, 10);
                    }
                    action = queue[next].Action;
                    queue.RemoveAt(next);
                    busy = true;
                }
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    lock (gate)
                    {
                        // An exception does not end the app as on Android: the first one is kept,
                        // later ones are dropped, and WaitIdle rethrows it.
                        failure = failure ?? e;
                    }
                }
                lock (gate)
                {
                    busy = false;
                    lastWork = DateTime.Now;
                }
            }
        }

        static T OnUi<T>(Func<T> f)
        {
            if (Thread.CurrentThread == thread)
            {
                return f();
            }
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        result = f();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                }, 0);
                if (!done.Wait(TimeSpan.FromSeconds(20)))
                {
                    throw new TimeoutException("The UI thread did not answer within 20 s");
                }
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return result;
        }

        public static void WaitIdle()
        {
            var end = DateTime.Now.AddSeconds(20);
            while (true)
            {
                lock (gate)
                {
                    if (failure != null)
                    {
                        var e = failure;
                        failure = null;
                        ExceptionDispatchInfo.Capture(e).Throw();
                    }
                    if (queue.Count == 0 && !busy && operations == 0 && (DateTime.Now - lastWork).TotalMilliseconds > 500)
                    {
                        return;
                    }
                    if (DateTime.Now > end)
                    {
                        throw new TimeoutException($"The app did not become idle within 20 s ({queue.Count} queued, {operations} async operations running)");
                    }
                }
                Thread.Sleep(20);
            }
        }

        public static void Run(Action action)
        {
            if (Thread.CurrentThread == thread)
            {
                action();
                return;
            }
            Post(action, 0);
            WaitIdle();
        }

        public static T Run<T>(Func<T> f)
        {
            T result = default;
            Run(() => { result = f(); });
            return result;
        }

        public static void Start(Type activityType)
        {
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
            Run(() => StartActivity(new Intent(Application.Context, activityType), null, -1));
        }

        internal static void StartActivity(Intent intent, Fragment requester, int requestCode)
        {
            // View intents open nothing; the URL is only recorded.
            if (intent.Action == Intent.ActionView)
            {
                OpenedUrls.Add(intent.Data?.ToString());
                return;
            }
            if (intent.Action == MediaStore.ActionImageCapture)
            {
                // No camera starts: the picture file set by the test is copied to the requested
                // output path, and the requester always gets Ok with no data.
                System.IO.File.Copy(CameraPicture, ((Android.Net.Uri)intent.Extras[MediaStore.ExtraOutput]).Path, true);
                Post(() => requester.OnActivityResult(requestCode, (int)Result.Ok, null), 0);
                return;
            }
            var type = intent.Component ?? throw new InvalidOperationException("No activity answers intent " + intent.Action);
            Post(() =>
            {
                var from = TopActivity;
                if (from != null && from.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    Finish(from);
                }
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = intent;
                activity.Requester = requester;
                activity.RequestCode = requestCode;
                activities.Add(activity);
                activity.Create();
            }, 0);
        }

        internal static void Finish(Activity activity)
        {
            if (!activities.Remove(activity))
            {
                return;
            }
            OpenDialogs.RemoveAll(d => d.Context == activity);
            if (activity.Requester != null)
            {
                // The requester always gets Canceled with no data, while Android would deliver the
                // result the activity set, which is Canceled only by default.
                Post(() => activity.Requester.OnActivityResult(activity.RequestCode, (int)Result.Canceled, null), 0);
            }
        }

        internal static void ShowDialog(Dialog dialog)
        {
            if (!OpenDialogs.Contains(dialog))
            {
                OpenDialogs.Add(dialog);
            }
        }

        static View Search(View view, string idName)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return null;
            }
            if (view.Id != 0 && ResourceTable.Name(view.Id) == idName)
            {
                return view;
            }
            return (view as ViewGroup)?.Children.Select(c => Search(c, idName)).FirstOrDefault(v => v != null);
        }

        static View FindView(string idName) => Search(ActivityDialogs.LastOrDefault()?.View, idName) ?? Search(TopActivity?.Content, idName);

        static View Need(string idName)
        {
            var view = FindView(idName) ?? throw new InvalidOperationException("No visible view " + idName);
            var dialog = ActivityDialogs.LastOrDefault();
            if (dialog != null && Search(dialog.View, idName) == null)
            {
                throw new InvalidOperationException($"A dialog is open ('{dialog.Info.Title}'): {idName} takes no taps");
            }
            return view;
        }

        static Dialog TopDialog => ActivityDialogs.LastOrDefault() ?? throw new InvalidOperationException("No dialog is open");

        public static View Find(string idName) => OnUi(() => FindView(idName));

        public static void Tap(string idName) => Run(() =>
        {
            var view = Need(idName);
            if (!view.Enabled)
            {
                throw new InvalidOperationException(idName + " is disabled");
            }
            view.PerformClick();
        });

        public static void Type(string idName, string text) => Run(() =>
        {
            var view = (TextView)Need(idName);
            view.RequestFocus();
            view.Text = text;
        });

        public static void Item(string idName, int n) => Run(() =>
        {
            var view = (ViewGroup)Need(idName);
            if (n >= view.ChildCount)
            {
                throw new InvalidOperationException($"{idName} has {view.ChildCount} items");
            }
            if (view is AbsListView list)
            {
                list.PerformItemClick(n);
            }
            else
            {
                view.GetChildAt(n).PerformClick();
            }
        });

        public static void Dialog(string text) => Run(() => TopDialog.Press(text));

        public static void Pick(string value) => Run(() => TopDialog.Pick(value));

        public static void Back() => Run(() =>
        {
            var dialog = ActivityDialogs.LastOrDefault();
            if (dialog == null)
            {
                TopActivity?.OnBackPressed();
            }
            else if (dialog.Cancelable)
            {
                dialog.Dismiss();
            }
        });

        public static List<string> TakeToasts() => OnUi(() =>
        {
            var toasts = Toasts.ToList();
            Toasts.Clear();
            return toasts;
        });

        public static void Reset()
        {
            lock (gate)
            {
                queue.Clear();
                operations = 0;
                failure = null;
            }
            Run(() =>
            {
                activities.Clear();
                OpenDialogs.Clear();
                Toasts.Clear();
                OpenedUrls.Clear();
                CameraPicture = null;
                ResetSystem();
            });
        }

        internal static string Texts(View view)
        {
            IEnumerable<string> All(View v) => v.Visibility != ViewStates.Visible ? Enumerable.Empty<string>()
                : v is TextView t ? new[] { t.Text } : (v as ViewGroup)?.Children.SelectMany(All) ?? Enumerable.Empty<string>();
            return string.Join(" | ", All(view).Where(t => t.Length > 0));
        }

        public static string Screen() => OnUi(() =>
        {
            var s = new StringBuilder();
            s.AppendLine(TopActivity?.GetType().Name ?? "(no activity)");
            TopActivity?.Content.Children.ForEach(c => Render(s, c, 1));
            foreach (var dialog in ActivityDialogs)
            {
                s.AppendLine("[dialog] " + dialog.Info.Title);
                if (dialog.Info.Message != null)
                {
                    s.AppendLine("  " + dialog.Info.Message);
                }
                if (dialog.View != null)
                {
                    Render(s, dialog.View, 1);
                }
                dialog.Info.Items.ForEach(i => s.AppendLine("  * " + i));
                if (dialog.Info.Buttons.Count > 0)
                {
                    s.AppendLine("  " + string.Join(" ", dialog.Info.Buttons.Select(b => "[" + b + "]")));
                }
            }
            Toasts.ForEach(t => s.AppendLine("[toast] " + t));
            Notifications.ForEach(n => s.AppendLine($"[notification] {n.Title}: {n.Text}"));
            OpenedUrls.ForEach(u => s.AppendLine("[opened] " + u));
            return s.ToString();
        });

        static void Render(StringBuilder s, View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }
            var indent = new string(' ', depth * 2);
            var text = view is CompoundButton c ? $"{(c.Text.Length > 0 ? $" \"{c.Text}\"" : "")} [{(c.Checked ? "x" : " ")}]"
                : view is TextView t ? (t.Text.Length > 0 ? $" \"{t.Text}\"" : t.Hint != null ? $" ({t.Hint})" : "")
                : view is ImageView i && i.Drawable != null ? $" <{i.Drawable}>"
                : view.LayoutParameters?.Height >= 0 ? $" height={view.LayoutParameters.Height}" : "";
            s.AppendLine($"{indent}{(view.Id != 0 ? ResourceTable.Name(view.Id) ?? "-" : "-")} {view.GetType().Name}{text}{(view.Enabled ? "" : " (disabled)")}");
            if (view is AbsListView || view is RecyclerView)
            {
                var items = ((ViewGroup)view).Children;
                for (int n = 0; n < items.Count; n++)
                {
                    s.AppendLine($"{indent}  {n}: {Texts(items[n])}");
                }
            }
            else
            {
                (view as ViewGroup)?.Children.ForEach(child => Render(s, child, depth + 1));
            }
        }
    }
}
