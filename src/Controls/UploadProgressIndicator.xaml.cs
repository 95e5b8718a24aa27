/*
 * Shows a popup with a progress bar, percentage text and a message during an upload. The
 * constructor binds the popup to itself and creates a ProgressBarHandler. Callers update the bar
 * and the text through the handler, which sets the popup's notifying properties.
 */
using OfficerReports.Interfaces;
using CommunityToolkit.Maui.Views;

namespace OfficerReports.Controls;

public partial class UploadProgressIndicator : Popup
{
    string _message = string.Empty;
    string _percentage = string.Empty;
    public IProgressBarHandler ProgressBarHandler { get; set; }
    public bool IsClosed { get; set; }

    public string Message
    {
        get => _message;
        set
        {
            _message = value;
            OnPropertyChanged(nameof(Message));
        }
    }

    public string Percentage
    {
        get => _percentage;
        set
        {
            _percentage = value;
            OnPropertyChanged(nameof(Percentage));
        }
    }
    public UploadProgressIndicator()
    {
        InitializeComponent();
        // Pixel width divided by density gives device-independent units. For example, 1080 pixels
        // at density 3 is 360, which leaves 320 after the 40 margin.
        InnerLayout.WidthRequest = (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density) - 40;
        BindingContext = this; 
        ProgressBarHandler = new ProgressBarHandler(this.progressBar, this); 
    }
}

public class ProgressBarHandler : IProgressBarHandler
{
    private readonly ProgressBar _progressBar;
    private readonly UploadProgressIndicator _progressPopup;

    public ProgressBarHandler(ProgressBar progressBar, UploadProgressIndicator progressPopup)
    {
        _progressPopup = progressPopup;
        _progressBar = progressBar;
    }

    public void SetProgress(double progress)
    {
        // Values above 1 are ignored, so the bar and the text stay unchanged.
        if (progress <= 1)
        {
            _progressBar.ProgressTo(progress, 100, Easing.Linear);
            // For example, 0.456 rounds to 46 and is shown as "(46%)".
            _progressPopup.Percentage = $"({Convert.ToInt32(progress * 100)}%)";
        }
    }

    /// <summary>
    /// Reads the bar's current value, which may still be mid-animation.
    /// </summary>
    public double Progress => _progressBar.Progress;

    public void SetMessage(string message)
    {
        _progressPopup.Message = message;
    }
}
