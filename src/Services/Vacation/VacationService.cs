using OfficerReports.Models.Base;
using OfficerReports.Models.Vacation;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.Vacation;

/// <summary>
/// The officer's vacation requests: sent (or kept offline until they can be), listed with their
/// status, and withdrawn.
/// </summary>
public class VacationService : ApiBaseService, IVacationService
{
    public async Task<ApiResponse> CreateVacationRequest(CreateVacationRequest request)
    {
        if (CanCallApi())
        {
            return await ApiClient.Post<ApiRequest, ApiResponse>("Vacation/InsertVacationRequest", request);
        }

        return await CacheData(request);
    }

    public async Task<ApiResponse> GetVacationRequests()
    {
        var response = await ApiClient.Get<ApiResponse>("Vacation/GetVacationRequests");
        response.ProcessedData = response.GetApiDataList<VacationRequest>();
        return response;
    }

    /// <summary>
    /// Withdraws the request; ProcessedData is the request as the server now holds it.
    /// </summary>
    public async Task<ApiResponse> WithdrawVacationRequest(int vacationRequestId)
    {
        var url = AddParametersToUrl("Vacation/WithdrawVacationRequest",
            new QueryString { Key = "vacationRequestId", Value = vacationRequestId.ToString() });
        var response = await ApiClient.Post<ApiRequest, ApiResponse>(url, null);
        response.ProcessedData = response.GetApiData<VacationRequest>();
        return response;
    }
}
