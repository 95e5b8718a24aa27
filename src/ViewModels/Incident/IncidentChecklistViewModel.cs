/*
 * Shows the incident checklist groups fetched from the incident service, headed by the logged-in
 * officer's full name and the current site's client and site names. Those three names are read
 * once in the constructor and are get-only, so they stay as they were even if the user or site
 * changes while this view model lives. The checklist itself is requested again on each
 * InitializeAsync call.
 */
using System.Collections.ObjectModel;
using OfficerReports.Models.Incident;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Incident;
using OfficerReports.Services.User;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.ViewModels.Incident;

/// <summary>
/// The steps to follow for each incident type, under the officer, client and site.
/// </summary>
public class IncidentChecklistViewModel : ViewModelBase
{
    private readonly IIncidentReportService _incidentReportService;
    private ObservableCollection<IncidentChecklistGroup> _incidentsChecklist;

    public IncidentChecklistViewModel(IIncidentReportService incidentReportService, IUserService userService)
    {
        _incidentReportService = incidentReportService;
        // The null-conditional reads leave a name null when no user or site is set.
        Officer = userService.GetLoggedInUserInfo()?.FullName;
        Client = SiteMenuViewModel.Site?.ClientName;
        Site = SiteMenuViewModel.Site?.SiteName;
    }

    public string Officer { get; }
    public string Client { get; }
    public string Site { get; }

    public ObservableCollection<IncidentChecklistGroup> IncidentsChecklist
    {
        get => _incidentsChecklist;
        set
        {
            _incidentsChecklist = value;
            RaisePropertyChanged(() => IncidentsChecklist);
        }
    }

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Incident_Checklist;
        // ProcessedData must be a List<IncidentChecklistGroup>; it replaces the whole collection.
        _ = CallApi(_incidentReportService.GetIncidentChecklist,
            response => IncidentsChecklist = new ObservableCollection<IncidentChecklistGroup>((List<IncidentChecklistGroup>)response.ProcessedData));
        return base.InitializeAsync(query);
    }
}
