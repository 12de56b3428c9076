/*
 * Base for the screen tests: each test resets app and backend, logs in through the real login
 * screen and reads view text from the host, with a polling helper for work started outside the
 * host's view.
 */
using System;
using System.Threading;
using Android.Host;
using Android.Widget;
using MijnSportpaspoort.Droid.Views;
using Xunit;

namespace MijnSportpaspoort.Tests.Screens
{
    [Collection("App")]
    public abstract class ScreenTest
    {
        protected ScreenTest(AppFixture fixture)
        {
            // xUnit builds a new instance per test, so the reset runs before each test; it blocks
            // because a constructor cannot await.
            fixture.Reset().GetAwaiter().GetResult();
        }

        protected static void Login(string email)
        {
            AndroidHost.Start(typeof(MainActivity));
            AndroidHost.Type("etUsername", email);
            AndroidHost.Type("etPassword", "welkom123");
            AndroidHost.Tap("btnLogin");
        }

        // For taps whose handler starts a task nobody awaits (the host can't see it running)
        protected static void Until(Func<bool> done)
        {
            // Polls every 100 ms for up to 20 s, then lets the host settle.
            var end = DateTime.Now.AddSeconds(20);
            while (!done())
            {
                Assert.True(DateTime.Now < end, "The screen did not change within 20 s");
                Thread.Sleep(100);
            }
            AndroidHost.WaitIdle();
        }

        protected static string Text(string id)
        {
            return AndroidHost.Run(() => ((TextView)AndroidHost.Find(id)).Text);
        }
    }
}
