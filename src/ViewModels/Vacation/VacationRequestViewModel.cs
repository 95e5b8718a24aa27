/*
 * Collects a vacation request and submits it through the vacation service, using the shared report
 * flow of ReportViewModelBase. The dates are held as text and only turned into DateTime values
 * inside ExecuteSubmitToApi; the comments go as typed. Clearing the form empties the three text
 * properties and, unlike the check-in forms, does not touch Files.
 */
using Microsoft.Extensions.Logging;
using OfficerReports.Constants;
using OfficerReports.Models.Base;
using OfficerReports.Models.Vacation;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Storage;
using OfficerReports.Services.User;
using OfficerReports.Services.Vacation;

namespace OfficerReports.ViewModels.Vacation;

/// <summary>
/// The officer's vacation request: start and end dates (AppConstants.DateFormat) and comments.
/// </summary>
public class VacationRequestViewModel : ReportViewModelBase
{
    #region DataMembers

    private readonly IVacationService _vacationService;
    private string _startDate;
    private string _endDate;
    private string _comments;

    #endregion

    #region Constructor

    public VacationRequestViewModel(IVacationService vacationService, IAzureStorageService azureStorageService,
        IUserService userService, IFileStorageService fileStorageService, ILogger<ReportViewModelBase> logger)
        : base(azureStorageService, userService, vacationService, fileStorageService, logger)
    {
        _vacationService = vacationService;
    }

    #endregion

    #region Properties

    public string StartDate
    {
        get => _startDate;
        set
        {
            _startDate = value;
            RaisePropertyChanged(() => StartDate);
        }
    }

    public string EndDate
    {
        get => _endDate;
        set
        {
            _endDate = value;
            RaisePropertyChanged(() => EndDate);
        }
    }

    public string Comments
    {
        get => _comments;
        set
        {
            _comments = value;
            RaisePropertyChanged(() => Comments);
        }
    }

    protected override int ReportId => (int)Models.Site.ReportType.VacationRequest;
    protected override string SuccessMessage => AppResource.Vacation_Request_Success;
    protected override string ConfirmSubmitMessage => null;

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        // The base initialization starts before the header title is set; its task is what the
        // caller awaits.
        var taskResult = base.InitializeAsync(query);
        HeaderTitle = AppResource.Vacation_Request;
        return taskResult;
    }

    protected override void SetValidationFields()
    {
        Validator.AddField(nameof(StartDate));
        Validator.AddField(nameof(EndDate));
        // A third key, "DateRange", is registered besides the two date properties; no property of
        // that name exists in this class.
        Validator.AddField("DateRange");
    }

    protected override void ClearFormInternal()
    {
        StartDate = string.Empty;
        EndDate = string.Empty;
        Comments = string.Empty;
    }

    protected override Task<ApiResponse> ExecuteSubmitToApi()
    {
        // ParseExact with a null provider uses the current culture and throws FormatException when
        // a string is empty or does not match AppConstants.DateFormat, so both dates must be
        // filled in that exact format before submitting.
        return _vacationService.CreateVacationRequest(new CreateVacationRequest
        {
            StartDate = DateTime.ParseExact(StartDate, AppConstants.DateFormat, null),
            EndDate = DateTime.ParseExact(EndDate, AppConstants.DateFormat, null),
            Comments = Comments
        });
    }

    #endregion
}
