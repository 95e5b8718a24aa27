using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.Logging;
using OfficerReports.Services.LoneWorkerSafetyCheck;

namespace OfficerReports.Views.LoneWorkerSafetyCheck;

public partial class LoneWorkerSafetyCheckNotification : Popup
{
    // Added So we don't try to close the popup more than once.
    // Can remove when this is fixed: https://github.com/CommunityToolkit/Maui/issues/2038
    private readonly object _syncRoot; 
    private readonly ILoneWorkerSafetyCheckNotificationService _loneWorkerSafetyCheckNotificationService;
    private readonly int _customerId;
    private readonly ILogger _logger;
    
    private int _timer;
    private bool _checkedIn;
    private readonly int _loneWorkerSafetyCheckLogId;
    private bool _closing;
    private static readonly double PopupWidth;

    static LoneWorkerSafetyCheckNotification()
    {
        // 90% of the screen width in device-independent units. For example, 1080 px at density
        // 2.75 gives about 353.
        PopupWidth = 0.9 * (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density);
    }
    
    public LoneWorkerSafetyCheckNotification(int loneWorkerSafetyCheckLogId, int timer,
        ILoneWorkerSafetyCheckNotificationService loneWorkerSafetyCheckNotificationService, int customerId, ILogger logger)
    {
        _syncRoot = new object();
        _loneWorkerSafetyCheckNotificationService = loneWorkerSafetyCheckNotificationService;
        _customerId = customerId;
        _logger = logger;

        _timer = timer;
        _loneWorkerSafetyCheckLogId = loneWorkerSafetyCheckLogId;
        InitializeComponent();
        BindingContext = this;
        Size = new Size
        {
            Width = PopupWidth,
            Height = 200
        };
        // The countdown starts as soon as the popup is constructed.
        CountdownTimer();
    }

    private async void CountdownTimer()
    {
        _checkedIn = false;
        while (_timer != 0 && !_checkedIn)
        {
            Application.Current.MainPage.Dispatcher.Dispatch(() =>
            {
                timeLabel.Text = $"Countdown: {_timer}";
            });
            await Task.Delay(TimeSpan.FromSeconds(1));
            _timer--;
        }

        // The loop stops either at zero or on check-in. CheckIn sets _checkedIn, so only a countdown
        // that ran out with no check-in sends the alert here.
        if (_timer > 0 || _checkedIn) return;

        _loneWorkerSafetyCheckNotificationService.SendLateAlert(_loneWorkerSafetyCheckLogId, _customerId);
        await CloseInternal();
    }

    private async void CheckIn(object sender, EventArgs e)
    {
            // A second tap, or a tap once the popup is closing, has nothing left to answer.
            if (_checkedIn || _closing)
                return;

            _checkedIn = true;
            // _timer is decremented after each second has passed: a tap while the label still
            // shows "Countdown: 1" is in time.
            if (_timer == 0) // user checked in too late
            {
                _loneWorkerSafetyCheckNotificationService.SendLateAlert(_loneWorkerSafetyCheckLogId, _customerId);
            }
            else
            {
                // Zeroing the timer and setting _checkedIn together end the countdown loop without
                // an alert.
                _timer = 0;
                try
                {
                    await _loneWorkerSafetyCheckNotificationService.UpdateLoneWorkerSafetyCheckLog(_loneWorkerSafetyCheckLogId);
                }
                catch (Exception error)
                {
                    // The server could not be reached: the popup still closes instead of the app.
                    _logger.LogError(error, "Error checking in to lone worker safety check");
                }
            }

            await CloseInternal();
    }

    private async Task CloseInternal()
    {
        // The flag is checked and set under the lock so only one caller ever reaches CloseAsync;
        // it is cleared again only when closing failed.
        lock (_syncRoot)
        {
            if (_closing)
            {
                return; // we have already run pass checked if we can close
            }

            _closing = true;
        }

        try
        {
            await CloseAsync();
        }
        catch (Exception error)
        {
            _logger.LogError(error, "Error closing lone worker safety check");
            lock (_syncRoot)
            {
                _closing = false;
            }
        }
    }
}
