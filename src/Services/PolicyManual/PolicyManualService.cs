using OfficerReports.Models.Base;
using OfficerReports.Services.Base;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;

namespace OfficerReports.Services.PolicyManual
{
	using OfficerReports.Models.PolicyManual;

	/// <summary>
	/// Handles policy manual operations including retrieving all policy manuals and organizing them hierarchically.
	/// Converts flat policy manual data into grouped categories for better organization and navigation.
	/// </summary>
	public class PolicyManualService : ApiBaseService, IPolicyManualService
	{
        /// <summary>
        /// Retrieves all policy manuals and converts them into a hierarchical structure grouped by main category.
        /// </summary>
        /// <returns>API response containing organized policy manual groups</returns>
        public async Task<ApiResponse> GetAllPolicyManuals()
		{
			var response = await ApiClient.Get<ApiResponse>("Home/GetAllPolicyManuals");
			var data = response.GetApiDataList<PolicyManual>();
			response.ProcessedData = ConvertToHierarchicalData(data);

			return response;
        }

        /// <summary>
        /// Converts flat policy manual data into hierarchical groups by main category.
        /// Creates category groups and organizes policy manuals within each category.
        /// </summary>
        /// <param name="data">The flat list of policy manual data to organize</param>
        /// <returns>List of policy manual groups organized by main category</returns>
        private List<PolicyManualGroup> ConvertToHierarchicalData(List<PolicyManual> data)
        {
            var dic = new Dictionary<string, PolicyManualGroup>();
            PolicyManualGroup policyManualGroup = null;
            foreach (var item in data)
            {
                // Groups are keyed by category name, not ID, so two IDs sharing a name merge under
                // the first ID seen. A null name throws here. After the first item, the null check
                // never matters.
                if (policyManualGroup == null || !dic.ContainsKey(item.PolicyManualMainCategory))
                {
                    policyManualGroup = new PolicyManualGroup();
                    policyManualGroup.CategoryId = item.PolicyManualMainCategoryId;
                    policyManualGroup.CategoryName = item.PolicyManualMainCategory;
                    dic.Add(item.PolicyManualMainCategory, policyManualGroup);
                }
                // Look the group up in the dictionary rather than reusing the last one created,
                // because a category can reappear after others: A, B, A gives A two items and B
                // one.
                dic[item.PolicyManualMainCategory].Add(item);
            }

            // Empty input gives an empty list.
            return dic.Values.ToList();
        }
    }
}
