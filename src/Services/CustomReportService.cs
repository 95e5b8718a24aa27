using OfficerReports.Interfaces;
using OfficerReports.Models;
using System;
using System.Threading.Tasks;
using OfficerReports.Models.Base;
using OfficerReports.Services.Base;

namespace OfficerReports.Services
{
    public class CustomReportService : ApiBaseService, ICustomReportService
    {       
        public async Task<ApiResponse> CreateCustomReportRequest(CustomReportRequest request)
		{
			// When the API can't be called, the request goes to CacheData and its ApiResponse is
			// returned in place of the server's.
			if (CanCallApi())
			{
				return await ApiClient.Post<CustomReportRequest, ApiResponse>("CustomReportData/InsertCustomReportData", request);
			}
			return await CacheData(request);
				
		}
	}
}
