/*
 * Pulses the NFC icon while NFC scanning runs, driven by messages. On appearing, the page
 * subscribes to scan-started and scan-stopped messages, and it unsubscribes on disappearing. A
 * start message begins a looping fade of the icon, and a stop message ends it.
 */
using CommunityToolkit.Mvvm.Messaging;
using OfficerReports.Models.MessageNotifications;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.TourTracker;

public partial class TourTrackerView : ContentPageBase
{
    private bool _isFlashing = false;

    public TourTrackerView()
    {
        InitializeComponent();
    }

    public ViewModels.TourTracker.TourTrackerViewModel Model => BindingContext as ViewModels.TourTracker.TourTrackerViewModel;

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // The messenger throws if the same recipient registers twice for one message type, so each
        // registration is checked first for pages that appear more than once.
        if (!WeakReferenceMessenger.Default.IsRegistered<MessageNfcScanningStarted>(this))
        {
            WeakReferenceMessenger.Default.Register<MessageNfcScanningStarted>(this, (_, _) => StartFlashingAnimation());
        }
        if (!WeakReferenceMessenger.Default.IsRegistered<MessageNfcScanningStopped>(this))
        {
            WeakReferenceMessenger.Default.Register<MessageNfcScanningStopped>(this, (_, _) => StopFlashingAnimation());
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        WeakReferenceMessenger.Default.Unregister<MessageNfcScanningStarted>(this);
        WeakReferenceMessenger.Default.Unregister<MessageNfcScanningStopped>(this);
    }

    private void StartFlashingAnimation() {
        // This guard keeps a second start message from stacking another animation on the icon.
        if (_isFlashing) return;
        _isFlashing = true;

        var flashAnimation = new Animation
        {
            { 0, 0.5, new Animation(v => NfcIcon.Opacity = v, 1, 0) },
            { 0.5, 1, new Animation(v => NfcIcon.Opacity = v, 0, 1) }
        };

        // Each 1500 ms cycle fades the icon from opacity 1 to 0 and back, ticking every 16 ms. The
        // repeat callback reads _isFlashing at each cycle's end, so the fade loops until the flag
        // is cleared.
        flashAnimation.Commit(NfcIcon, "FlashingAnimation", 16, 1500, Easing.Linear, (v, c) => { }, () => _isFlashing);
    }

    private void StopFlashingAnimation() {
        // Clearing the flag makes the repeat callback return false, and aborting the icon's
        // animation ends the running cycle at once.
        _isFlashing = false;
        NfcIcon.AbortAnimation("FlashingAnimation");
    }
}
