/*
 * Chat groups page. Model casts BindingContext directly, so reading it throws if the context is
 * another type.
 */
using OfficerReports.ViewModels.Chat;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.Chat;

public partial class ChatGroupsView : ContentPageBase
{
    public ChatGroupsView()
    {
        InitializeComponent();
    }

    public ChatGroupsViewModel Model => (ChatGroupsViewModel)BindingContext;
}
