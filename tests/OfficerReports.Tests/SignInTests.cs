/*
 * Checks signing in and out, a wrong password, empty fields, a remembered sign-in across a restart
 * and the forgot-username flow. SignIn expects the login page to be current and is also used by
 * other test classes to reach the main menu. Sign-in and sign-out are checked through the
 * OneSignal external id, the static logged-in user and the server's signOutLogs records.
 */
using OfficerReports.ViewModels;
using OfficerReports.ViewModels.User;
using OfficerReports.Views;
using OneSignalSDK.DotNet;

namespace OfficerReports.Tests;

public class SignInTests
{
    /// <summary>
    /// Signs in as jdoe unless another user is given, waits for the main menu page and returns its
    /// view model.
    /// </summary>
    public static async Task<MenuViewModel> SignIn(AppDriver app, string userName = "jdoe", string password = "Secret#1")
    {
        var login = await app.ViewModel<LoginViewModel>();
        login.UserName = userName;
        login.Password = password;
        await app.Tap(login.SignInCommand);
        await app.Page<MenuView>();
        return await app.ViewModel<MenuViewModel>();
    }

    [Fact]
    public async Task SignInOpensTheMenuAndSignOutReturnsToSignIn()
    {
        await using var app = await AppDriver.Start();
        await app.Page<LoginView>();

        var menu = await SignIn(app);

        Assert.True(menu.IsTagManagerAvailable);
        // Signing in sets the push notification external id for the user, and signing out clears
        // it.
        Assert.Equal("100-1", OneSignal.User.ExternalId);
        Assert.Equal(1, MenuViewModel.LoggedInUser.UserId);

        await app.Tap(menu.SignOutCommand);
        await app.Page<LoginView>();
        // Signing out from the main menu logs a record with site id 0, because no site is open.
        Assert.Single(app.Records("signOutLogs"), l => (int)l["userId"] == 1 && (int)l["clientSiteId"] == 0);
        Assert.Null(OneSignal.User.ExternalId);
    }

    [Fact]
    public async Task WrongPasswordShowsTheServersMessageAndStays()
    {
        await using var app = await AppDriver.Start();
        var login = await app.ViewModel<LoginViewModel>();
        login.UserName = "jdoe";
        login.Password = "wrong";

        await app.Tap(login.SignInCommand);

        // The server's message is shown as an alert, and the login page stays current.
        await app.AlertContaining("Invalid username or password");
        Assert.IsType<LoginView>(app.CurrentPage);
    }

    [Fact]
    public async Task EmptyFieldsAreRefusedWithTheirMessages()
    {
        await using var app = await AppDriver.Start();
        var login = await app.ViewModel<LoginViewModel>();
        login.UserName = "jdoe";

        await app.Tap(login.SignInCommand);

        // Only the password entry has an error, and no alert is shown, so validation is reported
        // on the entry alone.
        var password = app.Entries().Single(e => e.Title == "Password");
        Assert.Equal("Password is required", Assert.Single(password.Errors.Values));
        Assert.Empty(app.Entries().Single(e => e.Title == "Username").Errors);
        Assert.Empty(app.Phone.Alerts);
        Assert.IsType<LoginView>(app.CurrentPage);
    }

    [Fact]
    public async Task ARememberedSignInOpensTheMenuAfterARestart()
    {
        await using var app = await AppDriver.Start();
        await SignIn(app, "asmith", "Secret#2");

        // After the restart, no sign-in step is needed: the remembered user lands on the menu.
        app.Restart();

        var menu = await app.ViewModel<MenuViewModel>();
        // The second user has no tag manager, unlike jdoe, and its own external id is set again.
        Assert.False(menu.IsTagManagerAvailable);
        Assert.Equal("100-2", OneSignal.User.ExternalId);
    }

    [Fact]
    public async Task ForgotUsernameSendsTheEmailAndShowsTheAnswer()
    {
        await using var app = await AppDriver.Start();
        var login = await app.ViewModel<LoginViewModel>();
        await app.Tap(login.ForgotUsernameCommand);
        var forgot = await app.ViewModel<ForgotUsernameViewModel>();

        forgot.Email = "nobody@example.com";
        await app.Tap(forgot.SubmitCommand);
        // An address no account uses gets the server's refusal as an alert.
        await app.AlertContaining("No account uses this e-mail address");

        forgot.Email = "anna.smith@example.com";
        await app.Tap(forgot.SubmitCommand);
        await app.AlertContaining("Your username has been sent to anna.smith@example.com");
        Assert.Single(app.Records("sentEmails"), m => (string)m["text"] == "asmith");
        // A successful send clears the email field, and exactly one email holding the username is
        // recorded.
        Assert.Equal(string.Empty, forgot.Email);

        await app.Tap(forgot.GoBackCommand);
        await app.Page<LoginView>();
    }
}
