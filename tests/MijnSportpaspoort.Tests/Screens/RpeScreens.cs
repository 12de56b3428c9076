/*
 * Drives the RPE and injury screens through the hosted UI after logging in as a seeded player or
 * trainer: entering today's score, the score log, the info page, reporting and ending an injury,
 * the trainer's player list and the post-training notification job.
 */
using System;
using System.Linq;
using Android.Host;
using Xunit;

namespace MijnSportpaspoort.Tests.Screens
{
    public class RpeScreens : ScreenTest
    {
        public RpeScreens(AppFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void EnterTodaysScore()
        {
            Login("speler@example.nl");
            AndroidHost.Tap("tvRpeScore");
            // Opening the score screen finishes in an unawaited task, so the test polls for the
            // score field.
            Until(() => AndroidHost.Find("tvScore") != null);
            AndroidHost.Tap("tvScore");
            AndroidHost.Dialog("7 - Zeer zwaar");
            AndroidHost.Tap("btnSubmit");
            // A score without minutes is refused with a toast.
            Assert.Contains("Aantal minuten niet ingevuld", AndroidHost.TakeToasts());
            AndroidHost.Type("etMinutes", "60");
            AndroidHost.Tap("btnSubmit");
            Assert.Equal("Advies", AndroidHost.Dialogs.Single().Title);
            AndroidHost.Dialog("OK");

            // A second entry on the same day is refused with a toast instead of opening the
            // screen.
            AndroidHost.Tap("tvRpeScore");
            Until(() => AndroidHost.Toasts.Count > 0);
            Assert.Contains("U heeft voor vandaag al een EMI score gegeven.", AndroidHost.TakeToasts());
        }

        [Fact]
        public void ScoreLog()
        {
            Login("speler@example.nl");
            AndroidHost.Tap("btnRpeLog");
            // The seeded data holds a score for yesterday, which the log shows with the long date
            // format.
            Assert.Contains(DateTime.Today.AddDays(-1).ToString("dd MMMM yyyy"), AndroidHost.Screen());
        }

        [Fact]
        public void AboutScore()
        {
            Login("speler@example.nl");
            AndroidHost.Tap("ibRpeInfo");
            Assert.Contains("EMI", Text("tvAboutRpe"));
            AndroidHost.Back();
            Assert.Equal("Sam Speler", Text("tvUserName"));
        }

        [Fact]
        public void ReportAndEndInjury()
        {
            Login("speler@example.nl");
            AndroidHost.Tap("btnAddInjury");
            AndroidHost.Type("etDescription", "Enkel verstuikt");
            AndroidHost.Tap("btnSubmit");
            Assert.Contains("Uw blessure is gemeld.", AndroidHost.TakeToasts());
            // The same button toggles between reporting and ending an injury, and its label
            // follows.
            Assert.Equal("BLESSUREVRIJ MELDEN", Text("btnAddInjury"));

            AndroidHost.Tap("btnAddInjury");
            AndroidHost.Dialog("OK");
            Assert.Contains("Uw blessuremelding is beëindigd.", AndroidHost.TakeToasts());
            Assert.Equal("BLESSURE MELDEN", Text("btnAddInjury"));
        }

        [Fact]
        public void TrainerSeesLastMatchAndPlayerScores()
        {
            Login("trainer@example.nl");
            Assert.Contains("WEEK ", AndroidHost.Screen());
            // Opens the first player in the trainer's list, showing that player's name and their
            // score from yesterday.
            AndroidHost.Item("playerRpeRecyclerView", 0);
            Assert.Equal("Sam Speler", Text("tvName"));
            Assert.Contains(DateTime.Today.AddDays(-1).ToString("dd MMMM yyyy"), AndroidHost.Screen());
        }

        [Fact]
        public void NotificationAfterTraining()
        {
            Login("speler@example.nl");
            Assert.NotEmpty(AndroidHost.Jobs);
            AndroidHost.RunJobs();
            Until(() => AndroidHost.Notifications.Count > 0);
            Assert.Single(AndroidHost.Notifications);

            // After a reboot the jobs are registered again; running them must not add a second
            // notification.
            AndroidHost.Boot();
            Until(() => AndroidHost.Jobs.Count > 0);
            AndroidHost.RunJobs();
            Assert.Single(AndroidHost.Notifications);

            AndroidHost.OpenNotification(0);
            // Opening the notification removes it and brings up MainActivity.
            Assert.Empty(AndroidHost.Notifications);
            Assert.Equal("MainActivity", AndroidHost.TopActivity.GetType().Name);
        }
    }
}
