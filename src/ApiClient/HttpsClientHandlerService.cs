using Xamarin.Android.Net;

namespace OfficerReports.ApiClient
{
    public class HttpsClientHandlerService
    {
        public HttpMessageHandler GetPlatformMessageHandler()
        {
            var handler = new AndroidMessageHandler();
            handler.ServerCertificateCustomValidationCallback = (message, cert, chain, errors) =>
            {
#if DEBUG
                if (cert != null && cert.Issuer.Equals("CN=localhost"))
                    return true;
#endif

                return errors == System.Net.Security.SslPolicyErrors.None;
            };
            return handler;
        }
    }
}
