/*
 * Checks writing and reading pass-on logs from the site menu. Logs are written with an attached
 * file, with no note, or while offline. The logs written here are then read back newest first,
 * opened in detail and marked read. Each test checks the server's passOnLogs and passOnLogReads
 * records against what the view models show.
 */
using OfficerReports.Models.PassOnLog;
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.PassOnLog;
using OfficerReports.Views;
using OfficerReports.Views.PassOnLog;

namespace OfficerReports.Tests;

public class PassOnLogTests
{
    /// <summary>
    /// Opens the write page and fills in the shift and note but does not submit, so the caller can
    /// attach a file or change connectivity first.
    /// </summary>
    private static async Task<PassOnLogReportViewModel> OpenWrite(AppDriver app, SiteMenuViewModel siteMenu, string postShift, string note)
    {
        await app.Tap(siteMenu.PassOnLogWriteCommand);
        var log = await app.ViewModel<PassOnLogReportViewModel>();
        log.PostShift = postShift;
        log.Note = note;
        return log;
    }

    [Fact]
    public async Task WrittenLogsAreReadNewestFirstAndMarkedRead()
    {
        await using var app = await AppDriver.Start();
        var siteMenu = await SiteTests.OpenSite(app);
        var first = await OpenWrite(app, siteMenu, "Gate, day", "Gate 2 lock is stiff");
        // The file is attached before submit, so it is sent with this log and later shows on the
        // log's detail page.
        await app.AttachFile("lock.txt", "lock notes");
        await app.Tap(first.SubmitCommand);
        await app.Page<SiteMenuView>();
        await app.Tap((await OpenWrite(app, siteMenu, "Gate, night", "Keys are with the supervisor")).SubmitCommand);
        await app.Page<SiteMenuView>();

        await app.Tap(siteMenu.PassOnLogReadCommand);
        var read = await app.ViewModel<PassOnLogReadViewModel>();
        // The second log was written last, so newest-first order puts its note at index 0, and
        // both logs start out Unread.
        await AppDriver.Until(() => read.PassOnLogRead.Count == 2, "the two logs");
        Assert.Equal(new[] { "Keys are with the supervisor", "Gate 2 lock is stiff" }, read.PassOnLogRead.Select(l => l.Note));
        Assert.All(read.PassOnLogRead, l => Assert.Equal("Unread", l.ReadStatus));

        // Index 1 is the older log, the one with the attached file.
        await app.Tap(read.SelectPassOnLogReadCommand, read.PassOnLogRead[1]);
        var detail = await app.ViewModel<PassOnLogDetailViewModel>();
        await AppDriver.Until(() => detail.PassOnLogDetailRecord != null, "the log's detail");
        Assert.Equal("Gate 2 lock is stiff", detail.PassOnLogDetailRecord.Note);
        Assert.Equal("John Doe", detail.PassOnLogDetailRecord.EnteredBy);
        Assert.Equal("lock.txt", Assert.Single(detail.MediaUrlList).EntityFileName);

        // Marking the log read returns to the list page.
        await app.Tap(detail.MarkAsReadCommand);
        await app.Page<PassOnLogReadView>();
        // The wait covers the list reloading. Only the opened log turns Read, and a single
        // passOnLogReads record shows that one read was stored.
        await AppDriver.Until(() => read.PassOnLogRead.Count == 2 && read.PassOnLogRead[1].ReadStatus == "Read", "the log to read as read");
        Assert.Equal("Unread", read.PassOnLogRead[0].ReadStatus);
        Assert.Single(app.Records("passOnLogReads"));
    }

    [Fact]
    public async Task ALogWithoutANoteIsRefused()
    {
        await using var app = await AppDriver.Start();
        var log = await OpenWrite(app, await SiteTests.OpenSite(app), "Gate, day", "");

        await app.Tap(log.SubmitCommand);
        // The note's error is read from the second entry on the page. With no note, nothing is
        // sent to the server.
        Assert.Equal("Note is required", app.Entries()[1].Errors.Values.Single());
        Assert.Empty(app.Records("passOnLogs"));
    }

    [Fact]
    public async Task ALogWrittenOfflineIsSentOnceOnline()
    {
        await using var app = await AppDriver.Start();
        var log = await OpenWrite(app, await SiteTests.OpenSite(app), "Lobby", "Written offline");
        // Connectivity goes off after the page is filled but before submit, so the submit caches
        // the log instead of sending it.
        app.Phone.Connectivity.Online = false;

        await app.Tap(log.SubmitCommand);
        await app.AlertContaining("You are offline");
        Assert.Equal("Written offline", Helpers.RealmService.GetRealm().All<CreatePassOnLogReportRequestDto>().Single().Note);
        Assert.Empty(app.Records("passOnLogs"));

        app.Phone.Connectivity.Online = true;
        // The server record and the cached request leaving Realm are waited for separately.
        await AppDriver.Until(() => app.Records("passOnLogs").Count == 1, "the cached log to be sent");
        await AppDriver.Until(() => !Helpers.RealmService.GetRealm().All<CreatePassOnLogReportRequestDto>().Any(), "the sent log to leave Realm");
        Assert.Equal("Lobby", (string)Assert.Single(app.Records("passOnLogs"))["postShift"]);
    }
}
