/*
 * Requests a username reminder for an email address.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Services.User;

public interface IForgotService
{
    Task<ApiResponse> ForgotUsername(string email);
}
