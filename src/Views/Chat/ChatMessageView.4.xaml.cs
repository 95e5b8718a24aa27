using OfficerReports.Models.Chat;
using OfficerReports.Services.ManageLocally;
using OfficerReports.Services.ManageRealmQuery;
using OfficerReports.ViewModel.DashboardVM;
using Syncfusion.Maui.Scheduler;
using Realms;
using ObservableCollections;
using OfficerReports.ViewModels;
using IAsyncDisposable = System.IAsyncDisposable;
using View = Microsoft.Maui.Controls.View;
using OfficerReports.Services.Firebase;
using OfficerReports.Services;
using OfficerReports.ViewModel.Patrol;
using OfficerReports.ViewModel;
using System.Net.Http.Json;
using OfficerReports.Services.Common;
using Newtonsoft.Json;
using OfficerReports.Models;
using OfficerReports.Events;
using CommunityToolkit.Maui.Views;
using OfficerReports.Services.AuthService;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.Chat;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ChatMessageView : ContentPageBase
{
    public ChatMessageView()
	{
		InitializeComponent();
    }

    /// <summary>
    /// Builds a template whose every instance is a fresh StackLayout listing one entry per picture,
    /// each drawn with imageTemplate. The factory runs once per created view, so layouts are never
    /// shared between messages.
    /// </summary>
    private static DataTemplate CreateImagesTemplate(DataTemplate imageTemplate)
    {
        return new DataTemplate(() =>
        {
            var imagesLayout = new StackLayout { StyleId = "imagesLayout" };
            // The path is relative to each message's BindingContext; a null MessageContent or
            // Images leaves the stack empty.
            imagesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "MessageContent.Images");
            BindableLayout.SetItemTemplate(imagesLayout, imageTemplate);
            return imagesLayout;
        });
    }
}
