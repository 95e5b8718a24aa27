/*
 * Carries an equipment reading for a site (temperature, with humidity, CO2 and fuel levels that
 * may be absent) and its Realm copy, so a reading taken offline can be kept and sent later as the
 * same request.
 */
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.TemperatureLog;

public class CreateTemperatureLogRequest : ApiRequest
{
    public int ClientSiteId { get; set; }
    public int EquipmentTypeId { get; set; }
    public string EquipmentId { get; set; }
    public double Temperature { get; set; }
    public double? Humidity { get; set; }
    /// <summary>
    /// Unset optional readings stay null through both conversions rather than turning into zero.
    /// </summary>
    public double? CO2Level { get; set; }
    public double? FuelLevel { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public override RealmObject ToRealmObject()
    {
        return new CreateTemperatureLogRequestDto
        {
            ClientSiteId = ClientSiteId,
            EquipmentTypeId = EquipmentTypeId,
            EquipmentId = EquipmentId,
            Temperature = Temperature,
            Humidity = Humidity,
            CO2Level = CO2Level,
            FuelLevel = FuelLevel,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}

public class CreateTemperatureLogRequestDto : RealmObject, ICachedRequestDto
{
    /// <summary>
    /// ToRealmObject does not set it; CacheData gives each kept reading a new Guid.
    /// </summary>
    [PrimaryKey]
    public Guid Id { get; set; }

    public string Endpoint => "Report/InsertTemperatureLog";

    public int ClientSiteId { get; set; }
    public int EquipmentTypeId { get; set; }
    public string EquipmentId { get; set; }
    public double Temperature { get; set; }
    public double? Humidity { get; set; }
    public double? CO2Level { get; set; }
    public double? FuelLevel { get; set; }
    public bool IsAttachmentAdded { get; set; }

    public ApiRequest ToApiRequest()
    {
        // Mirrors ToRealmObject field by field; a field added to one side must be added to the
        // other and to the Dto, or it is dropped while the reading waits.
        return new CreateTemperatureLogRequest
        {
            ClientSiteId = ClientSiteId,
            EquipmentTypeId = EquipmentTypeId,
            EquipmentId = EquipmentId,
            Temperature = Temperature,
            Humidity = Humidity,
            CO2Level = CO2Level,
            FuelLevel = FuelLevel,
            IsAttachmentAdded = IsAttachmentAdded
        };
    }
}
