using System.Text.Json.Nodes;

namespace OfficerReports.StubApi;

/// <summary>
/// Reads a request body as JSON with camelCase names, as the store keeps its records.
/// </summary>
public static class Body
{
    public static async Task<JsonObject> ReadAsync(HttpRequest request)
    {
        var node = await JsonNode.ParseAsync(request.Body);
        return node is JsonObject obj ? (JsonObject)CamelCase(obj) : new JsonObject();
    }

    private static JsonNode CamelCase(JsonNode node) => node switch
    {
        JsonObject obj => new JsonObject(obj.Select(p => KeyValuePair.Create(Camel(p.Key), p.Value == null ? null : CamelCase(p.Value)))),
        JsonArray array => new JsonArray(array.Select(n => n == null ? null : CamelCase(n)).ToArray()),
        _ => node.DeepClone()
    };

    private static string Camel(string name) =>
        string.IsNullOrEmpty(name) || char.IsLower(name[0]) ? name : char.ToLowerInvariant(name[0]) + name[1..];
}
