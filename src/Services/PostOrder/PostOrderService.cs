using OfficerReports.Models.Base;
using OfficerReports.Models.PostOrder;
using OfficerReports.Services.Base;
using System.Threading.Tasks;
using OfficerReports.ViewModels;

namespace OfficerReports.Services.PostOrder
{
	/// <summary>
	/// Handles post order operations including retrieving post order details for sites.
	/// Manages security post instructions and procedures for different site locations.
	/// </summary>
	public class PostOrderService : ApiBaseService, IPostOrderService
	{
        /// <summary>
        /// Retrieves post order details for the current site based on the site client ID.
        /// </summary>
        /// <returns>API response containing post order details for the site</returns>
        public async Task<ApiResponse> GetPostOrder()
		{
			// The site comes from the static SiteMenuViewModel.Site, so a site must be selected
			// before this is called.
			var query = new QueryString
			{
				Key = "clientSiteId",
				Value = SiteMenuViewModel.Site.ClientSiteId.ToString(),
			};

			var url = AddParametersToUrl("Client/GetSitePostOrder", query);

			var response = await ApiClient.Get<ApiResponse>(url);
			// ProcessedData is replaced with the parsed PostOrderDetail list, so callers read that
			// rather than the raw data.
			response.ProcessedData = response.GetApiDataList<PostOrderDetail>();
			
			return response;
		}
	}
}
