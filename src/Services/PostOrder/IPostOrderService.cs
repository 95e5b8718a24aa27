/*
 * Contract for fetching the post order as an ApiResponse.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Services.PostOrder;

public interface IPostOrderService
{
    Task<ApiResponse> GetPostOrder();
}
