/*
 * Holds the maintenance types returned by the API as a list of items, each with an id, name and
 * sort order.
 */
using System.Collections.Generic;
using OfficerReports.Models.Base;

namespace OfficerReports.Models.MaintenanceReport
{
    public class MaintenanceType : ApiData
    {
        public List<MaintenanceTypeItem> Data { get; set; }
    }

    public class MaintenanceTypeItem
    {
        public int TypeDataId { get; set; }
        public string TypeDataName { get; set; }
        public int SortOrder { get; set; }
    }
}
