/*
 * Site check report form page; its code only loads the XAML.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.SiteCheckReport;

public partial class SiteCheckReportView : FormPageBase
{
    public SiteCheckReportView()
    {
        InitializeComponent();
    }
}
