namespace OfficerReports.Models.Authentication;

/// <summary>
/// A position an account is set to report instead of the phone's own.
/// </summary>
public class MimicData
{
    public string MimicLatitude { get; set; }
    public string MimicLongitude { get; set; }
}
