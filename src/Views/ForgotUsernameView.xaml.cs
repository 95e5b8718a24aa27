/*
 * Forgot-username page; its code only loads the XAML.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views;

public partial class ForgotUsernameView : ContentPageBase
{
    public ForgotUsernameView()
    {
        InitializeComponent();
    }
}
