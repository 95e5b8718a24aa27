using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Models.PassOnLog;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.PassOnLog;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views.PassOnLog;

namespace OfficerReports.ViewModels.PassOnLog;

/// <summary>
/// The site's pass-on logs, newest first, fetched a page at a time as the list is scrolled.
/// </summary>
public partial class PassOnLogReadViewModel : ViewModelBase
{
    #region DataMembers

    /// <summary>
    /// Page size of each request. A page shorter than this marks the end of the list.
    /// </summary>
    private const int PageSize = 10;

    private readonly IPassOnLogService _passOnLogService;
    private ObservableCollection<PassOnLogRecord> _passOnLogRead = new();
    /// <summary>
    /// Number of the last page loaded; 0 means none yet.
    /// </summary>
    private int _pageNo;
    private bool _hasMoreRecords;

    #endregion

    #region Constructor

    public PassOnLogReadViewModel(IPassOnLogService passOnLogService)
    {
        _passOnLogService = passOnLogService;
    }

    #endregion

    #region Properties

    public ObservableCollection<PassOnLogRecord> PassOnLogRead
    {
        get => _passOnLogRead;
        set
        {
            _passOnLogRead = value;
            RaisePropertyChanged(() => PassOnLogRead);
        }
    }

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Pass_On_Log_Read;
        return base.InitializeAsync(query);
    }

    /// <summary>
    /// The list is fetched again from its first page each time the page shows, so a log marked
    /// read on its detail page reads so here.
    /// </summary>
    public override void OnAppearing()
    {
        base.OnAppearing();
        // Resetting the counter and the flag here makes the next load start again from page 1.
        _pageNo = 0;
        _hasMoreRecords = true;
        // A new collection replaces the old one instead of clearing it, so the binding gets the
        // change notice from the setter.
        PassOnLogRead = new ObservableCollection<PassOnLogRecord>();
        _ = LoadMoreRecords();
    }

    #endregion

    #region Commands

    [RelayCommand]
    private Task LoadMoreRecords()
    {
        if (!_hasMoreRecords)
            return Task.CompletedTask;

        // Asks for the page after the last one loaded. The counter moves only on success, so a
        // failed call retries the same page.
        return CallApi(() => _passOnLogService.GetPassOnLogs(SiteMenuViewModel.Site.ClientSiteId, _pageNo + 1, PageSize),
            response =>
            {
                var records = (List<PassOnLogRecord>)response.ProcessedData;
                _pageNo++;
                // With 25 logs, pages of 10, 10 and 5 come back, and the third sets the flag
                // false. With exactly 20, one more call returns 0 records before the flag becomes
                // false.
                _hasMoreRecords = records.Count == PageSize;
                foreach (var record in records)
                    PassOnLogRead.Add(record);
            });
    }

    [RelayCommand]
    private Task SelectPassOnLogRead(PassOnLogRecord passOnLog) => NavigationService.PushAsync(new PassOnLogDetailView(passOnLog));

    #endregion
}
