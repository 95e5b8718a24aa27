/*
 * Temperature log form page; its code only loads the XAML.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.TemperatureLog;

public partial class TemperatureLogView : FormPageBase
{
    public TemperatureLogView()
    {
        InitializeComponent();
    }
}
