/*
 * Screen where a user requests a password reset link by e-mail. The reset button checks that an
 * address was entered and calls the user service. A failure shows a toast; success shows a
 * confirmation dialog whose OK returns to the login screen. IsLoading shows the overlay while the
 * request runs.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Droid.Helpers;
using System;

namespace MijnSportpaspoort.Droid.Views
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ForgotPasswordActivity : BaseActivity
    {
        private readonly IUserService userService;

        public ForgotPasswordActivity()
        {
            this.userService = DI.Container.GetInstance<IUserService>();
        }

        /// <summary>
        /// Read from the field on every access; returns an empty string if the layout has no
        /// etEmail view.
        /// </summary>
        private string Email
        {
            get
            {
                var elem = FindViewById<EditText>(Resource.Id.etEmail);
                return elem != null ? elem.Text : string.Empty;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.activity_forgot_password);

            FindViewById<Button>(Resource.Id.btnReset).Click += ForgotPasswordClick;
        }

        /// <summary>
        /// Back starts the login screen instead of just finishing this activity.
        /// </summary>
        public override void OnBackPressed()
        {
            this.StartActivity(typeof(LoginView));
        }

        async void ForgotPasswordClick(object sender, EventArgs e)
        {
            Keyboard.Hide(this);
            IsLoading = true;

            // Empty or whitespace input stops before any request is sent, clearing the loading
            // overlay first.
            if (string.IsNullOrWhiteSpace(this.Email))
            {
                Toast.MakeText(this, "E-mail adres niet ingevuld", ToastLength.Short).Show();
                IsLoading = false;
                return;
            }

            try
            {
                // A false result is turned into an exception, so it shares the failure toast with
                // thrown errors.
                if (!await this.userService.ForgotPassword(this.Email))
                {
                    throw new Exception("The password reset was not requested");
                }
            }
            catch (Exception)
            {
               Toast.MakeText(this, "Er is iets mis gegaan bij het aanvragen van het nieuwe wachtwoord. Probeer het later opnieuw.", ToastLength.Short).Show();
               IsLoading = false;
               return;
            }

            // The dialog's callback goes through OnBackPressed, so confirming leads back to the
            // login screen.
            AlertDialogHelper.ShowConfirmDialog(this, "Nieuw wachtwoord aangevraagd", $"U ontvangt binnenkort een link in uw e-mail waarmee u een nieuw wachtwoord kunt instellen.", DialogType.Info, () =>
            {
                this.OnBackPressed();
            });
            IsLoading = false;
        }
    }
}
