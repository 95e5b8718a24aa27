/*
 * Shared base for report forms: it fills the officer, client and site from the logged-in user and
 * the selected site, then sends the report and its attachments. The Submit command validates the
 * form, asks for confirmation if a message is set, and runs SubmitReportToApi through CallApi,
 * with OnSubmitCompleted as the completion callback. After the subclass's API call succeeds,
 * attached files are uploaded to Azure storage, or cached locally when the report was itself
 * cached or the upload fails. Subclasses supply the report id, the messages, the form clearing and
 * the actual API call.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using OfficerReports.Constants;
using OfficerReports.Helpers;
using OfficerReports.Models;
using OfficerReports.Models.Base;
using OfficerReports.Models.DataReports;
using OfficerReports.Services.Base;
using OfficerReports.Services.Dialog;
using OfficerReports.Services.OfflineBrowsing;
using OfficerReports.Services.Storage;
using OfficerReports.Services.User;
using OfficerReports.Resources.Strings;
using OfficerReports.ViewModels.Base;
using Microsoft.Extensions.Logging;

namespace OfficerReports.ViewModels;

public abstract partial class ReportViewModelBase : ViewModelBase
{
    #region DataMembers

    private readonly IAzureStorageService _azureStorageService;
    private readonly ICacheFileService _cacheFileService;
    private readonly IFileStorageService _fileStorageService;
    private readonly ILogger<ReportViewModelBase> _logger;

    private ObservableCollection<Models.FileInfo> _files;


    private string _officer;
    private string _client;
    private string _site;

    #endregion

    #region Constructor

    protected ReportViewModelBase(
        IAzureStorageService azureStorageService,
        IUserService userService,
        ICacheFileService cacheFileService,
        IFileStorageService fileStorageService,
        ILogger<ReportViewModelBase> logger)
    {
        _azureStorageService = azureStorageService;
        _cacheFileService = cacheFileService;
        _fileStorageService = fileStorageService;
        _logger = logger;
        _files = new ObservableCollection<Models.FileInfo>();

        UserService = userService;
    }

    #endregion

    #region Properties


    public ObservableCollection<Models.FileInfo> Files
    {
        get => _files;
        set
        {
            // A null assignment becomes an empty collection, so DirectoryToSubmit and bindings
            // never see null.
            _files = value ?? new ObservableCollection<Models.FileInfo>();
            RaisePropertyChanged(() => Files);
        }
    }

    public string Officer
    {
        get => _officer;
        set
        {
            _officer = value;
            RaisePropertyChanged(() => Officer);
        }
    }

    public string Client
    {
        get => _client;
        set
        {
            _client = value;
            RaisePropertyChanged(() => Client);
        }
    }

    public string Site
    {
        get => _site;
        set
        {
            _site = value;
            RaisePropertyChanged(() => Site);
        }
    }

    protected IUserService UserService { get; }

    /// <summary>
    /// Set by LoadData from the selected site, or 0 when none is selected; it feeds the cache key
    /// in Clear, the entity request and the file cache.
    /// </summary>
    protected int ClientSiteId { get; set; }

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        // Header fields are filled before base initialization runs.
        LoadData();
        return base.InitializeAsync(query);
    }

    /// <summary>
    /// By default all attached files go into one directory with the reports purpose. No files gives
    /// an empty list, which makes SubmitReportToApi return right after the report call.
    /// </summary>
    protected virtual IList<BlobFilesDirectoryInfo> DirectoryToSubmit()
    {
        if (this.Files is not null && this.Files.Any())
        {
            return new List<BlobFilesDirectoryInfo>()
            {
                new BlobFilesDirectoryInfo()
                {
                    Purpose = AppConstants.PurposeReports,
                    Files = Files.ToList()
                }
            };
        }

        return new List<BlobFilesDirectoryInfo>();
    }

    protected virtual bool IsValidState() => true;

    #endregion

    #region Commands

    [RelayCommand]
    private async Task Submit()
    {
        // Both the form validator and the subclass check must pass, or nothing is sent.
        if (!Validator.Validate() || !IsValidState())
            return;

        // A null or empty confirmation message skips the dialog.
        if (!string.IsNullOrEmpty(ConfirmSubmitMessage))
        {
            if (!await DialogService.Confirm(ConfirmSubmitMessage))
            {
                return;
            }
        }
        await CallApi<ApiResponse>(SubmitReportToApi, OnSubmitCompleted);
    }

    private async Task<ApiResponse> SubmitReportToApi()
    {
        ApiResponse? response = null;
        try
        {
            response = await ExecuteSubmitToApi();

            var directoriesToSubmit = DirectoryToSubmit();
            // Files are handled only after a successful, not-ignored response with at least one
            // directory; otherwise the response is returned as it is.
            if (response == null || !response.IsSuccess || response.IgnoreResponse || directoriesToSubmit == null ||
                directoriesToSubmit.Count <= 0) return response;

            // A cached response means the report was stored for later sending, so its files are
            // cached under response.CachedDataId with no entity id instead of being uploaded.
            if (response.IsCached)
            {
                CacheFilesLocally(directoriesToSubmit, response);
                return response;
            }

            var entityRequest = GetEntityRequest(response);
            var result = await _azureStorageService.UploadFiles(directoriesToSubmit, entityRequest, 0, false);

            if (result == FileUploadStatus.Success)
            {
                // After a successful upload, each file's local copy is cleared by its full path.
                foreach (var file in directoriesToSubmit.SelectMany(directory => directory.Files))
                {
                    _fileStorageService.ClearFileFromCache(file.FullPath);
                }

                return response;
            }

            // Failed uploads are cached against the server id, using reportId and falling back to
            // entityId; with reportId null and entityId 42 the files get 42.
            CacheFilesLocally(directoriesToSubmit, response,
                (int?)response.Data.reportId ?? (int?)response.Data.entityId);

            // The report was sent, so its form is cleared and the page closed here with the upload
            // failure message; IgnoreResponse keeps OnSubmitCompleted from doing it again.
            Clear();
            await NavigationService.PopAsync(true);
            await DialogService.ShowMessageAsync(AppResource.Alert, AppResource.File_Upload_Failed_Message);
            response.IgnoreResponse = true;
            return response;
        }
        catch (Exception ex)
        {
            // The error is logged and passed on to CallApi, which tells the officer; the form is
            // kept to be sent again.
            _logger.LogError(ex, "Error while submitting report");
            throw;
        }
    }

    private void CacheFilesLocally(IList<BlobFilesDirectoryInfo> directoriesToSubmit, ApiResponse response,
        int? entityId = null)
    {
        // Each file is stamped with the entity id before its directory is cached; the customer id
        // falls back to 0, and CustomReportId is 0 unless a subclass overrides it.
        foreach (var directory in directoriesToSubmit)
        {
            foreach (var file in directory.Files)
            {
                file.EntityId = entityId;
            }

            _cacheFileService.CacheFiles(directory.Files,
                response.CachedDataId, ReportId, directory.Purpose, directory.Section,
                UserService.GetLoggedInUserInfo()!.CustomerId!.GetValueOrDefault(), ClientSiteId, CustomReportId());
        }

        var hasAnyFile = directoriesToSubmit
            .SelectMany(directory => directory.Files)
            .Any();

        // The warning banner appears only when at least one file was cached.
        if (hasAnyFile)
        {
            DialogService.ShowOrUpdateTopNotificationBanner(AppResource.Notification_Banner_Upload_Attachments, TopNotificationBannerType.Warning);
        }
    }

    /// <summary>
    /// For a cached submission the server's message is shown in place of SuccessMessage; a null
    /// SuccessMessage shows no dialog at all.
    /// </summary>
    private async void OnSubmitCompleted(ApiResponse response)
    {
        // A submit that answered nothing keeps the form.
        if (response == null)
            return;

        Clear();

        await NavigationService.PopAsync(true);
        if (SuccessMessage != null)
        {
            await DialogService.ShowMessageAsync(AppResource.Success,
                response.IsCached ? response.Message : SuccessMessage);
        }
    }

    [RelayCommand]
    private void Clear()
    {
        ClearFormInternal();
        // Cached form values are keyed by the concrete type name and site, so ClientSiteId 15
        // clears "<TypeName>-15".
        ClearCachedProperties($"{GetType().Name}-{ClientSiteId}");
    }

    #endregion

    #region Helpers

    private void LoadData()
    {
        var user = UserService.GetLoggedInUserInfo();
        Officer = user?.FullName;

        Site = SiteMenuViewModel.Site?.SiteName;
        Client = SiteMenuViewModel.Site?.ClientName;
        ClientSiteId = SiteMenuViewModel.Site?.ClientSiteId ?? 0;
    }

    /// <summary>
    /// The default request names the report by reportId; subclasses override it when the server
    /// returns another id.
    /// </summary>
    protected virtual EntityRequest GetEntityRequest(ApiResponse response)
    {
        return new EntityRequest
        {
            EntityId = response.Data.reportId,
            EntityTypeId = ReportId,
            SiteId = ClientSiteId,
            CustomerId = UserService.GetLoggedInUserInfo()!.CustomerId!.GetValueOrDefault()
        };
    }

    protected virtual int CustomReportId()
    {
        return 0; // Do nothing. method needs to override for custom report to cache the file
    }

    #endregion

    #region AbstractMembers

    /// <summary>
    /// Identifies the report type for the entity request and the file cache.
    /// </summary>
    protected abstract int ReportId { get; }
    protected abstract string SuccessMessage { get; }
    /// <summary>
    /// A null or empty value submits without asking.
    /// </summary>
    protected abstract string ConfirmSubmitMessage { get; }
    protected abstract void ClearFormInternal();

    /// <summary>
    /// Sends the report itself; its response decides whether files are uploaded, cached or skipped.
    /// </summary>
    protected abstract Task<ApiResponse> ExecuteSubmitToApi();

    #endregion
}
