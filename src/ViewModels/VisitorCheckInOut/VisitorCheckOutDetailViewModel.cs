/*
 * Holds one checked-in visitor and an exit note, and checks the visitor out through the service.
 * On success it pops the detail page and then shows a success message. When CallApi does not run
 * its success callback, the page stays open and nothing is shown.
 */
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Models.VisitorCheckInOut;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.VisitorCheckInOut;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.ViewModels.VisitorCheckInOut;

/// <summary>
/// A checked-in visitor's details; checking out sends the exit note.
/// </summary>
public partial class VisitorCheckOutDetailViewModel : ViewModelBase
{
    #region DataMembers

    private readonly IVisitorCheckInOutService _visitorCheckInOutService;
    private VisitorCheckOutRecord _visitorCheckOutDetail;
    private string _noteExit;

    #endregion

    #region Constructor

    public VisitorCheckOutDetailViewModel(IVisitorCheckInOutService visitorCheckInOutService)
    {
        _visitorCheckInOutService = visitorCheckInOutService;
    }

    #endregion

    #region Properties

    public VisitorCheckOutRecord VisitorCheckOutDetail
    {
        get => _visitorCheckOutDetail;
        set
        {
            _visitorCheckOutDetail = value;
            RaisePropertyChanged(() => VisitorCheckOutDetail);
        }
    }

    public string NoteExit
    {
        get => _noteExit;
        set
        {
            _noteExit = value;
            RaisePropertyChanged(() => NoteExit);
        }
    }

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Visitor_Details;
        return base.InitializeAsync(query);
    }

    #endregion

    #region Commands

    [RelayCommand]
    private async Task VisitorCheckOut()
    {
        var checkedOut = false;
        // VisitorCheckOutDetail is dereferenced for ReportId, so it must be set before the command
        // runs; NoteExit is sent as it is and may be null or empty. checkedOut turns true only
        // inside the success callback.
        await CallApi(() => _visitorCheckInOutService.VisitorCheckOut(new VisitorCheckOutRequest
        {
            ReportId = VisitorCheckOutDetail.ReportId,
            NoteExit = NoteExit
        }), _ => checkedOut = true);
        if (!checkedOut)
            return;

        // Popping first means the message comes after leaving the detail page.
        await NavigationService.PopAsync();
        await DialogService.ShowMessageAsync(AppResource.Success, AppResource.Visitor_Check_Out_Success);
    }

    #endregion
}
