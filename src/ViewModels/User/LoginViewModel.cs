/*
 * Signs the officer in: SignIn checks the two registered fields, then asks the user service to log
 * in, and OnSignedIn sets up the session from the returned user and makes the menu the root page.
 * When validation fails nothing further happens.
 */
using System.Windows.Input;
using OfficerReports.Helpers;
using OfficerReports.Interfaces;
using OfficerReports.Models.Base;
using OfficerReports.Services.Notifications;
using OfficerReports.Services.User;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views;
using Command = Microsoft.Maui.Controls.Command;

namespace OfficerReports.ViewModels.User;

public class LoginViewModel : ViewModelBase
{
    private readonly IUserService _userService;
    private readonly ILoggerConfigurator _loggerConfigurator;
    private readonly IOneSignalNotificationService _oneSignalNotificationService;
    private string _userName;
    private string _password;

    public LoginViewModel(IUserService userService, ILoggerConfigurator loggerConfigurator,
        IOneSignalNotificationService oneSignalNotificationService)
    {
        _userService = userService;
        _loggerConfigurator = loggerConfigurator;
        _oneSignalNotificationService = oneSignalNotificationService;
    }

    protected override void SetValidationFields()
    {
        Validator.AddField(nameof(UserName));
        Validator.AddField(nameof(Password));
    }

    public string UserName
    {
        get => _userName;
        set { _userName = value; RaisePropertyChanged(() => UserName); }
    }

    public string Password
    {
        get => _password;
        set { _password = value; RaisePropertyChanged(() => Password); }
    }

    /// <summary>
    /// Both command properties build a new Command on each read.
    /// </summary>
    public ICommand SignInCommand => new Command(SignIn);
    public ICommand ForgotUsernameCommand => new Command(() => NavigationService.PushAsync(new ForgotUsernameView()));

    private void SignIn()
    {
        if (!Validator.Validate()) return;

        CallApi(() => _userService.Login(UserName, Password), OnSignedIn);
    }

    private void OnSignedIn(ApiResponse response)
    {
        // ProcessedData is cast to the authentication User; the mimic data, logging setup and push
        // notification login all take it before any navigation happens.
        var user = (Models.Authentication.User)response.ProcessedData;
        MimicDataManager.MimicData = user.MimicData;
        _loggerConfigurator.ConfigureLogging(user);
        _oneSignalNotificationService.Login(user);

        // Only the password is emptied; the user name stays in its field. The validator is then
        // reset before the login page is replaced by MenuView.
        Password = string.Empty;
        Validator.Reset();
        NavigationService.SetRootPage(new MenuView(user, _userService.IsTagManagerAvailable));
    }
}
