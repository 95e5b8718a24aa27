/*
 * Sends the app's HTTP calls to the back end with JSON bodies. Every verb except DownloadData goes
 * through Send, which builds the request in CreateMessage, sends it and deserializes the reply
 * text without looking at the status code. A failing status throws only when the reply body is
 * empty. PostWithNewClient runs the same path through a short-lived client aimed at a different
 * base address.
 */
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using OfficerReports.Constants;
using OfficerReports.Helpers;

namespace OfficerReports.ApiClient;

/// <summary>
/// Calls the back end at AppConstants.ApiBaseUrl with the signed-in officer's bearer token; bodies
/// are JSON (Newtonsoft) both ways.
/// </summary>
public class RestApiClient : IRestApiClient
{
    private readonly HttpClient _httpClient;

    public RestApiClient(HttpsClientHandlerService handlerService)
    {
        _httpClient = new HttpClient(handlerService.GetPlatformMessageHandler())
        {
            BaseAddress = new Uri(AppConstants.ApiBaseUrl)
        };
    }

    public Task<TResponse> Get<TResponse>(string url, string token = null, CancellationToken cancellationToken = default)
    {
        return Send<TResponse>(_httpClient, HttpMethod.Get, url, null, token, cancellationToken);
    }

    public Task<TResponse> Post<TRequest, TResponse>(string url, TRequest request, string token = null, CancellationToken cancellationToken = default)
    {
        return Send<TResponse>(_httpClient, HttpMethod.Post, url, request, token, cancellationToken);
    }

    public async Task<TResponse> PostWithNewClient<TRequest, TResponse>(string baseUrl, string endpoint, TRequest request, string token = null, CancellationToken cancellationToken = default)
    {
        // This client uses the default handler rather than the platform one and is disposed after
        // the single call.
        using var client = new HttpClient { BaseAddress = new Uri(baseUrl) };
        return await Send<TResponse>(client, HttpMethod.Post, endpoint, request, token, cancellationToken);
    }

    public Task<TResponse> Put<TRequest, TResponse>(string url, TRequest request, string token = null, CancellationToken cancellationToken = default)
    {
        return Send<TResponse>(_httpClient, HttpMethod.Put, url, request, token, cancellationToken);
    }

    public Task<TResponse> Delete<TResponse>(string url, string token = null, CancellationToken cancellationToken = default)
    {
        return Send<TResponse>(_httpClient, HttpMethod.Delete, url, null, token, cancellationToken);
    }

    public async Task<byte[]> DownloadData(string url, string token = null, CancellationToken cancellationToken = default)
    {
        using var message = CreateMessage(HttpMethod.Get, url, null, token);
        using var response = await _httpClient.SendAsync(message, cancellationToken);
        // Unlike Send, any non-success status throws here.
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsByteArrayAsync(cancellationToken);
    }

    private static async Task<TResponse> Send<TResponse>(HttpClient client, HttpMethod method, string url, object body, string token, CancellationToken cancellationToken)
    {
        using var message = CreateMessage(method, url, body, token);
        using var response = await client.SendAsync(message, cancellationToken);
        var json = await response.Content.ReadAsStringAsync(cancellationToken);

        // The server answers failures with the same JSON shape, so its message reaches the officer.
        if (string.IsNullOrWhiteSpace(json))
        {
            // An empty reply throws if the status failed; otherwise default is returned, for
            // example null for a 204 No Content.
            response.EnsureSuccessStatusCode();
            return default;
        }

        // A non-empty body is deserialized even on a 4xx or 5xx status, so callers receive the
        // server's error object as TResponse.
        return JsonConvert.DeserializeObject<TResponse>(json);
    }

    private static HttpRequestMessage CreateMessage(HttpMethod method, string url, object body, string token)
    {
        var message = new HttpRequestMessage(method, url);
        // An explicit token wins over the stored one. An explicit empty string adds no
        // Authorization header at all, because only null falls back.
        var bearer = token ?? AuthTokenManager.Token;
        if (!string.IsNullOrEmpty(bearer))
            message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearer);
        // Get, Delete and DownloadData pass no body, so their requests carry no content.
        if (body != null)
            message.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        return message;
    }
}
