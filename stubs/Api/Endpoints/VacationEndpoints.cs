using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// The officers' vacation requests: each starts pending, is listed to its officer with the name
/// of its status, and can be withdrawn by them.
/// </summary>
public static class VacationEndpoints
{
    private const int Pending = 1, Withdrawn = 4;

    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/Vacation/InsertVacationRequest", async (HttpRequest request) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var vacation = await Body.ReadAsync(request);
            vacation["userId"] = (int)user["userId"]!;
            vacation["submissionDate"] = DateTime.UtcNow;
            vacation["vacationRequestStatusId"] = Pending;
            store.Insert("vacationRequests", vacation, "vacationRequestId");
            return Reply.Ok(new JsonObject { ["vacationRequestId"] = (int)vacation["vacationRequestId"]! });
        });

        app.MapGet("/Vacation/GetVacationRequests", (HttpRequest request) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            return Reply.Ok(new JsonArray(store["vacationRequests"]
                .Where(v => (int)v["userId"]! == (int)user["userId"]!)
                .Select(v => (JsonNode)WithStatusName(store, v)).ToArray()));
        });

        app.MapPost("/Vacation/WithdrawVacationRequest", (HttpRequest request, int vacationRequestId) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var vacation = store["vacationRequests"].FirstOrDefault(v =>
                (int)v["vacationRequestId"]! == vacationRequestId && (int)v["userId"]! == (int)user["userId"]!);
            if (vacation == null)
                return Reply.Fail("Vacation request not found");

            vacation["vacationRequestStatusId"] = Withdrawn;
            return Reply.Ok(WithStatusName(store, vacation));
        });
    }

    private static JsonObject WithStatusName(Store store, JsonObject vacation)
    {
        var copy = vacation.DeepClone().AsObject();
        copy["vacationRequestStatusName"] = (string)store["vacationRequestStatuses"]
            .Single(s => (int)s["vacationRequestStatusId"]! == (int)vacation["vacationRequestStatusId"]!)["name"];
        return copy;
    }
}
