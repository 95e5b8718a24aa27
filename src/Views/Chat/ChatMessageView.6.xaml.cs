using OfficerReports.Models.Chat;
using OfficerReports.Models;
using OfficerReports.ViewModels.Chat;
using OfficerReports.Views.Base;
using OfficerReports.Resources.Strings;

namespace OfficerReports.Views.Chat;

public partial class ChatMessageView : ContentPageBase
{
    public ChatMessageView()
    {
        InitializeComponent();
        // Creates its own view model instance, separate from the "vm" resource declared in XAML.
        BindingContext = new ChatMessageViewModel();
    }

    /// <summary>
    /// Shown only when the message's MessageContent.IsOffline is true, so the action sheet applies
    /// to messages that failed to send; the tapped button's BindingContext is the Message row.
    /// </summary>
    private async void ErrorIconClicked(object sender, EventArgs e)
    {
        string[] options = new string[] { AppResource.Resend, AppResource.Delete };

        // Returns the chosen label, or Cancel or null when dismissed, which matches neither branch
        // and leaves the message untouched.
        string selectedOption = await DisplayActionSheet(AppResource.OperationSelection, AppResource.Cancel, null, options);

        if (selectedOption == AppResource.Resend)
            await Fly.ResendMessage(((sender as ImageButton).BindingContext as Message).MessageContent);
        else if (selectedOption == AppResource.Delete)
            await Fly.DeleteMessage(((sender as ImageButton).BindingContext as Message).MessageContent);

        return;
    }
}
