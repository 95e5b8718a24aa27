using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// Blob storage: a SAS token naming this server's /blob address, the uploads, and the files
/// recorded against their report (entity).
/// </summary>
public static class StorageEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapGet("/Storage/GetSasToken", (HttpRequest request, int customerId) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            var signature = Guid.NewGuid().ToString("N");
            store.Insert("sasTokens", new JsonObject { ["signature"] = signature, ["customerId"] = customerId }, "sasTokenId");
            return Reply.Ok(new JsonObject
            {
                ["containerName"] = $"customer-{customerId}",
                ["uri"] = $"{request.Scheme}://{request.Host}/blob?sig={signature}"
            });
        });

        app.MapPut("/blob/{container}/{**name}", async (HttpRequest request, string container, string name, string sig) =>
        {
            if (!store["sasTokens"].Any(t => (string)t["signature"] == sig))
                return Results.StatusCode(403);

            using var content = new MemoryStream();
            await request.Body.CopyToAsync(content);
            store.Insert("blobs", new JsonObject
            {
                ["container"] = container,
                ["name"] = name,
                ["contentType"] = request.ContentType,
                ["content"] = Convert.ToBase64String(content.ToArray())
            }, "blobId");
            return Results.Created();
        });

        app.MapPost("/Entity/InsertEntityFiles", async (HttpRequest request) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            var body = await Body.ReadAsync(request);
            foreach (var file in body["files"]!.AsArray())
            {
                var record = file!.DeepClone().AsObject();
                record["entityId"] = body["entityId"]!.DeepClone();
                record["entityTypeId"] = body["entityTypeId"]!.DeepClone();
                record["siteId"] = body["siteId"]!.DeepClone();
                store.Insert("entityFiles", record, "entityFileId");
            }
            return Reply.Ok();
        });
    }
}
