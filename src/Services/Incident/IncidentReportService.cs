using Newtonsoft.Json.Linq;
using OfficerReports.Models.Base;
using OfficerReports.Models.Incident;
using OfficerReports.Models.Site;
using OfficerReports.Services.Base;

namespace OfficerReports.Services.Incident;

public class IncidentReportService : ApiBaseService, IIncidentReportService
{
    /// <summary>
    /// The incident types of the master data kept when the site was chosen.
    /// </summary>
    public async Task<ApiResponse> GetIncidentTypes()
    {
        var masterData = (MasterData)GetCachedApiData<MasterDataDto>();
        return new ApiResponse
        {
            IsCached = true, Status = true, StatusCode = 200,
            ProcessedData = masterData?.IncidentType?.Data ?? new List<IncidentTypeItem>()
        };
    }

    /// <summary>
    /// The checklist of each incident type, its steps numbered in the order the server sends them.
    /// </summary>
    public async Task<ApiResponse> GetIncidentChecklist()
    {
        var response = await ApiClient.Get<ApiResponse>("Incident/GetIncidentChecklist");
        if (response.Data is JArray checklists)
        {
            response.ProcessedData = checklists.Select(checklist =>
            {
                var group = new IncidentChecklistGroup { IncidentType = (string)checklist["incidentType"] };
                group.AddRange(checklist["steps"]!.Select((step, i) => new StepInfo { Index = i + 1, Description = (string)step }));
                return group;
            }).ToList();
        }
        return response;
    }

    public async Task<ApiResponse> CreateIncidentReport(CreateIncidentReportRequest request)
    {
        if (CanCallApi())
            return await ApiClient.Post<ApiRequest, ApiResponse>("Report/InsertIncidentReport", request);

        return await CacheData(request);
    }
}
