using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Newtonsoft.Json;
using OfficerReports.Interfaces;
using OfficerReports.Models.MessageNotifications;
using OfficerReports.Models.TagManager;
using OfficerReports.Models.TourTracker;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.TourTracker;
using OfficerReports.ViewModels.TagManager;
using Plugin.NFC;
using QrCode;

namespace OfficerReports.ViewModels.TourTracker;

/// <summary>
/// Scans the site's tour stops by their NFC tag or QR code; each scan is posted (kept offline) and
/// shown as the last scan.
/// </summary>
public partial class TourTrackerViewModel : NFCTagViewModelBase
{
    #region DataMembers

    private readonly ITourTrackerService _tourTrackerService;
    private readonly INetworkUtility _networkUtility;
    private TourStopScan _lastScan;
    private string _connectionType;
    private bool _isNfcAvailable;

    #endregion

    #region Constructor

    public TourTrackerViewModel(ITourTrackerService tourTrackerService, INetworkUtility networkUtility)
    {
        _tourTrackerService = tourTrackerService;
        _networkUtility = networkUtility;
    }

    #endregion

    #region Properties

    public TourStopScan LastScan
    {
        get => _lastScan;
        set
        {
            _lastScan = value;
            RaisePropertyChanged(() => LastScan);
        }
    }

    public string ConnectionType
    {
        get => _connectionType;
        set
        {
            _connectionType = value;
            RaisePropertyChanged(() => ConnectionType);
        }
    }

    public bool IsNfcAvailable
    {
        get => _isNfcAvailable;
        set
        {
            _isNfcAvailable = value;
            RaisePropertyChanged(() => IsNfcAvailable);
        }
    }

    #endregion

    #region Methods

    public override async Task InitializeAsync(IDictionary<string, object> query)
    {
        await base.InitializeAsync(query);
        HeaderTitle = AppResource.Tour_Tracker;
        // IsAvailable means the phone has NFC. Whether NFC is turned on is checked by
        // BeginListening.
        IsNfcAvailable = CrossNFC.Current.IsAvailable;
        ConnectionType = await _networkUtility.GetConnectionType();
    }

    protected override void SubscribeEvents()
    {
        base.SubscribeEvents();
        // Adds the read handler on top of the base write handlers. The two overrides keep them in
        // step.
        CrossNFC.Current.OnMessageReceived += Current_OnMessageReceived;
    }

    protected override void UnsubscribeEvents()
    {
        base.UnsubscribeEvents();
        CrossNFC.Current.OnMessageReceived -= Current_OnMessageReceived;
    }

    /// <summary>
    /// One tag is read per tap of Read NFC tag.
    /// </summary>
    private void Current_OnMessageReceived(ITagInfo tagInfo)
    {
        // Listening is stopped, and the page told, before the tag is checked, so scanning ends
        // even when the tag is rejected.
        StopListening();
        WeakReferenceMessenger.Default.Send(new MessageNfcScanningStopped());

        // Only the first record's text is read.
        if (!tagInfo.IsSupported)
            ShowNotification(AppResource.UnsupportedTagOrApp);
        else if (tagInfo.IsEmpty)
            ShowNotification(AppResource.EmptyTag);
        else
            _ = SaveScan(tagInfo.Records[0].Message, AppResource.TourStopNotFound);
    }

    /// <summary>
    /// Records the stop a tag or QR code holds (StopTagInformation as JSON) as scanned now at this
    /// site, and shows the stop's message to the officer.
    /// </summary>
    private Task SaveScan(string text, string invalidMessage)
    {
        StopTagInformation stop = null;
        try
        {
            // Malformed text is treated like a tag with no stop and gets the same message.
            stop = JsonConvert.DeserializeObject<StopTagInformation>(text);
        }
        catch (JsonException)
        {
        }

        // A JSON null gives a null stop, and text without a TourStopId gives 0. Both are refused.
        if (stop == null || stop.TourStopId == 0)
        {
            ShowNotification(invalidMessage);
            return Task.CompletedTask;
        }

        // The time is local and taken when the scan is made, not when it is posted.
        var scan = new TourStopScan
        {
            TourStopId = stop.TourStopId,
            TourStopName = stop.TourStopName,
            ClientSiteId = SiteMenuViewModel.Site.ClientSiteId,
            ScanDate = DateTime.Now
        };
        return CallApi(() => _tourTrackerService.CreateTourStopScan(scan), response =>
        {
            // Set on success, cached responses included, so an offline scan still shows as the
            // last one.
            LastScan = scan;
            DialogService.ShowMessage(response.IsCached ? AppResource.Scan_Saved : AppResource.Successfully_Scanned, stop.MessageToOfficer);
        });
    }

    #endregion

    #region Commands

    [RelayCommand]
    private void ReadNFCTag()
    {
        if (BeginListening())
            WeakReferenceMessenger.Default.Send(new MessageNfcScanningStarted());
    }

    [RelayCommand]
    private async Task ScanQrCode()
    {
        var code = await QrCodeScanner.ScanAsync();
        // Null when the scan is cancelled, and then nothing is saved.
        if (code != null)
            await SaveScan(code, AppResource.Invalid_Qr_Code);
    }

    /// <summary>
    /// Each scan shows as its stop name followed by its date and time in the current culture's
    /// short form ("g").
    /// </summary>
    [RelayCommand]
    private Task PreviousScans() => CallApi(() => _tourTrackerService.GetTourStopScans(SiteMenuViewModel.Site.ClientSiteId),
        response => DialogService.ShowMessage(AppResource.Previous_Scans,
            string.Join(Environment.NewLine, ((List<TourStopScan>)response.ProcessedData).Select(s => $"{s.TourStopName} {s.ScanDate:g}"))));

    #endregion
}
