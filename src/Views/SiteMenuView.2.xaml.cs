using Microsoft.Maui.Controls;
using OfficerReports.Resources.Strings;
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views.Base;

namespace OfficerReports.Views;

public partial class SiteMenuView : ContentPageBase
{
    public SiteMenuView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Builds the page in code; entries bind to the auto-wired view model.
    /// </summary>
    private void InitializeComponent()
    {
        this.HasBackButton = false;
        this.ShowLogoOnHeader = true;
        this.Title = "SiteMenuView";
        this.SetValue(ViewModelLocator.AutoWireViewModelProperty, true);

        var customReportsLayout = new StackLayout();
        customReportsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(SiteMenuViewModel.CustomReports));
        BindableLayout.SetItemTemplate(customReportsLayout, new DataTemplate(() =>
        {
            var listItem = new Controls.ListItem
            {
                Style = App.Current.Resources["ListItemMarginStyle"] as Style
            };
            listItem.BindingContextChanged += (sender, args) =>
            {
                if (listItem.BindingContext is Models.Site.SiteMenuItem item)
                {
                    listItem.Title = AppResource.ResourceManager.GetString(item.Value);
                    listItem.Icon = item.IconPath ?? "daily_report";
                    listItem.IsVisible = item.IsVisible;
                    listItem.Command = item.Command;
                }
            };
            return listItem;
        }));

        var messagingItem = BindItem(new Controls.ListItem
        {
            Title = AppResource.Messaging,
            Icon = "chat",
            Style = App.Current.Resources["ListItemMarginStyle"] as Style,
            BadgeType = Controls.BadgeView.BadgeTypeOptions.Dot
        }, nameof(SiteMenuViewModel.IsMessagingVisible), nameof(SiteMenuViewModel.ChatCommand));
        messagingItem.SetBinding(Controls.ListItem.BadgeCountProperty, "UnreadMessageCount.UnreadMessagesCount");

        var sosControl = new Controls.SosControl();
        sosControl.SetBinding(Controls.SosControl.CommandProperty, nameof(SiteMenuViewModel.SosAlertCommand));

        var menuLayout = new StackLayout
        {
            Style = App.Current.Resources["ContentPaddingStyleMedium"] as Style,
            Children =
            {
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Clock_In_Out,
                    Icon = "clock",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsClockInOutVisible), nameof(SiteMenuViewModel.ClockInOutCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.View_Schedule,
                    Icon = "schedule",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsSchedulerVisible), nameof(SiteMenuViewModel.ViewSchedulerCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Tour_Tracker,
                    Icon = "map",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsTourTrackerVisible), nameof(SiteMenuViewModel.TourTrackerCommand)),
                customReportsLayout,
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Daily_Activity_Report,
                    Icon = "daily_report",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsDailyActivityReportVisible), nameof(SiteMenuViewModel.DailyActivityReportCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Site_Check_Report,
                    Icon = "site_check",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.ShowSiteCheckOption), nameof(SiteMenuViewModel.SiteCheckReportCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Field_Inspection,
                    Icon = "inspection",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.ShowFieldInspectionOption), nameof(SiteMenuViewModel.FieldInspectionCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Incident_Report,
                    Icon = "incident_report",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsIncidentReportVisible), nameof(SiteMenuViewModel.IncidentReportCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Incident_Checklist,
                    Icon = "checklist",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsIncidentChecklistVisible), nameof(SiteMenuViewModel.IncidentChecklistCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Maintenance_Report,
                    Icon = "maintenance_report",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsMaintenanceReportVisible), nameof(SiteMenuViewModel.MaintenanceReportCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Parking_Violation,
                    Icon = "parking_violation",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsParkingViolationReportVisible), nameof(SiteMenuViewModel.ParkingViolationReportCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Parking_Violation_Search,
                    Icon = "parking_violation_search",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsParkingViolationSearchVisible), nameof(SiteMenuViewModel.ParkingViolationSearchCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Pass_On_Log_Write,
                    Icon = "log_write",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsPassOnLogWriteVisible), nameof(SiteMenuViewModel.PassOnLogWriteCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Pass_On_Log_Read,
                    Icon = "log_read",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsPassOnLogReadVisible), nameof(SiteMenuViewModel.PassOnLogReadCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Policy_Manual,
                    Icon = "policy_manual",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsPolicyManualVisible), nameof(SiteMenuViewModel.PolicyManualCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Post_Orders,
                    Icon = "post_orders",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsPostOrderVisible), nameof(SiteMenuViewModel.PostOrderCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Temperature_Log,
                    Icon = "temperature",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsTemperatureLogVisible), nameof(SiteMenuViewModel.TemperatureLogCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Truck_Check_In,
                    Icon = "truck_checkin",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsTruckCheckInVisible), nameof(SiteMenuViewModel.TruckCheckInCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Truck_Check_Out,
                    Icon = "truck_checkout",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsTruckCheckOutVisible), nameof(SiteMenuViewModel.TruckCheckOutCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Vacation_Request,
                    Icon = "vacation_request",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsVacationRequestVisible), nameof(SiteMenuViewModel.VacationRequestCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Vacation_Review,
                    Icon = "vacation_review",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsVacationReviewVisible), nameof(SiteMenuViewModel.VacationReviewCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Visitor_Check_In,
                    Icon = "visitor_checkin",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsVisitorCheckInVisible), nameof(SiteMenuViewModel.VisitorCheckInCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Visitor_Check_Out,
                    Icon = "visitor_checkout",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsVisitorCheckOutLogVisible), nameof(SiteMenuViewModel.VisitorCheckOutLogCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Lone_Worker_Safety_Check,
                    Icon = "visitor_checkout",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsLoneWorkerSafetyCheckVisible), nameof(SiteMenuViewModel.LoneWorkerSafetyCheckCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Switch_Sites,
                    Icon = "switch_site",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, null, nameof(SiteMenuViewModel.SwitchSiteCommand)),
                messagingItem,
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Id_Scan,
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsIdScanVisible), nameof(SiteMenuViewModel.IdScanCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.Sign_Out,
                    Icon = "signout",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, null, nameof(SiteMenuViewModel.SignOutCommand)),
                BindItem(new Controls.ListItem
                {
                    Title = AppResource.AsotLogs,
                    Icon = "clock",
                    Style = App.Current.Resources["ListItemMarginStyle"] as Style
                }, nameof(SiteMenuViewModel.IsAsotLogsVisible), nameof(SiteMenuViewModel.AsotLogCommand)),
                sosControl
            }
        };

        var scrollView = new ScrollView
        {
            Content = menuLayout
        };

        this.SetValue(ContentPageBase.InternalContentProperty, scrollView);
    }

    /// <summary>
    /// Binds visibility only when a path is given; a null path leaves the item always visible, as
    /// with Switch Sites and Sign Out.
    /// </summary>
    private static Controls.ListItem BindItem(Controls.ListItem item, string isVisiblePath, string commandPath)
    {
        if (isVisiblePath != null)
            item.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);

        item.SetBinding(Controls.ListItem.CommandProperty, commandPath);
        return item;
    }
}
