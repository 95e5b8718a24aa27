/*
 * Daily activity report form page; its code only loads the XAML.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.DailyActivityReport;

public partial class DailyActivityReportView : FormPageBase
{
    public DailyActivityReportView()
    {
        InitializeComponent();
    }
}
