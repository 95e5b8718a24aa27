using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Models.Site;
using OfficerReports.Models.TagManager;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.SiteService;
using OfficerReports.Services.User;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views;
using OfficerReports.Views.Site;

namespace OfficerReports.ViewModels.Site;

public partial class SiteListViewModel : ViewModelBase
{
    private readonly ISiteService _siteService;
    private readonly IUserService _userService;
    private ObservableCollection<ClientSite> _sites;

    public SiteListViewModel(ISiteService siteService, IUserService userService)
    {
        _siteService = siteService;
        _userService = userService;
    }

    /// <summary>
    /// Set when the list was opened to write a tour stop to a tag rather than to work at a site.
    /// </summary>
    public bool IsTagWriterFlow { get; set; }

    public ObservableCollection<ClientSite> Sites
    {
        get => _sites;
        set
        {
            _sites = value;
            RaisePropertyChanged(() => Sites);
        }
    }

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Select_Site;
        var user = _userService.GetLoggedInUserInfo();
        // Not awaited, so the page opens before the list arrives. Sites is replaced as a whole,
        // which raises the change the list binds to.
        _ = CallApi(() => _siteService.GetSites(user.UserId),
            response => Sites = new ObservableCollection<ClientSite>((List<ClientSite>)response.ProcessedData));
        return base.InitializeAsync(query);
    }

    [RelayCommand]
    private async Task SelectSite(ClientSite site)
    {
        // Writing a tag needs only the site's tour stops, copied into StopTagInformation, the
        // shape the tour tracker reads back from a tag. Configurations and master data are not
        // fetched here.
        if (IsTagWriterFlow)
        {
            await CallApi(() => _siteService.GetSiteTourStops(site.ClientSiteId), response =>
            {
                var view = new SiteTourStopListView();
                view.Model.Stops = ((List<ListSiteTourStop>)response.ProcessedData).Select(s => new StopTagInformation
                {
                    TourStopId = s.SiteTourStopId,
                    TourStopName = s.TourStopName,
                    MessageToOfficer = s.OfficerMessage,
                    PlacementInstructions = s.PlacementInstructions,
                    TourStopTypeId = s.TourStopTypeId
                }).ToList();
                NavigationService.PushAsync(view);
            });
            return;
        }

        await CallApi(async () =>
        {
            var response = await _siteService.GetSiteConfigurations(site.ClientSiteId);
            // Master data is fetched only after the configurations succeed. The configurations
            // response is the one returned, so the handler below casts its data.
            if (response.IsSuccess)
                await _siteService.FetchMasterData(site.ClientSiteId);
            return response;
        }, response =>
        {
            // Kept on the site itself, where the menu reads them to show or hide its items.
            site.SiteMobileAppConfigurations = (List<ListSiteMobileAppConfigurations>)response.ProcessedData;
            NavigationService.PushAsync(new SiteMenuView(site));
        });
    }
}
