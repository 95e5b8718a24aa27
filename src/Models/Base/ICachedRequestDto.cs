namespace OfficerReports.Models.Base;

/// <summary>
/// A request kept in Realm until it can be sent; Id ties the files cached with it.
/// </summary>
public interface ICachedRequestDto : IApiRequest
{
    Guid Id { get; set; }
}
