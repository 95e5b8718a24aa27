/*
 * Data model, based on ApiData, holding an optional list of equipment types, each with an id, a
 * name and a sort order.
 */
namespace OfficerReports.Models.TemperatureLog;

public class EquipmentType : OfficerReports.Models.Base.ApiData
{
    public List<EquipmentTypeItem>? Data { get; set; }
}

public class EquipmentTypeItem
{
    public int TypeDataId { get; set; }
    public string? TypeDataName { get; set; }
    public int SortOrder { get; set; }
}
