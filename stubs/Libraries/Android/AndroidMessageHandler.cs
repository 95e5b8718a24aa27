// Stand-in for the Android-only Xamarin.Android.Net handler that HttpsClientHandlerService names:
// on this machine it is the plain managed HttpClientHandler.
namespace Xamarin.Android.Net
{
    public class AndroidMessageHandler : HttpClientHandler
    {
    }
}
