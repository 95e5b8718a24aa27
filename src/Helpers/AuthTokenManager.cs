namespace OfficerReports.Helpers;

/// <summary>
/// Holds the signed-in officer's bearer token; kept in Preferences so a remembered sign-in
/// survives a restart.
/// </summary>
public static class AuthTokenManager
{
    private const string TokenKey = "AuthToken";

    public static string Token
    {
        get => Preferences.Get(TokenKey, null);
        set
        {
            if (string.IsNullOrEmpty(value))
                Preferences.Remove(TokenKey);
            else
                Preferences.Set(TokenKey, value);
        }
    }
}
