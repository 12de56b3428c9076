/*
 * Base for the app's activities, adding a loading overlay and keyboard hiding. Setting IsLoading
 * to true adds a full-screen black overlay with a centered large spinner to the view with id
 * mainLayout; false removes it. Both run on the UI thread, so the setter may be called from any
 * thread.
 */
using System;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Support.V7.App;

namespace MijnSportpaspoort.Droid.Views
{
	public abstract class BaseActivity : AppCompatActivity
	{
		private ProgressBar pBar;
		private RelativeLayout container;

		public bool IsLoading
		{
			set
			{
				if (value == true) this.showProgressDialog();
				else this.hideProgressDialog();
			}
        }

        /// <summary>
        /// Does nothing when no view has focus, since there is then no window token.
        /// </summary>
        public void HideKeyboard()
        {
			var inputManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
			var windowToken = this.CurrentFocus == null ? null : this.CurrentFocus.WindowToken;
			if (windowToken == null) return;
			inputManager.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);
		}

		private void showProgressDialog()
		{
			this.RunOnUiThread(() =>
			{
				// An overlay that already exists is kept, so repeated true settings do not stack
				// overlays.
				if (container != null) return;

				container = new RelativeLayout(this);
				// A clickable overlay consumes touches, blocking the views beneath it while
				// loading.
				container.Clickable = true;
				container.LayoutParameters = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, RelativeLayout.LayoutParams.MatchParent);
				container.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.black)));

				ViewGroup layout;

				// mainLayout may be a RelativeLayout or a FrameLayout. The typed lookup throws
				// InvalidCastException on a mismatch, so the FrameLayout lookup serves as the
				// fallback.
				try
				{
					layout = FindViewById<RelativeLayout>(Resource.Id.mainLayout);
				}
				catch(InvalidCastException)
				{
					layout = FindViewById<FrameLayout>(Resource.Id.mainLayout);
				}

				// The spinner gets 100 by 100 bounds, centered in the overlay.
				var containerParams = new RelativeLayout.LayoutParams(100, 100);
				containerParams.AddRule(LayoutRules.CenterInParent);
				layout.AddView(container, container.LayoutParameters);


				pBar = new ProgressBar(this, null, Android.Resource.Attribute.ProgressBarStyleLarge);
				pBar.Indeterminate = true;
				pBar.IndeterminateDrawable.SetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.primaryYellowColor)), PorterDuff.Mode.Multiply);
				pBar.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Android.Resource.Color.Transparent)));
				pBar.Visibility = ViewStates.Visible;
				container.AddView(pBar, containerParams);

			});
		}

		private void hideProgressDialog()
		{

			this.RunOnUiThread(() =>
			{
				// The null checks make hiding a no-op when no overlay is shown.
				if (pBar != null)
				{
					pBar.Visibility = ViewStates.Gone;
					pBar.Dispose();
					pBar = null;
				}

				if (container != null)
				{
					container.Visibility = ViewStates.Gone;
					((ViewGroup)container.Parent)?.RemoveView(container);
					container.Dispose();
					container = null;

				}

			});
		}
	}
}
