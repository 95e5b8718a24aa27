using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OfficerReports.Models.Base;

public class ApiResponse
{
    public bool Status { get; set; }
    public int StatusCode { get; set; }
    public string Message { get; set; }

    /// <summary>
    /// The raw data the server sent: a JObject or JArray, read dynamically by name.
    /// </summary>
    public dynamic Data { get; set; }

    /// <summary>
    /// What a service made of Data for its callers.
    /// </summary>
    [JsonIgnore]
    public object ProcessedData { get; set; }

    /// <summary>
    /// True when the request was stored on the phone to be sent later instead of being sent.
    /// </summary>
    [JsonIgnore]
    public bool IsCached { get; set; }

    [JsonIgnore]
    public Guid CachedDataId { get; set; }

    /// <summary>
    /// Set when the caller has nothing to show: nothing was sent, or the outcome was shown already.
    /// </summary>
    [JsonIgnore]
    public bool IgnoreResponse { get; set; }

    [JsonIgnore]
    public bool IsSuccess => Status;

    public List<T> GetApiDataList<T>()
    {
        if (Data is JArray array)
            return array.ToObject<List<T>>();
        if (Data is JObject obj)
            return new List<T> { obj.ToObject<T>() };
        return new List<T>();
    }

    public T GetApiData<T>()
    {
        return Data is JToken token ? token.ToObject<T>() : default;
    }
}
