/*
 * Fragment that only inflates a fixed layout, passing false so the view is not attached to the
 * container here. DI gives a new instance on every resolve.
 */
using Android.OS;
using Android.Views;

namespace MijnSportpaspoort.Droid.Views.Fragments
{
    /// <summary>
    /// Explains the EMI score.
    /// </summary>
    class AboutRpe : Android.Support.V4.App.Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_about_rpe, container, false);
        }
    }
}
