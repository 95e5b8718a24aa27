/*
 * Checks a truck in at the current site, lists the records awaiting check-out and checks one out,
 * alongside the ICacheFileService members.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.TruckCheckInOut;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.TruckCheckInOut;

public interface ITruckCheckInOutService : ICacheFileService
{
    Task<ApiResponse> CreateTruckCheckInReport(CreateTruckCheckInReportRequest request);
    Task<ApiResponse> GetTruckCheckOutRecords();
    Task<ApiResponse> TruckCheckOut(TruckCheckOutRequest request);
}
