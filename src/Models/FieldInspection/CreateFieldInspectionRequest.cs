/*
 * A supervisor's field inspection, posted to Report/InsertInspectionReport or kept in Realm as
 * CreateFieldInspectionRequestDto until it can be sent. Both classes hold the same thirteen
 * fields. ToRealmObject and ToApiRequest copy each field across, nulls included, so an answer left
 * null is still null after a stay offline. Id exists only on the stored copy.
 */
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.FieldInspection;

/// <summary>
/// A supervisor's inspection of an officer at the site; a null answer is "not applicable".
/// </summary>
public class CreateFieldInspectionRequest : ApiRequest
{
    public int ClientSiteId { get; set; }
    /// <summary>
    /// Nullable, unlike ClientSiteId. InspectedOfficerName is sent alongside it whether or not an
    /// id is set.
    /// </summary>
    public int? InspectedOfficerId { get; set; }
    public string InspectedOfficerName { get; set; }
    /// <summary>
    /// These four checks are plain bools, so each always holds true or false; only the two bool?
    /// answers below can be null.
    /// </summary>
    public bool ProperUniform { get; set; }
    public bool ProperlyGroomed { get; set; }
    public bool KnowsPostOrders { get; set; }
    public bool IsDarCompletedProperly { get; set; }
    public bool? IsCompanyVehicleGoodCondition { get; set; }
    public bool? DidMeetWithClient { get; set; }
    public string Notes { get; set; }
    /// <summary>
    /// The position where the inspection was created, kept as decimal so the digits copy exactly
    /// through Realm and back.
    /// </summary>
    public decimal CreatedLatitude { get; set; }
    public decimal CreatedLongitude { get; set; }
    /// <summary>
    /// A flag only; the files themselves are not part of this body.
    /// </summary>
    public bool IsAttachmentAdded { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new CreateFieldInspectionRequestDto
        {
            ClientSiteId = ClientSiteId,
            InspectedOfficerId = InspectedOfficerId,
            InspectedOfficerName = InspectedOfficerName,
            ProperUniform = ProperUniform,
            ProperlyGroomed = ProperlyGroomed,
            KnowsPostOrders = KnowsPostOrders,
            IsDarCompletedProperly = IsDarCompletedProperly,
            IsCompanyVehicleGoodCondition = IsCompanyVehicleGoodCondition,
            DidMeetWithClient = DidMeetWithClient,
            Notes = Notes,
            CreatedLatitude = CreatedLatitude,
            CreatedLongitude = CreatedLongitude,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}

/// <summary>
/// Id, the primary key, has no counterpart on the request, so ToApiRequest leaves it behind.
/// Endpoint is fixed for the type.
/// </summary>
public class CreateFieldInspectionRequestDto : RealmObject, ICachedRequestDto
{
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "Report/InsertInspectionReport";

    public int ClientSiteId { get; set; }
    public int? InspectedOfficerId { get; set; }
    public string InspectedOfficerName { get; set; }
    public bool ProperUniform { get; set; }
    public bool ProperlyGroomed { get; set; }
    public bool KnowsPostOrders { get; set; }
    public bool IsDarCompletedProperly { get; set; }
    public bool? IsCompanyVehicleGoodCondition { get; set; }
    public bool? DidMeetWithClient { get; set; }
    public string Notes { get; set; }
    public decimal CreatedLatitude { get; set; }
    public decimal CreatedLongitude { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public ApiRequest ToApiRequest()
    {
        return new CreateFieldInspectionRequest
        {
            ClientSiteId = ClientSiteId,
            InspectedOfficerId = InspectedOfficerId,
            InspectedOfficerName = InspectedOfficerName,
            ProperUniform = ProperUniform,
            ProperlyGroomed = ProperlyGroomed,
            KnowsPostOrders = KnowsPostOrders,
            IsDarCompletedProperly = IsDarCompletedProperly,
            IsCompanyVehicleGoodCondition = IsCompanyVehicleGoodCondition,
            DidMeetWithClient = DidMeetWithClient,
            Notes = Notes,
            CreatedLatitude = CreatedLatitude,
            CreatedLongitude = CreatedLongitude,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}
