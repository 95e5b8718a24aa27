/*
 * Runs vacation requests end to end: submitting from the main menu or a site menu, listing them on
 * the review page, withdrawing one, viewing its comments, and refusing an end date before the
 * start. Request fills in the form and submits it. Review opens the review page and waits until
 * its requests have loaded, because they can arrive after the page appears. Each result is checked
 * both in the server's vacationRequests records and in the review view model.
 */
using OfficerReports.ViewModels.Vacation;
using OfficerReports.Views;
using OfficerReports.Views.Vacation;

namespace OfficerReports.Tests;

public class VacationTests
{
    /// <summary>
    /// Sets the three form fields before tapping submit; the date check runs on submit, as the
    /// refused-date test shows.
    /// </summary>
    private static async Task Request(AppDriver app, System.Windows.Input.ICommand open, string start, string end, string comments)
    {
        await app.Tap(open);
        var request = await app.ViewModel<VacationRequestViewModel>();
        request.StartDate = start;
        request.EndDate = end;
        request.Comments = comments;
        await app.Tap(request.SubmitCommand);
    }

    private static async Task<VacationReviewView> Review(AppDriver app, System.Windows.Input.ICommand open)
    {
        await app.Tap(open);
        var page = await app.Page<VacationReviewView>();
        await AppDriver.Until(() => page.Model?.VacationRequests != null, "the vacation requests");
        return page;
    }

    [Fact]
    public async Task TwoRequestsFromTheMainMenuAreListedPendingWithTheirDates()
    {
        await using var app = await AppDriver.Start();
        var menu = await SignInTests.SignIn(app);
        await Request(app, menu.VacationRequestCommand, "10/07/2026", "24/07/2026", "Summer trip");
        // Waiting for the menu before the next request confirms that the first submit returned
        // there.
        await app.Page<MenuView>();
        await app.AlertContaining("Vacation Request Success");
        await Request(app, menu.VacationRequestCommand, "21/12/2026", "21/12/2026", "Wedding");
        await app.Page<MenuView>();

        Assert.Equal(new[] { "Summer trip", "Wedding" }, app.Records("vacationRequests").Select(r => (string)r["comments"]));
        var requests = (await Review(app, menu.VacationReviewCommand)).Model.VacationRequests;
        Assert.Equal(new[] { "Pending", "Pending" }, requests.Select(r => r.VacationRequestStatusName));
        // Dates are entered day first: "10/07/2026" reads back as 10 July 2026 and "24/07/2026" as
        // 24 July.
        Assert.Equal(new DateTime(2026, 7, 10), requests[0].StartDate);
        Assert.Equal(new DateTime(2026, 7, 24), requests[0].EndDate);
        Assert.Equal(new DateTime(2026, 12, 21), requests[1].EndDate);
    }

    [Fact]
    public async Task AWithdrawnRequestChangesOnTheServerAndInTheListAndItsCommentsShow()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await Request(app, siteMenu.VacationRequestCommand, "01/08/2026", "05/08/2026", "Family visit");
        await Request(app, siteMenu.VacationRequestCommand, "01/09/2026", "02/09/2026", "Moving house");
        var page = await Review(app, siteMenu.VacationReviewCommand);

        // Withdrawing the second request first asks for confirmation. The server then holds status
        // 1 for the untouched request and 4 for the withdrawn one, which the list shows as Pending
        // and Withdrawn.
        await app.Tap(page.Model.WithdrawCommand, page.Model.VacationRequests[1]);
        Assert.Contains(app.Phone.Alerts, a => a.Message == "Are you sure you want to withdraw this request?");
        Assert.Equal(new[] { 1, 4 }, app.Records("vacationRequests").Select(r => (int)r["vacationRequestStatusId"]));
        Assert.Equal(new[] { "Pending", "Withdrawn" }, page.Model.VacationRequests.Select(r => r.VacationRequestStatusName));

        // The comments open in an alert titled Comments that holds the text given when the request
        // was submitted.
        await app.Tap(page.Model.ShowCommentsCommand, page.Model.VacationRequests[1]);
        Assert.Equal("Comments", (await app.AlertContaining("Moving house")).Title);
    }

    [Fact]
    public async Task AnEndDateBeforeTheStartIsRefusedAndNothingIsSent()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        await Request(app, siteMenu.VacationRequestCommand, "10/07/2026", "09/07/2026", "Backwards");

        // The error is attached to the second form entry. The page stays on the request form, and
        // no record reaches the server.
        Assert.Equal("The end date cannot be before the start date", app.Entries()[1].Errors.Values.Single());
        Assert.IsType<VacationRequestView>(app.CurrentPage);
        Assert.Empty(app.Records("vacationRequests"));
    }
}
