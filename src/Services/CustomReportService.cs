/*
 * Sends custom report data to the server when the API can be called and otherwise passes it to
 * CacheData; it also fetches a site's custom report list and one report's controls. Each getter
 * adds an id as a query parameter, GETs an ApiResponse and stores the parsed result in
 * ProcessedData.
 */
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
			if (CanCallApi())
			{
				return await ApiClient.Post<CustomReportRequest, ApiResponse>("CustomReportData/InsertCustomReportData", request);
			}
			// Offline, the request goes to CacheData, and that call's response is returned instead
			// of a server reply.
			return await CacheData(request);
				
		}

		public async Task<ApiResponse> GetCustomReports(int clientSiteId)
		{
			// Offline the list is left as it is.
			if (!CanCallApi())
				return new ApiResponse { Status = true, IgnoreResponse = true };

			// For example, clientSiteId 12 is added as the query parameter clientSiteId with the
			// value "12".
			var url = AddParametersToUrl("CustomReportData/GetCustomReports", new QueryString { Key = "clientSiteId", Value = clientSiteId.ToString() });
			var response = await ApiClient.Get<ApiResponse>(url);
			// The reports come back as site menu items, so callers read a list of SiteMenuItem
			// from ProcessedData.
			response.ProcessedData = response.GetApiDataList<Models.Site.SiteMenuItem>();
			return response;
		}

		public async Task<ApiResponse> GetCustomReportControls(int customReportId)
		{
			var url = AddParametersToUrl("CustomReportData/GetCustomReportControls", new QueryString { Key = "customReportId", Value = customReportId.ToString() });
			var response = await ApiClient.Get<ApiResponse>(url);
			response.ProcessedData = response.GetApiData<CustomReportControls>();
			return response;
		}
	}
}
