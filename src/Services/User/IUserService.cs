using OfficerReports.Models.Base;

namespace OfficerReports.Services.User;

public interface IUserService
{
    Task<ApiResponse> Login(string userName, string password);

    /// <summary>
    /// The signed-in officer, or null when nobody is signed in.
    /// </summary>
    Models.Authentication.User GetLoggedInUserInfo();

    bool IsTagManagerAvailable { get; }

    Task<ApiResponse> SignOut(int clientSiteId);
}
