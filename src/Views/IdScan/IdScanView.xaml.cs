using OfficerReports.Views.Base;

namespace OfficerReports.Views.IdScan;

public partial class IdScanView
{
    public IdScanView()
    {
        InitializeComponent();
        InvalidateScrollviewMeasure();
    }

    /// <summary>
    /// Fire-and-forget loop: re-measures the scroll view every second so a growing attachment list
    /// gets laid out.
    /// </summary>
    private async void InvalidateScrollviewMeasure()
    {
        var timer = new PeriodicTimer(TimeSpan.FromSeconds(1));
        // The timer is never disposed, so this loop runs until the process ends.
        while (await timer.WaitForNextTickAsync())
        {
            mainScrollView.InvalidateMeasure();
        }
    }
}
