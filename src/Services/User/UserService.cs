/*
 * Signs the officer in against the API, then keeps the token in AuthTokenManager and the officer
 * and a TagManager flag in Preferences; GetLoggedInUserInfo and IsTagManagerAvailable read them
 * back. SignOut posts a sign-out log when CanCallApi allows and drops all three in every case.
 */
using Newtonsoft.Json;
using OfficerReports.Helpers;
using OfficerReports.Models.Authentication;
using OfficerReports.Models.Base;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.User;

/// <summary>
/// Signs the officer in and out; the signed-in officer and token are kept in Preferences so the
/// app opens on the menu after a restart.
/// </summary>
public class UserService : ApiBaseService, IUserService
{
    private const string LoggedInUserKey = "LoggedInUser";
    private const string TagManagerKey = "IsTagManagerAvailable";
    private const string TagManagerActivity = "TagManager";

    public async Task<ApiResponse> Login(string userName, string password)
    {
        var response = await ApiClient.Post<LoginRequest, ApiResponse>("Account/Login", new LoginRequest
        {
            UserName = userName,
            Password = password,
            DeviceType = DeviceInfo.Platform.ToString()
        });

        if (response.IsSuccess)
        {
            var user = ((Newtonsoft.Json.Linq.JToken)response.Data.user).ToObject<Models.Authentication.User>();
            // A response without roleActivityPermissions gives an empty list, so the flag below
            // becomes false rather than an error.
            var permissions = ((Newtonsoft.Json.Linq.JToken)response.Data.roleActivityPermissions)?.ToObject<List<RoleActivityPermission>>() ?? new List<RoleActivityPermission>();

            AuthTokenManager.Token = (string)response.Data.token;
            Preferences.Set(LoggedInUserKey, JsonConvert.SerializeObject(user));
            // True when any permission names the TagManager activity with edit or read-only
            // access; one entry with HasPermissionEdit false and HasPermissionReadonly true is
            // enough.
            Preferences.Set(TagManagerKey, permissions.Any(p => p.ActivityName == TagManagerActivity && (p.HasPermissionEdit || p.HasPermissionReadonly)));
            response.ProcessedData = user;
        }

        return response;
    }

    public Models.Authentication.User GetLoggedInUserInfo()
    {
        var json = Preferences.Get(LoggedInUserKey, null);
        // Both a stored officer and a token are needed; a stored officer with no token in
        // AuthTokenManager still yields null.
        return string.IsNullOrEmpty(json) || string.IsNullOrEmpty(AuthTokenManager.Token)
            ? null
            : JsonConvert.DeserializeObject<Models.Authentication.User>(json);
    }

    public bool IsTagManagerAvailable => Preferences.Get(TagManagerKey, false);

    /// <summary>
    /// Tells the server the officer left (from which site, on which device), then forgets the
    /// sign-in even when the server cannot be reached.
    /// </summary>
    public async Task<ApiResponse> SignOut(int clientSiteId)
    {
        ApiResponse response = null;
        try
        {
            // When CanCallApi refuses, no log is posted and the success built at the end is
            // returned.
            if (CanCallApi())
            {
                response = await ApiClient.Post<SignOutLog, ApiResponse>("Account/SignOutLog", new SignOutLog
                {
                    ClientSiteId = clientSiteId,
                    DeviceType = DeviceInfo.Platform.ToString()
                });
            }
        }
        finally
        {
            // This runs in finally, so the sign-in is forgotten even when the post throws; the
            // exception still reaches the caller afterwards.
            AuthTokenManager.Token = null;
            Preferences.Remove(LoggedInUserKey);
            Preferences.Remove(TagManagerKey);
        }

        // A null response means no call was made, and the caller gets a plain success with status
        // 200.
        return response ?? new ApiResponse { Status = true, StatusCode = 200 };
    }
}
