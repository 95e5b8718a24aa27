namespace OfficerReports.Models.Base;

/// <summary>
/// A request kept in Realm until it can be sent: Id ties the files cached with it, and Endpoint is
/// where it is posted once the phone is back online.
/// </summary>
public interface ICachedRequestDto : IApiRequest
{
    Guid Id { get; set; }

    string Endpoint { get; }
}
