/*
 * Fragment for reporting an injury. It reads a can-play switch and a description, then calls the
 * injury service while MainActivity shows loading. A success or an already-reported injury both
 * return to the profile. Any other error leaves the fragment open for a retry.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using MijnSportpaspoort.Droid.Helpers;
using MijnSportpaspoort.Exceptions;
using MijnSportpaspoort.Interfaces.Services;

namespace MijnSportpaspoort.Droid.Views.Fragments
{
    /// <summary>
    /// Lets the player report an injury.
    /// </summary>
    class AddInjury : Android.Support.V4.App.Fragment
    {
        private readonly IInjuryService injuryService;
        private Switch swCanPlay;
        private EditText etDescription;

        /// <summary>
        /// The container supplies the service, since this type is registered through
        /// RegisterFragment.
        /// </summary>
        public AddInjury(IInjuryService injuryService)
        {
            this.injuryService = injuryService;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_add_injury, container, false);
            // These fields are set here and read in the click handler, so the button cannot fire
            // before the view exists.
            swCanPlay = view.FindViewById<Switch>(Resource.Id.swCanPlay);
            etDescription = view.FindViewById<EditText>(Resource.Id.etDescription);
            view.FindViewById<Button>(Resource.Id.btnSubmit).Click += BtnSubmit_Click;
            return view;
        }

        private async void BtnSubmit_Click(object sender, EventArgs e)
        {
            Keyboard.Hide(Activity);
            // Assumes the fragment is hosted by MainActivity; any other host throws
            // InvalidCastException here.
            var activity = (MainActivity)Activity;
            activity.IsLoading = true;
            try
            {
                await injuryService.ReportInjury(swCanPlay.Checked, etDescription.Text);
                Toast.MakeText(activity, "Uw blessure is gemeld.", ToastLength.Short).Show();
            }
            catch (UserAlreadyHasInjury)
            {
                Toast.MakeText(activity, "U heeft al een blessure gemeld.", ToastLength.Short).Show();
            }
            catch (Exception)
            {
                AlertDialogHelper.ShowConfirmDialog(activity, "Fout",
                    "Er is iets mis gegaan bij het melden van uw blessure. Probeer het opnieuw", DialogType.Alert);
                // Skips OnBackPressed, so the user stays on the form with their input intact.
                return;
            }
            finally
            {
                // Runs on every path, including the early return, so the loading state always
                // clears.
                activity.IsLoading = false;
            }

            // On MainActivity this loads PlayerProfile again, because the current fragment is not
            // a profile.
            activity.OnBackPressed();
        }
    }
}
