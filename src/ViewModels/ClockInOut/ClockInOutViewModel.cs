/*
 * Tracks an officer's shift, break and lunch clocking at the current site from the entry list the
 * clock service returns. InitializeAsync fetches the entries, and ApplyEntries turns them into the
 * open shift, the open pause, the status texts and which buttons show. Each command builds a
 * request through Clock, and the list that comes back goes through ApplyEntries again, so the
 * state is always rebuilt from the server's entries rather than edited locally. The two open-entry
 * fields set there decide whether the next press clocks in or out.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using OfficerReports.Models.Base;
using OfficerReports.Models.ClockInOut;
using OfficerReports.Models.MessageNotifications;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.ClockInOut;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views.ClockInOut;

namespace OfficerReports.ViewModels.ClockInOut;

/// <summary>
/// The officer's clock state at the site, taken from the entries on the server: clocked out only
/// the shift can start; clocked in a break or lunch can start or the shift end; on a break or
/// lunch only its end is offered.
/// </summary>
public partial class ClockInOutViewModel : ViewModelBase
{
    #region DataMembers

    private readonly IClockInOutService _clockInOutService;
    /// <summary>
    /// The entry of type Shift with no OutDate, or null when clocked out; while it is set the Shift
    /// command clocks out instead of in.
    /// </summary>
    private ClockEntry _openShift;
    /// <summary>
    /// The first entry with no OutDate whose type is not Shift; its type tells a break from a
    /// lunch, and while it is set the shift button is hidden.
    /// </summary>
    private ClockEntry _openPause;
    private string _currentClockStatus;
    private string _clockTimeTitle;
    private DateTime _currentClockTime;
    private string _clockCommentTitle;
    private string _currentClockComment;
    private bool _isBreakButtonVisible;
    private bool _isLunchButtonVisible;
    private bool _isShiftButtonVisible;
    private string _breakButtonText;
    private string _lunchButtonText;
    private string _shiftButtonText;
    private ObservableCollection<ClockEntry> _clockEntries;

    #endregion

    #region Constructor

    public ClockInOutViewModel(IClockInOutService clockInOutService)
    {
        _clockInOutService = clockInOutService;
    }

    #endregion

    #region Properties

    public string CurrentClockStatus { get => _currentClockStatus; set { _currentClockStatus = value; RaisePropertyChanged(() => CurrentClockStatus); } }
    public string ClockTimeTitle { get => _clockTimeTitle; set { _clockTimeTitle = value; RaisePropertyChanged(() => ClockTimeTitle); } }
    public DateTime CurrentClockTime { get => _currentClockTime; set { _currentClockTime = value; RaisePropertyChanged(() => CurrentClockTime); } }
    public string ClockCommentTitle { get => _clockCommentTitle; set { _clockCommentTitle = value; RaisePropertyChanged(() => ClockCommentTitle); } }
    public string CurrentClockComment { get => _currentClockComment; set { _currentClockComment = value; RaisePropertyChanged(() => CurrentClockComment); } }
    public bool IsBreakButtonVisible { get => _isBreakButtonVisible; set { _isBreakButtonVisible = value; RaisePropertyChanged(() => IsBreakButtonVisible); } }
    public bool IsLunchButtonVisible { get => _isLunchButtonVisible; set { _isLunchButtonVisible = value; RaisePropertyChanged(() => IsLunchButtonVisible); } }
    public bool IsShiftButtonVisible { get => _isShiftButtonVisible; set { _isShiftButtonVisible = value; RaisePropertyChanged(() => IsShiftButtonVisible); } }
    public string BreakButtonText { get => _breakButtonText; set { _breakButtonText = value; RaisePropertyChanged(() => BreakButtonText); } }
    public string LunchButtonText { get => _lunchButtonText; set { _lunchButtonText = value; RaisePropertyChanged(() => LunchButtonText); } }
    public string ShiftButtonText { get => _shiftButtonText; set { _shiftButtonText = value; RaisePropertyChanged(() => ShiftButtonText); } }
    public ObservableCollection<ClockEntry> ClockEntries { get => _clockEntries; set { _clockEntries = value; RaisePropertyChanged(() => ClockEntries); } }

    /// <summary>
    /// The selected site's id, or 0 when no site is selected.
    /// </summary>
    private static int ClientSiteId => SiteMenuViewModel.Site?.ClientSiteId ?? 0;

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Clock_In_Out;
        CallApi(() => _clockInOutService.GetClockEntries(ClientSiteId), ApplyEntries);
        return base.InitializeAsync(query);
    }

    /// <summary>
    /// The page repacks its buttons as it appears too, in case the entries came before it listened.
    /// </summary>
    public override void OnAppearing()
    {
        base.OnAppearing();
        WeakReferenceMessenger.Default.Send(new ClockInOutVisibilityChanges());
    }

    /// <summary>
    /// Shows the entries and sets the state, the titles and the buttons from the open ones.
    /// </summary>
    private void ApplyEntries(ApiResponse response)
    {
        // The cast requires ProcessedData to be a List<ClockEntry>; clock-in and clock-out
        // responses also come through here, so they must carry the same kind of list.
        var entries = (List<ClockEntry>)response.ProcessedData;
        // FirstOrDefault takes the first match in list order, so if several entries of one kind
        // are open only the first is used.
        _openShift = entries.FirstOrDefault(e => e.OutDate == null && e.EntryType == ClockInOutRequest.Shift);
        _openPause = entries.FirstOrDefault(e => e.OutDate == null && e.EntryType != ClockInOutRequest.Shift);
        var onBreak = _openPause?.EntryType == ClockInOutRequest.Break;
        var onLunch = _openPause?.EntryType == ClockInOutRequest.Lunch;

        // A pause outranks the shift: with an open shift and an open Break the status reads
        // On_Break, not Clocked_In.
        CurrentClockStatus = onBreak ? AppResource.On_Break : onLunch ? AppResource.On_Lunch
            : _openShift != null ? AppResource.Clocked_In : AppResource.Clocked_Out;
        ClockTimeTitle = _openShift != null ? AppResource.Last_Clockin_Date : AppResource.Last_Clockout_Date;
        // Example: on lunch the time is the lunch's InDate; clocked in with no pause it is the
        // shift's InDate; with nothing open it is the OutDate of the first Shift entry in the
        // list, or DateTime's default value when the list holds no Shift entry.
        CurrentClockTime = (_openPause ?? _openShift)?.InDate
                           ?? entries.FirstOrDefault(e => e.EntryType == ClockInOutRequest.Shift)?.OutDate ?? default;
        ClockCommentTitle = _openShift != null ? AppResource.Clock_Out_Comment : AppResource.Clock_In_Comment;

        // Example: an open shift plus an open Break hides the shift and lunch buttons and labels
        // the break button Return_From_Break; an open shift alone shows all three, the shift one
        // as End_Shift_Leaving.
        IsShiftButtonVisible = _openPause == null;
        IsBreakButtonVisible = onBreak || (_openShift != null && _openPause == null);
        IsLunchButtonVisible = onLunch || (_openShift != null && _openPause == null);
        ShiftButtonText = _openShift != null ? AppResource.End_Shift_Leaving : AppResource.Start_Shift_Arriving;
        BreakButtonText = onBreak ? AppResource.Return_From_Break : AppResource.Go_On_Break;
        LunchButtonText = onLunch ? AppResource.Return_From_Lunch : AppResource.Go_To_Lunch;

        // Sent only after every visibility flag and text is set, so listeners repack against the
        // new values.
        WeakReferenceMessenger.Default.Send(new ClockInOutVisibilityChanges());
        ClockEntries = new ObservableCollection<ClockEntry>(entries);
    }

    /// <summary>
    /// Clocks the entry type in, or out when it is open, with the comment written.
    /// </summary>
    private Task Clock(string entryType, bool isOpen)
    {
        // The comment typed in goes with whichever entry type is clocked, whether in or out.
        var request = new ClockInOutRequest { ClientSiteId = ClientSiteId, EntryType = entryType, Comment = CurrentClockComment };
        return CallApi(() => isOpen ? _clockInOutService.ClockOut(request) : _clockInOutService.ClockIn(request), response =>
        {
            // The comment is cleared only inside the response callback, so it stays in the field
            // until a response is handled.
            CurrentClockComment = null;
            ApplyEntries(response);
            // Only shift changes show a success dialog; break and lunch changes just refresh the
            // state.
            if (entryType == ClockInOutRequest.Shift)
                DialogService.ShowMessage(AppResource.Success, isOpen ? AppResource.Clock_Out_Success : AppResource.Clock_In_Success);
        });
    }

    #endregion

    #region Commands

    /// <summary>
    /// Clocks the shift out when one is open, otherwise in.
    /// </summary>
    [RelayCommand]
    private Task Shift() => Clock(ClockInOutRequest.Shift, _openShift != null);

    /// <summary>
    /// Ends the break when the open pause is a Break, otherwise starts one.
    /// </summary>
    [RelayCommand]
    private Task Break() => Clock(ClockInOutRequest.Break, _openPause?.EntryType == ClockInOutRequest.Break);

    [RelayCommand]
    private Task Lunch() => Clock(ClockInOutRequest.Lunch, _openPause?.EntryType == ClockInOutRequest.Lunch);

    [RelayCommand]
    private Task ViewDetails(ClockEntry entry)
    {
        // Shows the entry's in and out comments; the popup task is not awaited.
        NavigationService.ShowPopupAsync(new ClockInOutPopup(entry.InComment, entry.OutComment));
        return Task.CompletedTask;
    }

    #endregion
}
