/*
 * Hides the soft keyboard for the view that has focus in the given activity; with no focused view
 * it does nothing.
 */
using Android.Content;
using Android.Views.InputMethods;

namespace MijnSportpaspoort.Droid.Helpers
{
    public static class Keyboard
    {
        public static void Hide(Android.App.Activity Activity)
        {
            if (Activity.CurrentFocus != null)
            {
                InputMethodManager inputManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }
    }
}
