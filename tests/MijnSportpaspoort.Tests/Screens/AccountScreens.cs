/*
 * Walks the account screens through the hosted Android UI by tapping views and answering dialogs
 * by their IDs and texts: login, password reset, registering a player and a trainer, editing the
 * profile, accepting conditions, setting an avatar from the camera and logging out. Assertions
 * read toasts, dialogs, the top activity and screen text. Where the UI is not enough, they also
 * read the user service and the RPE repository.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using MijnSportpaspoort.Droid;
using MijnSportpaspoort.Droid.Helpers;
using MijnSportpaspoort.Droid.Views;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Interfaces.Services;
using SkiaSharp;
using Xunit;

namespace MijnSportpaspoort.Tests.Screens
{
    public class AccountScreens : ScreenTest
    {
        public AccountScreens(AppFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void LogIn()
        {
            AndroidHost.Start(typeof(MainActivity));
            // An empty form and a wrong password each produce their own toast.
            AndroidHost.Tap("btnLogin");
            Assert.Contains("Gebruikersnaam of wachtwoord niet ingevuld", AndroidHost.TakeToasts());
            AndroidHost.Type("etUsername", "speler@example.nl");
            AndroidHost.Type("etPassword", "fout");
            AndroidHost.Tap("btnLogin");
            Assert.Contains("Gebruikersnaam of wachtwoord onjuist", AndroidHost.TakeToasts());

            AndroidHost.Type("etPassword", "welkom123");
            AndroidHost.Tap("btnLogin");

            // A successful login stays on MainActivity, which now shows the player's name, team,
            // physio practice, advice and a WEEK label, and has no tvNoRpeData view.
            Assert.IsType<MainActivity>(AndroidHost.TopActivity);
            Assert.Equal("Sam Speler", Text("tvUserName"));
            var screen = AndroidHost.Screen();
            Assert.Contains("JO19-1", screen);
            Assert.Contains("Fysio Centrum", screen);
            Assert.NotEmpty(Text("adviceLabel"));
            Assert.Contains("WEEK ", screen);
            Assert.Null(AndroidHost.Find("tvNoRpeData"));
        }

        [Fact]
        public void ForgotPassword()
        {
            AndroidHost.Start(typeof(MainActivity));
            AndroidHost.Tap("tvForgottenPassword");
            // An address without @ fails with an error toast and no dialog.
            AndroidHost.Type("etEmail", "speler.example.nl");
            AndroidHost.Tap("btnReset");
            Assert.Contains("Er is iets mis gegaan bij het aanvragen van het nieuwe wachtwoord. Probeer het later opnieuw.", AndroidHost.TakeToasts());
            Assert.Empty(AndroidHost.Dialogs);
            AndroidHost.Type("etEmail", "speler@example.nl");
            AndroidHost.Tap("btnReset");
            Assert.Equal("Nieuw wachtwoord aangevraagd", AndroidHost.Dialogs.Single().Title);
            AndroidHost.Dialog("OK");
            Assert.IsType<LoginView>(AndroidHost.TopActivity);
        }

        [Fact]
        public void RegisterPlayer()
        {
            AndroidHost.Start(typeof(MainActivity));
            AndroidHost.Tap("tvCreateAccount");
            FillAccount("speler2@example.nl", "JO19-1");
            AndroidHost.Tap("btnSubmit");
            // Submitting without a trainer is refused, so the trainer picker is filled in
            // afterwards.
            Assert.Contains("Selecteer een trainer", AndroidHost.TakeToasts());
            AndroidHost.Tap("tvTrainers");
            AndroidHost.Dialog("Tom Trainer");
            AndroidHost.Tap("btnSubmit");
            AndroidHost.Dialog("OK");
            Assert.IsType<LoginView>(AndroidHost.TopActivity);
        }

        [Fact]
        public void RegisterTrainer()
        {
            AndroidHost.Start(typeof(MainActivity));
            AndroidHost.Tap("tvCreateAccount");
            // Switches the form to trainer registration, which brings up the training-day controls
            // used below.
            AndroidHost.Tap("tvTrainer");
            FillAccount("trainer3@example.nl", "JO17-2");
            // Adds a Wednesday training from 18:00 to 19:30 and checks that it appears in the list
            // before submitting.
            AndroidHost.Tap("ivAddTraining");
            AndroidHost.Tap("tvDay");
            AndroidHost.Dialog("Woensdag");
            AndroidHost.Tap("tvBegin");
            AndroidHost.Pick("18:00");
            AndroidHost.Tap("tvEnd");
            AndroidHost.Pick("19:30");
            AndroidHost.Dialog("Opslaan");
            Assert.Contains("18:00 - 19:30", AndroidHost.Screen());
            AndroidHost.Tap("btnSubmit");
            Assert.Equal("Account aangemaakt", AndroidHost.Dialogs.Single().Title);
        }

        /// <summary>
        /// Fills the fields that both registration flows share and picks club VV Voorbeeld and the
        /// given team.
        /// </summary>
        private static void FillAccount(string email, string team)
        {
            AndroidHost.Type("etFirstName", "Kim");
            AndroidHost.Type("etSurname", "de Vries");
            AndroidHost.Type("etEmail", email);
            AndroidHost.Type("etPassword", "geheim1");
            AndroidHost.Type("etPasswordRe", "geheim1");
            AndroidHost.Tap("tvClubs");
            AndroidHost.Dialog("VV Voorbeeld");
            AndroidHost.Tap("tvTeams");
            AndroidHost.Dialog(team);
            AndroidHost.Tap("conditionsSwitch");
        }

        [Fact]
        public void EditAccount()
        {
            Login("speler@example.nl");
            // The profile picture opens a menu of actions; each test picks one by its text.
            AndroidHost.Tap("ciProfilePicture");
            AndroidHost.Dialog("Profiel bewerken");
            Assert.Equal("ACCOUNT BEWERKEN", Text("txtHeader"));
            AndroidHost.Type("etFirstName", "Anna");
            AndroidHost.Tap("btnSubmit");
            Assert.StartsWith("Anna ", Text("tvUserName"));
        }

        [Fact]
        public async Task AcceptConditions()
        {
            // This seeded account has not accepted the conditions, so login opens the conditions
            // dialog first.
            Login("nieuw@example.nl");
            Assert.Equal("Voorwaarden accepteren", AndroidHost.Dialogs.Single().Title);
            AndroidHost.Dialog("Voorwaarden bekijken");
            // Viewing the conditions opens the privacy URL and then shows the dialog again from a
            // task nobody awaits, so the test polls for it.
            Until(() => AndroidHost.Dialogs.Count > 0);
            Assert.Contains(Api.Client.PrivacyURL, AndroidHost.OpenedUrls);
            AndroidHost.Dialog("Akkoord");
            Assert.Empty(AndroidHost.Dialogs);
            // Agreeing is stored on the current user.
            Assert.True((await DI.Container.GetInstance<IUserService>().CurrentUser()).Conditions);
        }

        [Fact]
        public async Task AvatarFromCamera()
        {
            // A real 40 by 30 JPEG is written so the camera result can be decoded and downscaled.
            var file = Path.GetTempFileName();
            using (var bitmap = new SKBitmap(40, 30))
            using (var stream = File.Create(file))
            {
                bitmap.Encode(stream, SKEncodedImageFormat.Jpeg, 90);
            }
            AndroidHost.CameraPicture = file;

            Login("speler@example.nl");
            AndroidHost.Tap("ciProfilePicture");
            AndroidHost.Dialog("Foto instellen");

            Assert.True(DI.Container.GetInstance<IUserService>().HasAvatar());
            // Once an avatar is set, ProfielSilhouet no longer appears on screen.
            Assert.DoesNotContain("ProfielSilhouet", AndroidHost.Screen());

            AndroidHost.Tap("ciProfilePicture");
            AndroidHost.Dialog("Uitloggen");
            AndroidHost.Dialog("OK");
            // After logging out and in again, the user still has an avatar.
            Login("speler@example.nl");
            Assert.True(DI.Container.GetInstance<IUserService>().HasAvatar());

            // Downscaling the 40 by 30 file to 20 by 15 reports success and rewrites it in place
            // at width 20.
            Assert.True(await Bitmaps.DownscaleBitmap(file, 20, 15));
            Assert.Equal(20, SKBitmap.Decode(file).Width);
        }

        [Fact]
        public async Task LogOut()
        {
            Login("speler@example.nl");
            var users = DI.Container.GetInstance<IUserService>();
            Directory.CreateDirectory(users.GetAvatarStorageFolder());
            // An avatar file for user 5 is planted so that logout can be seen removing it.
            File.WriteAllText(users.GetAvatarFilenameForUser(5), "x");
            AndroidHost.Tap("ciProfilePicture");
            AndroidHost.Dialog("Uitloggen");
            AndroidHost.Dialog("OK");
            Assert.IsType<LoginView>(AndroidHost.TopActivity);
            // Logging out clears the current user and the stored RPE scores as well as that avatar
            // file.
            Assert.Null(await users.CurrentUser());
            Assert.Empty(await DI.Container.GetInstance<IRpeRepository>().All());
            Assert.False(File.Exists(users.GetAvatarFilenameForUser(5)));
        }
    }
}
