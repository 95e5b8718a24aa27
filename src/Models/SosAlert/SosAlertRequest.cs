/*
 * Carries an SOS alert for a site with an optional position, and its Realm copy for when it cannot
 * be sent at once; the two convert into each other field by field.
 */
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.SosAlert;

/// <summary>
/// An SOS alert from the officer at the site, with the phone's position when it is known.
/// </summary>
public class SosAlertRequest : ApiRequest
{
    public int ClientSiteId { get; set; }
    public decimal? Latitude { get; set; }
    public decimal? Longitude { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new SosAlertRequestDto
        {
            ClientSiteId = ClientSiteId,
            Latitude = Latitude,
            Longitude = Longitude
        };
    }
}

public class SosAlertRequestDto : RealmObject, ICachedRequestDto
{
    /// <summary>
    /// Left empty by ToRealmObject; CacheData assigns the Guid primary key before the copy is
    /// written to Realm.
    /// </summary>
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "SOSAlertAndCheckSite/InsertSOSAlert";

    public int ClientSiteId { get; set; }
    public decimal? Latitude { get; set; }
    public decimal? Longitude { get; set; }

    public ApiRequest ToApiRequest()
    {
        return new SosAlertRequest
        {
            ClientSiteId = ClientSiteId,
            Latitude = Latitude,
            Longitude = Longitude
        };
    }
}
