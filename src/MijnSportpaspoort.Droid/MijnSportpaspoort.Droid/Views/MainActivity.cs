/*
 * The launcher activity. It creates the notification channel and checks for a stored user, sending
 * users without one to LoginView. It then refreshes data for the user's type, registers
 * notifications with itself as context, and shows the profile. Other screens are fragments swapped
 * into flFragment. Pressing back from any of them returns to the profile, and pressing back from
 * the profile leaves the activity.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using MijnSportpaspoort.Droid.Interfaces;
using MijnSportpaspoort.Droid.Views.Fragments;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Droid.Views
{
    [Activity(Label = "Mijn Sportpaspoort", MainLauncher = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MainActivity : BaseActivity
    {
        private readonly IUserService userService;
        private readonly IRpeService rpeService;
        private readonly INotificationService notificationService;
        private Android.Support.V4.App.Fragment currentFragment;

        /// <summary>
        /// Android builds activities through a parameterless constructor, so the dependencies are
        /// resolved from the container here instead.
        /// </summary>
        public MainActivity()
        {
            userService = DI.Container.GetInstance<IUserService>();
            rpeService = DI.Container.GetInstance<IRpeService>();
            notificationService = DI.Container.GetInstance<INotificationService>();
        }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_main);

            notificationService.CreateChannel(this);
            // Clears the notification that belongs to the intent that started this activity.
            notificationService.RemoveNotification(this, Intent);

            User user = await userService.CurrentUser();
            if (user == null)
            {
                StartActivity(typeof(LoginView));
                // Finishing stops the back button from returning from the login screen to this
                // empty activity.
                Finish();
                return;
            }

            IsLoading = true;
            // Refresh failures are swallowed inside RefreshData, so startup always continues to
            // the profile.
            await RefreshData(user);
            IsLoading = false;

            var application = DI.Container.GetInstance<ISharedAndroidApplication>();
            // The context must be set before RegisterNotifications, which runs right after.
            application.Context = this;
            await application.RegisterNotifications();

            LoadFragment(DI.Container.GetInstance<PlayerProfile>());
        }

        private async Task RefreshData(User user)
        {
            try
            {
                await userService.RefreshData();
                // An exact, case-sensitive match: only "trainer" takes this branch; every other
                // value is treated as a player.
                if (user.Type == "trainer")
                {
                    await rpeService.RefreshTeamStressData();
                }
                else
                {
                    // For players, the score data is refreshed before the player stress data.
                    await rpeService.RefreshData();
                    await rpeService.RefreshPlayerStressData();
                }
            }
            catch (Exception)
            {
            }
        }

        public void LoadFragment(Android.Support.V4.App.Fragment fragment)
        {
            currentFragment = fragment;
            // The transaction is not added to the back stack. Back navigation comes only from the
            // OnBackPressed override below.
            SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.flFragment, fragment)
                .Commit();
        }

        public override void OnBackPressed()
        {
            // Only the profile hands back to the default behaviour, which leaves the activity.
            if (currentFragment is PlayerProfile)
            {
                base.OnBackPressed();
                return;
            }

            // From any other fragment, back loads a new profile instance instead of popping a
            // stack.
            LoadFragment(DI.Container.GetInstance<PlayerProfile>());
        }
    }
}
