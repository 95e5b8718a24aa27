namespace OfficerReports.StubApi;

/// <summary>
/// The answer shape the app reads: status, statusCode, message and data.
/// </summary>
public static class Reply
{
    public static IResult Ok(object data = null, string message = "") =>
        Results.Json(new { status = true, statusCode = 200, message, data });

    public static IResult Fail(string message, int statusCode = 400) =>
        Results.Json(new { status = false, statusCode, message, data = (object)null }, statusCode: statusCode);

    public static IResult Unauthorized() => Fail("Your session has expired, please sign in again", 401);
}
