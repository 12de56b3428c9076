/*
 * Places a full-screen progress overlay over a root view group and blocks input while it is shown.
 * Display disables text fields and buttons, makes the window untouchable and adds the overlay;
 * Hide reverses both and removes it. Both run their work on the UI thread, and the finalizer also
 * calls Hide. Validators, in the same file, hold simple checks for form input.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace MijnSportpaspoort.Droid.Helpers
{
    public class LoaderView
    {
        public string Message = "";

        /// <summary>
        /// The container that receives the overlay and whose controls are enabled or disabled.
        /// </summary>
        private ViewGroup Root;

        private Android.App.Activity Activity;

        /// <summary>
        /// Built lazily on first Display and cleared on Hide, so a later Display builds a fresh
        /// overlay.
        /// </summary>
        private RelativeLayout Loader;

        public EventHandler OnCancel;

        public LoaderView(Android.App.Activity rootActivity, ViewGroup rootView)
        {
            Activity = rootActivity;
            Root = rootView;
        }

        ~LoaderView()
        {
            Hide();
        }

        public void Display()
        {
            Activity.RunOnUiThread(() =>
            {
                SetScreenEnabled(false);
                RelativeLayout loader = this.GetLoader();
                loader.Visibility = ViewStates.Visible;
                this.Root.AddView(loader, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
                loader.RequestFocus();
            });
        }

        public void Hide()
        {
            Activity.RunOnUiThread(() =>
            {
                // Controls are re-enabled even when no overlay was ever added.
                SetScreenEnabled();

                if (this.Loader == null)
                {
                    return;
                }
                try
                {
                    this.Root.RemoveView(this.Loader);
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Cleared even if removal throws, so the next Display starts over with a new
                    // overlay.
                    this.Loader = null;
                }
            });
        }

        private void SetScreenEnabled(bool enabled = true)
        {
                EnableControls(Root, enabled);

                if (!enabled)
                {
                    // With NotTouchable set, the window ignores touches until Hide clears the
                    // flag.
                    Activity?.Window?.SetFlags(WindowManagerFlags.NotTouchable, WindowManagerFlags.NotTouchable);
                    return;
                }
                Activity?.Window?.ClearFlags(WindowManagerFlags.NotTouchable);
        }

        private void EnableControls(ViewGroup view, bool enabled = true)
        {
            try
            {
                for (var i = 0; i < view.ChildCount; i++)
                {
                    var child = view.GetChildAt(i);

                    // The overlay is skipped so that it is never disabled itself.
                    if (child.Equals(Loader))
                    {
                        continue;
                    }
                    // Only EditText and Button are toggled, and only RelativeLayout, ScrollView
                    // and LinearLayout are descended into. Controls inside other containers keep
                    // their state.
                    if (child is EditText || child is Button)
                    {
                        child.Enabled = enabled;
                    }
                    else if (child is RelativeLayout || child is ScrollView || child is LinearLayout)
                    {
                        this.EnableControls(child as ViewGroup, enabled);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private RelativeLayout GetLoader()
        {
            if (this.Loader == null)
            {
                this.BuildLoader();
            }
            return this.Loader;
        }

        private void BuildLoader()
        {
            this.Loader = new RelativeLayout(this.Activity);
            this.Loader.SetBackgroundColor(this.Activity.Resources.GetColor(Resource.Color.overlay, null));
            // Being clickable with an empty handler lets the overlay consume taps meant for views
            // beneath it.
            this.Loader.Clickable = true;
            this.Loader.Click += delegate (object sender, EventArgs e) { };
            this.Loader.SetGravity(GravityFlags.Center);

            this.BuildProgressBar();
        }

        private ProgressBar BuildProgressBar()
        {
            ProgressBar progressBar = new ProgressBar(this.Activity);
            progressBar.Indeterminate = true;
            progressBar.SetBackgroundColor(Color.Transparent);
            // The spinner is tinted with the overlay colour using Multiply.
            progressBar.IndeterminateDrawable.SetColorFilter(this.Activity.Resources.GetColor(Resource.Color.overlay, null), PorterDuff.Mode.Multiply);
            progressBar.LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            this.Loader.AddView(progressBar);
            return progressBar;
        }
    }

    public class Validators
    {
        /// <summary>
        /// Whitespace-only text counts as empty.
        /// </summary>
        public static bool NotEmpty(string value) => !string.IsNullOrWhiteSpace(value);

        public static bool Email(string value)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(value);
                // The parsed address must equal the input exactly, so a form such as a display
                // name followed by an address in angle brackets is rejected.
                return addr.Address == value;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Requires at least six characters and expects a non-null string.
        /// </summary>
        public static bool Password(string value) => value.Length > 5;
    }
}
