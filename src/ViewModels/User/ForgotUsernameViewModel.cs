/*
 * Backs a form that asks the forgot service to recover a username for an entered email. Submit
 * checks the validator, which tracks the Email field registered in SetValidationFields, and then
 * hands the request to the base class's CallApi. On a response it clears the form and shows the
 * returned message in an alert.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.User;
using OfficerReports.ViewModels.Base;
using OfficerReports.ViewModels.User;
using System.Windows.Input;
using Command = Microsoft.Maui.Controls.Command;

namespace OfficerReports.ViewModels.User;
class ForgotUsernameViewModel : ViewModelBase
{
    private readonly IForgotService _forgotService;
    private string _email;

    public ForgotUsernameViewModel(IForgotService forgotService)
    {
        _forgotService = forgotService;
    }

    protected override void SetValidationFields()
    {
        Validator.AddField(nameof(Email));
    }
    public string Email
    {
        get { return _email; }
        set { _email = value; RaisePropertyChanged(() => Email); }
    }

    /// <summary>
    /// Each read of these properties builds a new Command instance.
    /// </summary>
    public ICommand SubmitCommand => new Command(() => Submit());
    public ICommand GoBackCommand => new Command(() => GoBack());


    private void Submit()
    {
        // When validation fails, no request is sent.
        if (!Validator.Validate()) return;

        CallApi(async () =>
        {
            return await _forgotService.ForgotUsername(Email);

        }, response =>
        {
            // Runs only on a response, so after a success the form is emptied before the message
            // appears.
            ClearForm();
            DialogService.ShowMessage(AppResource.Alert, response.Message);
        }, setIsBusy: false);
    }

    void GoBack()
    {
        NavigationService.PopAsync();
    }

    void ClearForm()
    {
        Validator.Reset();
        Email = string.Empty;
    }
}
