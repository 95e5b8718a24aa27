/*
 * Shows one pass-on log. Setting PassOnLog starts a detail fetch by its id, whose result fills
 * PassOnLogDetailRecord and one list of the log's photos and media files. MarkAsRead sends a
 * read-status change for that id and pops back to the list on success. Selecting a file opens its
 * URL with the platform launcher.
 */
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Models;
using OfficerReports.Models.PassOnLog;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.PassOnLog;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.ViewModels.PassOnLog;

/// <summary>
/// One pass-on log with its author and files, which the officer can mark read.
/// </summary>
public partial class PassOnLogDetailViewModel : ViewModelBase
{
    #region DataMembers

    private readonly IPassOnLogService _passOnLogService;
    private PassOnLogRecord _passOnLog;
    private PassOnLogRecord _passOnLogDetailRecord;
    private List<EntityFile> _mediaUrlList;

    #endregion

    #region Constructor

    public PassOnLogDetailViewModel(IPassOnLogService passOnLogService)
    {
        _passOnLogService = passOnLogService;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The log chosen in the list; setting it fetches its detail.
    /// </summary>
    public PassOnLogRecord PassOnLog
    {
        get => _passOnLog;
        set
        {
            _passOnLog = value;
            RaisePropertyChanged(() => PassOnLog);
            // The fetch is started without waiting, on every set, even of the same record. The id
            // is read inside the call, so PassOnLog must not be null here.
            _ = LoadDetail();
        }
    }

    public PassOnLogRecord PassOnLogDetailRecord
    {
        get => _passOnLogDetailRecord;
        set
        {
            _passOnLogDetailRecord = value;
            RaisePropertyChanged(() => PassOnLogDetailRecord);
        }
    }

    /// <summary>
    /// The log's pictures and other files.
    /// </summary>
    public List<EntityFile> MediaUrlList
    {
        get => _mediaUrlList;
        set
        {
            _mediaUrlList = value;
            RaisePropertyChanged(() => MediaUrlList);
        }
    }

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.POL_Entry_Details;
        return base.InitializeAsync(query);
    }

    private Task LoadDetail()
    {
        return CallApi(() => _passOnLogService.GetPassOnLogDetail(PassOnLog.PassOnLogId), response =>
        {
            var record = (PassOnLogRecord)response.ProcessedData;
            PassOnLogDetailRecord = record;
            // Photos come first, then media, in one EntityFile list; a missing Entity or array
            // counts as empty. For example, two photos and one media item give three entries.
            MediaUrlList = (record.Entity?.ArrayEntityPhoto ?? new List<EntityPhoto>()).Cast<EntityFile>()
                .Concat(record.Entity?.ArrayEntityMedia ?? new List<EntityMedia>()).ToList();
        });
    }

    #endregion

    #region Commands

    /// <summary>
    /// Marks the log read for this officer and goes back to the list.
    /// </summary>
    [RelayCommand]
    private Task MarkAsRead()
    {
        // Uses the id of the record chosen in the list, not the fetched detail record, so it works
        // before the detail has arrived.
        return CallApi(() => _passOnLogService.ChangeReadStatus(new ChangeReadStatusRequest { PassOnLogId = PassOnLog.PassOnLogId }),
            _ => NavigationService.PopAsync());
    }

    [RelayCommand]
    private Task SelectFileUrl(EntityFile file) => Launcher.OpenAsync(file.EntityFileUrl);

    #endregion
}
