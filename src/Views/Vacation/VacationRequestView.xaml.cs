/*
 * Vacation request form page; its code only loads the XAML.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.Vacation;

public partial class VacationRequestView : FormPageBase
{
    public VacationRequestView()
    {
        InitializeComponent();
    }
}
