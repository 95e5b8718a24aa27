/*
 * Parking violation report form page; its code only loads the XAML.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.ParkingViolation;

public partial class ParkingViolationReportView : FormPageBase
{
    public ParkingViolationReportView()
    {
        InitializeComponent();
    }
}
