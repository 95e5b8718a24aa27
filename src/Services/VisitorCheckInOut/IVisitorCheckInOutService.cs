/*
 * Checks a visitor in at the site, lists visitors awaiting check-out and checks one out, alongside
 * the members of ICacheFileService.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.VisitorCheckInOut;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.VisitorCheckInOut;

public interface IVisitorCheckInOutService : ICacheFileService
{
    Task<ApiResponse> VisitorCheckIn(VisitorCheckInRequest request);
    Task<ApiResponse> GetVisitorCheckOutRecords();
    Task<ApiResponse> VisitorCheckOut(VisitorCheckOutRequest request);
}
