using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.Vacation;

/// <summary>
/// The officer's request for a vacation from one date to another.
/// </summary>
public class CreateVacationRequest : ApiRequest
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public string Comments { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new CreateVacationRequestDto
        {
            StartDate = StartDate,
            EndDate = EndDate,
            Comments = Comments
        };
    }
}

/// <summary>
/// A vacation request made offline, kept in Realm until it is posted.
/// </summary>
public class CreateVacationRequestDto : RealmObject, ICachedRequestDto
{
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "Vacation/InsertVacationRequest";

    public DateTimeOffset StartDate { get; set; }
    public DateTimeOffset EndDate { get; set; }
    public string Comments { get; set; }

    public ApiRequest ToApiRequest()
    {
        return new CreateVacationRequest
        {
            StartDate = StartDate.DateTime,
            EndDate = EndDate.DateTime,
            Comments = Comments
        };
    }
}
