/*
 * Truck check-in form page; its code only loads the XAML.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.TruckCheckInOut;

public partial class TruckCheckInView : FormPageBase
{
    public TruckCheckInView()
    {
        InitializeComponent();
    }
}
