/*
 * Login page; its code only loads the XAML markup.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views;

public partial class LoginView : ContentPageBase
{
    public LoginView()
    {
        InitializeComponent();
    }
}
