using OfficerReports.Views.Base;

namespace OfficerReports.Views.IdScan;

public partial class IdScanView
{
    private PeriodicTimer _timer;

    public IdScanView()
    {
        InitializeComponent();
        InvalidateScrollviewMeasure();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // The page shows again after another page or the app was in front of it.
        if (_timer == null)
            InvalidateScrollviewMeasure();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        _timer?.Dispose();
        _timer = null;
    }

    /// <summary>
    /// Fire-and-forget loop: re-measures the scroll view every second so a growing attachment list
    /// gets laid out.
    /// </summary>
    private async void InvalidateScrollviewMeasure()
    {
        var timer = _timer = new PeriodicTimer(TimeSpan.FromSeconds(1));
        // The timer is disposed when the page disappears, which ends this loop.
        while (await timer.WaitForNextTickAsync())
        {
            mainScrollView.InvalidateMeasure();
        }
    }
}
