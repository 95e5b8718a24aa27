namespace OfficerReports.Models.Base;

/// <summary>
/// Base of every model the API returns.
/// </summary>
public class ApiData
{
}
