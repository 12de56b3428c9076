// Stand-in for Xamarin.Android.Net.AndroidClientHandler: on this host a plain HttpClientHandler.
using System.Net.Http;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
    }
}
