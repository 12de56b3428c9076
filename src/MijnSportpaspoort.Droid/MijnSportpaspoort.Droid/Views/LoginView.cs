/*
 * Login screen. Login_Click checks that both fields are filled and signs in through the user
 * service. Invalid credentials, other errors and a null user each get their own toast. After a
 * successful sign-in it downloads the avatar if the user has one, reschedules training reminders,
 * and opens MainActivity with the user's type. Two text links open the forgot-password and
 * create-account screens.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using MijnSportpaspoort.Services;
using System.Diagnostics;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Exceptions;
using MijnSportpaspoort.Droid.Views.EditAccount;


namespace MijnSportpaspoort.Droid.Views
{
    /// <summary>
    /// NoHistory keeps this screen off the back stack, so going back from the next screen does not
    /// return here.
    /// </summary>
    [Activity(Label = "Mijn Sportpaspoort", MainLauncher = false, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, NoHistory = true)]
    public class LoginView : BaseActivity
    {
        private readonly IUserService userService;
        private readonly Droid.Interfaces.INotificationService notificationService;
        private Button loginBtn;
        private TextView tvForgottenPassword;
        private TextView tvCreateAccount;

        /// <summary>
        /// The services are resolved from the container when the activity is constructed.
        /// </summary>
        public LoginView()
        {
            this.notificationService = DI.Container.GetInstance<Droid.Interfaces.INotificationService>();
            this.userService = DI.Container.GetInstance<IUserService>();
        }

        /// <summary>
        /// The field accessors look up the view each time. Reads return an empty string and writes
        /// do nothing if the view is missing.
        /// </summary>
        private string Username
        {
            get
            {
                var elem = FindViewById<EditText>(Resource.Id.etUsername);
                return elem != null ? elem.Text : string.Empty;
            }
            set
            {
                var elem = FindViewById<EditText>(Resource.Id.etUsername);
                if (elem != null)
                {
                    elem.Text = value;
                }
            }
        }

        private string Password
        {
            get
            {
                var elem = FindViewById<EditText>(Resource.Id.etPassword);
                return elem != null ? elem.Text : string.Empty;
            }
            set
            {
                var elem = FindViewById<EditText>(Resource.Id.etPassword);
                if (elem != null)
                {
                    elem.Text = value;
                }
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.activity_login);

            loginBtn = FindViewById<Button>(Resource.Id.btnLogin);
            tvForgottenPassword = FindViewById<TextView>(Resource.Id.tvForgottenPassword);
            tvCreateAccount = FindViewById<TextView>(Resource.Id.tvCreateAccount);

            loginBtn.Click += Login_Click;
            tvForgottenPassword.Click += (sender, args) => this.StartActivity(typeof(ForgotPasswordActivity));
            tvCreateAccount.Click += (sender, args) => this.StartActivity(typeof(MijnSportpaspoort.Droid.Views.EditAccount.EditAccountActivity));
        }

        private async void Login_Click(object sender, EventArgs e)
        {
            // The overlay is shown before validation, so each early return below clears it again.
            IsLoading = true;
            if (String.IsNullOrWhiteSpace(this.Username) || String.IsNullOrWhiteSpace(this.Password))
            {
                Toast.MakeText(this, "Gebruikersnaam of wachtwoord niet ingevuld", ToastLength.Short).Show();
                IsLoading = false;
                return;
            }

            Store.Models.User user;
            try
            {
                user = await this.userService.Login(Username, Password);
            }
            catch (InvalidCredentialsException)
            {
                Toast.MakeText(this, "Gebruikersnaam of wachtwoord onjuist", ToastLength.Short).Show();
                IsLoading = false;
                return;
            }
            catch (Exception)
            {
                Toast.MakeText(this, "Het is nu niet mogelijk om in te loggen. Probeer het later nog eens.", ToastLength.Short).Show();
                IsLoading = false;
                return;
            }

            // The overlay is cleared before the null check, so that branch leaves no overlay
            // behind.
            IsLoading = false;
            if (user == null)
            {
                Toast.MakeText(this, "Het is niet gelukt om in te loggen. Probeer het later nog eens.", ToastLength.Short).Show();
                return;
            }

            // Failures in the avatar download or reminder rescheduling are swallowed, so a problem
            // there does not stop the user from entering the app.
            try
            {
                if (user.HasAvatar) await this.userService.DownloadAvatar();
                await this.notificationService.ResetNotifications(this);
            }
            catch (Exception)
            {
            }

            var intent = new Intent();
            intent.SetClass(this, typeof(MainActivity));
            // The user's type is passed to MainActivity under the key "fragment".
            intent.PutExtra("fragment", user.Type);
            // Start the next activity
            this.StartActivity(intent);
        }
    }
}
