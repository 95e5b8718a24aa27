using System.Text.Json.Nodes;

namespace OfficerReports.StubApi;

/// <summary>
/// The server's data: named collections of JSON records, seeded from seed.json.
/// </summary>
public class Store
{
    private readonly Dictionary<string, List<JsonObject>> _collections = new();
    private readonly Dictionary<string, int> _tokens = new();

    public static Store Load(string seedPath)
    {
        var store = new Store();
        var seed = JsonNode.Parse(File.ReadAllText(seedPath))!.AsObject();
        foreach (var (name, value) in seed)
            store._collections[name] = value!.AsArray().Select(n => n!.DeepClone().AsObject()).ToList();
        return store;
    }

    public object Sync { get; } = new();

    /// <summary>
    /// The records of a collection; an unknown collection starts empty.
    /// </summary>
    public List<JsonObject> this[string collection]
    {
        get
        {
            lock (Sync)
            {
                if (!_collections.TryGetValue(collection, out var list))
                    _collections[collection] = list = new List<JsonObject>();
                return list;
            }
        }
    }

    /// <summary>
    /// Adds a record with the next id of the collection under idName and returns it.
    /// </summary>
    public JsonObject Insert(string collection, JsonObject record, string idName)
    {
        lock (Sync)
        {
            var list = this[collection];
            var id = list.Select(r => (int?)r[idName] ?? 0).DefaultIfEmpty(0).Max() + 1;
            record[idName] = id;
            list.Add(record);
            return record;
        }
    }

    public string IssueToken(int userId)
    {
        lock (Sync)
        {
            var token = Guid.NewGuid().ToString("N");
            _tokens[token] = userId;
            return token;
        }
    }

    /// <summary>
    /// The user a bearer token was issued to, or null.
    /// </summary>
    public JsonObject UserOf(HttpRequest request)
    {
        // A hub connection may pass its token as access_token in the query string instead.
        var header = request.Headers.Authorization.ToString();
        var token = header.StartsWith("Bearer ") ? header["Bearer ".Length..] : request.Query["access_token"].ToString();
        lock (Sync)
        {
            return _tokens.TryGetValue(token, out var userId)
                ? this["users"].FirstOrDefault(u => (int)u["userId"]! == userId)
                : null;
        }
    }
}
