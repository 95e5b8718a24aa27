/*
 * Page code-behind whose only work is building its compiled XAML layout.
 */
using Microsoft.Maui.Controls.Xaml;
using OfficerReports.ViewModels.TruckCheckInOut;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.TruckCheckInOut;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TruckCheckOutView : ContentPageBase
{
    public TruckCheckOutView()
    {
        // Named elements from the XAML stay null until this call returns.
        InitializeComponent();
    }
}
