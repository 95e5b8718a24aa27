/*
 * Maintenance report form page; its code only loads the XAML.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.MaintenanceReport;

public partial class MaintenanceReportView : FormPageBase
{
    public MaintenanceReportView()
    {
        InitializeComponent();
    }
}
