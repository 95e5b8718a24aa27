/*
 * Backs the Site Check Report form: the user enters free-text details and can attach files. It
 * hooks into ReportViewModelBase by overriding its report id, messages, form clearing, validation
 * fields and API submission. On submit it builds a CreateSiteCheckReport from the current site in
 * SiteMenuViewModel, the details and whether any files are attached. It then sends the report
 * through ISiteCheckReportService. The same service instance is also passed to the base
 * constructor.
 */
using Microsoft.Extensions.Logging;
using OfficerReports.Models.SiteCheckReport;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.SiteCheckReport;
using OfficerReports.Services.Storage;
using OfficerReports.Services.User;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace OfficerReports.ViewModels.SiteCheckReport
{
    public class SiteCheckReportViewModel : ReportViewModelBase
    {
        private readonly ISiteCheckReportService _siteCheckReportService;
        private string _details;

        public SiteCheckReportViewModel(ISiteCheckReportService siteCheckReportService, IAzureStorageService azureStorageService,
            IUserService userService, IFileStorageService fileStorageService, ILogger<ReportViewModelBase> logger)
            : base(azureStorageService, userService, siteCheckReportService, fileStorageService, logger)
        {
            _siteCheckReportService = siteCheckReportService;
        }

        public string Details
        {
            get => _details;
            set
            {
                _details = value;
                RaisePropertyChanged(() => Details);
            }
        }

        /// <summary>
        /// The fixed id this report type reports to the base class.
        /// </summary>
        protected override int ReportId => 12; //Site Check Report

        protected override string SuccessMessage => AppResource.Site_Check_Report_Submitted;
        protected override string ConfirmSubmitMessage => null;

        protected override void ClearFormInternal()
        {
            Details = string.Empty;
            // The null-conditional lets clearing run when no file list exists yet.
            Files?.Clear();
        }

        protected override async Task<Models.Base.ApiResponse> ExecuteSubmitToApi()
        {
            var report = new CreateSiteCheckReport
            {
                ClientSiteId = SiteMenuViewModel.Site.ClientSiteId,
                Details = Details,
                ClientId = SiteMenuViewModel.Site.ClientId,
                IsAttachmentAdded = Files?.Count > 0
            };
            return await _siteCheckReportService.CreateSiteCheckReport(report);
        }

        public override Task InitializeAsync(IDictionary<string, object> query)
        {
            // The base task is started first and returned without awaiting. HeaderTitle is
            // therefore set right away, before any asynchronous base work has finished.
            var taskResult = base.InitializeAsync(query);
            HeaderTitle = AppResource.Site_Check_Report;
            return taskResult;
        }

        protected override void SetValidationFields()
        {
            // Only Details is registered, so it is the one field the validator checks on this
            // form.
            Validator.AddField(nameof(Details));
        }
    }
}
