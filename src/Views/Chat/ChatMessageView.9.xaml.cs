using OfficerReports.Models.Chat;
using OfficerReports.ViewModels.Chat;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.Chat;

public partial class ChatMessageView : ContentPageBase
{
	public ChatMessageView()
	{
		InitializeComponent();
	}

    private void ErrorIconClicked(object sender, EventArgs e)
    {
        this.ShowPopup(new ErrorResendingPopupView());
    }

    private void MessageBoxContextMenuItemClicked(object sender, EventArgs e)
    {
        if (sender is MenuFlyoutItem menuFlyoutItem)
        {
            if (menuFlyoutItem.CommandParameter is ProfileImageMenu chatMenuItem)
            {
                string message = chatMenuItem switch
                {
                    ProfileImageMenu.EditImageProfile => "Edit Image",
                    ProfileImageMenu.ViewProfileImage => "View Profile",
                    ProfileImageMenu.ViewDriverProfile => "View Driver Profile",
                    _ => ""
                };

#if ANDROID
Android.Widget.Toast.MakeText(Android.App.Application.Context, message, Android.Widget.ToastLength.Short).Show();
#endif
            }
        }
    }
}
