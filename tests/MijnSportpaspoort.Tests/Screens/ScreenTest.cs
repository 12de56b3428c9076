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
            fixture.Reset().GetAwaiter().GetResult();
        }

        protected static void Login(string email)
        {
            AndroidHost.Start(typeof(MainActivity));
            AndroidHost.Type("etUsername", email);
            AndroidHost.Type("etPassword", "welkom123");
            AndroidHost.Tap("btnLogin");
        }

        protected static string Text(string id)
        {
            return AndroidHost.Run(() => ((TextView)AndroidHost.Find(id)).Text);
        }
    }
}
