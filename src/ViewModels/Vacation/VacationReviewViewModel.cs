/*
 * Shows the officer's vacation requests and lets each be withdrawn or have its comments read.
 * InitializeAsync starts the fetch without awaiting it, and the list is filled whenever that call
 * succeeds. A withdrawal asks for confirmation first and, on success, swaps in the updated request
 * returned by the service.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Models.Vacation;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Vacation;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.ViewModels.Vacation;

/// <summary>
/// The officer's vacation requests with their status; a pending one can be withdrawn.
/// </summary>
public partial class VacationReviewViewModel : ViewModelBase
{
    private readonly IVacationService _vacationService;
    private ObservableCollection<VacationRequest> _vacationRequests;

    public VacationReviewViewModel(IVacationService vacationService)
    {
        _vacationService = vacationService;
    }

    public ObservableCollection<VacationRequest> VacationRequests
    {
        get => _vacationRequests;
        set
        {
            _vacationRequests = value;
            RaisePropertyChanged(() => VacationRequests);
        }
    }

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Vacation_Review;
        _ = CallApi(_vacationService.GetVacationRequests,
            response => VacationRequests = new ObservableCollection<VacationRequest>((List<VacationRequest>)response.ProcessedData));
        return base.InitializeAsync(query);
    }

    [RelayCommand]
    private async Task Withdraw(VacationRequest request)
    {
        if (!await DialogService.Confirm(AppResource.Withdraw_Confirmation))
            return;

        // request must be an element of VacationRequests: IndexOf finds it by Equals, and a result
        // of -1 would make the indexer throw. Setting by index raises a Replace change for that
        // one item rather than resetting the list.
        await CallApi(() => _vacationService.WithdrawVacationRequest(request.VacationRequestId), response =>
        {
            // The row shows the request as the server now holds it.
            VacationRequests[VacationRequests.IndexOf(request)] = (VacationRequest)response.ProcessedData;
            DialogService.ShowMessage(AppResource.Success, AppResource.Withdraw_Success_Message);
        });
    }

    [RelayCommand]
    private Task ShowComments(VacationRequest request) => DialogService.ShowMessageAsync(AppResource.Comments, request.Comments);
}
