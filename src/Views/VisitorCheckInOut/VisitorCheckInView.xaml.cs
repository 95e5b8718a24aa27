/*
 * Visitor check-in form page; its code only loads the XAML.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.VisitorCheckInOut;

public partial class VisitorCheckInView : FormPageBase
{
    public VisitorCheckInView()
    {
        InitializeComponent();
    }
}
