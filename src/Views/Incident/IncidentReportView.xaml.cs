/*
 * Incident report form page; its code only loads the XAML.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.Incident;

public partial class IncidentReportView : FormPageBase
{
    public IncidentReportView()
    {
        InitializeComponent();
    }
}
