using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using static Microsoft.Maui.ApplicationModel.Permissions;





#if ANDROID
using Resource = OfficerReports.Platforms.Android.Resource;


#endif

namespace OfficerReports.ApiClient;

public interface IRestApiClient
{
    Task<TResponse> Get<TResponse>(string url, string token = null,
            CancellationToken cancellationToken = default);

    Task<TResponse> Post<TRequest, TResponse>(string url, TRequest request,
            string token = null, CancellationToken cancellationToken = default);


    Task<TResponse> PostWithNewClient<TRequest, TResponse>(string baseUrl, string endpoint, TRequest request,
       string token = null, CancellationToken cancellationToken = default);

    Task<TResponse> Put<TRequest, TResponse>(string url, TRequest request,
            string token = null, CancellationToken cancellationToken = default);

    Task<TResponse> Delete<TResponse>(string url, string token = null,
            CancellationToken cancellationToken = default);

    Task<byte[]> DownloadData(string url, string token = null,
            CancellationToken cancellationToken = default);
}
