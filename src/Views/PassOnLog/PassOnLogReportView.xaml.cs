/*
 * Pass-on log report form page; its code only loads the XAML.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.PassOnLog;

public partial class PassOnLogReportView : FormPageBase
{
    public PassOnLogReportView()
    {
        InitializeComponent();
    }
}
