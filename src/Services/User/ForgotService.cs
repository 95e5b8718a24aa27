/*
 * Asks the server for the officer's username by posting the email inside a ForgotUsernameRequest.
 */
using OfficerReports.Models.Base;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.User;

public class ForgotService : ApiBaseService, IForgotService
{
    public Task<ApiResponse> ForgotUsername(string email)
    {
        return ApiClient.Post<ForgotUsernameRequest, ApiResponse>("Account/ForgotUsername", new ForgotUsernameRequest { Email = email });
    }
}

public class ForgotUsernameRequest : ApiRequest
{
    public string Email { get; set; }
}
