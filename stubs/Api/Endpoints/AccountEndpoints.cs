using System.Text.Json.Nodes;

namespace OfficerReports.StubApi.Endpoints;

/// <summary>
/// Sign in, forgot username and the sign-out log.
/// </summary>
public static class AccountEndpoints
{
    public static void Map(WebApplication app, Store store)
    {
        app.MapPost("/Account/Login", async (HttpRequest request) =>
        {
            var body = await Body.ReadAsync(request);
            var userName = (string)body["userName"];
            var password = (string)body["password"];
            var user = store["users"].FirstOrDefault(u =>
                string.Equals((string)u["userName"], userName, StringComparison.OrdinalIgnoreCase) && (string)u["password"] == password);
            if (user == null)
                return Reply.Fail("Invalid username or password");

            var publicUser = user.DeepClone().AsObject();
            publicUser.Remove("password");
            var permissions = new JsonArray(store["roleActivityPermissions"]
                .Where(p => (int)p["roleId"]! == (int)user["roleId"]!)
                .Select(p => p.DeepClone()).ToArray());

            return Reply.Ok(new JsonObject
            {
                ["token"] = store.IssueToken((int)user["userId"]!),
                ["user"] = publicUser,
                ["roleActivityPermissions"] = permissions
            });
        });

        app.MapPost("/Account/ForgotUsername", async (HttpRequest request) =>
        {
            var email = (string)(await Body.ReadAsync(request))["email"];
            var user = store["users"].FirstOrDefault(u => string.Equals((string)u["email"], email, StringComparison.OrdinalIgnoreCase));
            if (user == null)
                return Reply.Fail("No account uses this e-mail address");

            store.Insert("sentEmails", new JsonObject { ["to"] = email, ["subject"] = "Your username", ["text"] = (string)user["userName"] }, "sentEmailId");
            return Reply.Ok(message: $"Your username has been sent to {email}");
        });

        app.MapPost("/Account/SignOutLog", async (HttpRequest request) =>
        {
            var user = store.UserOf(request);
            if (user == null)
                return Reply.Unauthorized();

            var body = await Body.ReadAsync(request);
            body["userId"] = (int)user["userId"]!;
            body["signedOutAt"] = DateTime.UtcNow;
            store.Insert("signOutLogs", body, "signOutLogId");
            return Reply.Ok();
        });
    }
}
