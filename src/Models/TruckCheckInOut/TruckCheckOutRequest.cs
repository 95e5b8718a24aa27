/*
 * Asks to check out the truck whose check-in has ReportId.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.TruckCheckInOut;

public class TruckCheckOutRequest : ApiRequest
{
    public int ReportId { get; set; }
}
