/*
 * Shows details for a tapped scheduler appointment: it finds the view model schedule with the same
 * SurrogateId and builds an alert from its site, officers and description. It stops silently when
 * nothing was tapped, the binding context isn't a SchedulerViewModel, or no schedule matches.
 */
using Syncfusion.Maui.Scheduler;
using OfficerReports.Models.Scheduler;
using OfficerReports.ViewModels.Scheduler;
using OfficerReports.Views.Base;
using OfficerReports.Resources.Strings;

namespace OfficerReports.Views.Scheduler;

public partial class SchedulerView : ContentPageBase
{
    #region Constructors

    public SchedulerView()
    {
        InitializeComponent();
    }
    #endregion Constructors

    #region Other Methods
    private void SfScheduler_Tapped(object sender, SchedulerTappedEventArgs e)
    {
        var appointment = e.Appointments?.FirstOrDefault();
        if (appointment == null)
            return;

        if (BindingContext is not SchedulerViewModel vm)
            return;

        // An appointment that isn't a Schedule yields a null id here, so the lookup below compares
        // each SurrogateId against null.
        int? surrogateId = (appointment as Schedule)?.SurrogateId;

        var schedule = vm.Schedules.FirstOrDefault(s => 
            s.SurrogateId == surrogateId);

        if (schedule == null)
            return;

        string title = schedule.Title;
        string body = $"{AppResource.Site}: {schedule.SiteName}";

        if (schedule.OfficerList != null && schedule.OfficerList.Count > 0)
        {
            body += $"\n\n{AppResource.Officers}:\n";
            foreach (var officer in schedule.OfficerList)
            {   
                body += $"{officer.UserName} | ";
            }

            // Each officer name is followed by " | ", so only the trailing separator is cut:
            // officers A and B give "A | B | ", then "A | B".
            var idx = body.LastIndexOf(" | ", StringComparison.InvariantCulture);
            if (idx >= 0 && idx == body.Length - 3)
            {
                body = body.Remove(idx);
            }
        }
        else
        {
            body += $"\n\n{AppResource.NoOfficersScheduled}\n";
        }

        if (!string.IsNullOrEmpty(schedule.Description))
        {
            body += $"\n\n{AppResource.Description}:\n{schedule.Description}";
        }
        
        // The returned task is not awaited, so the handler returns while the alert is still open.
        DisplayAlert(title, body, AppResource.Ok.ToUpper());
    }
    #endregion Other Methods
}
