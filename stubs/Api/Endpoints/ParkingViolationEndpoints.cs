using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// Parking violations: reported ones are stored, and searched by site, type and licence plate a
/// page at a time.
/// </summary>
public static class ParkingViolationEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        ReportEndpoints.MapReport(app, store, "/ParkingViolation/InsertParkingViolation", "parkingViolations");

        app.MapPost("/ParkingViolation/SearchParkingViolation", async (HttpRequest request) =>
        {
            if (store.UserOf(request) == null)
                return Reply.Unauthorized();

            var search = await Body.ReadAsync(request);
            var typeId = (int?)search["parkingViolationTypeId"];
            var plate = ((string)search["licensePlateNumber"])?.Trim();
            var types = store["masterData"].First(m => (string)m["name"] == "parkingViolationType")["value"]!["data"]!.AsArray();
            var found = store["parkingViolations"]
                .Where(v => (int)v["clientSiteId"]! == (int)search["clientSiteId"]!
                            && (typeId == null || (int)v["parkingViolationTypeId"]! == typeId)
                            && (string.IsNullOrEmpty(plate) || string.Equals((string)v["licensePlateNumber"], plate, StringComparison.OrdinalIgnoreCase)))
                .OrderByDescending(v => (DateTime)v["createdAt"]!).ToList();
            if (found.Count == 0)
                return Reply.Fail("No parking violation found");

            var pageSize = (int)search["pageSize"]!;
            var records = found.Skip(((int)search["pageNumber"]! - 1) * pageSize).Take(pageSize).Select(v =>
            {
                var record = v.DeepClone().AsObject();
                record["createdDate"] = v["createdAt"]!.DeepClone();
                record["violationType"] = types.FirstOrDefault(t => (int)t!["typeDataId"]! == (int)v["parkingViolationTypeId"]!)?["typeDataName"]?.DeepClone();
                return (JsonNode)record;
            });
            return Reply.Ok(new JsonObject { ["records"] = new JsonArray(records.ToArray()), ["totalCount"] = found.Count });
        });
    }
}
