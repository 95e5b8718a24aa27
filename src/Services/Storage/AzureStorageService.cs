/*
 * Uploads report files to blob storage and then records them against their report. A SAS token is
 * fetched for the customer, each file is PUT as a block blob in the token's container, and the
 * collected file URLs are posted to the API in one request. UploadFiles wraps this with retries,
 * logging and, for foreground uploads, a progress popup.
 */
using Microsoft.Extensions.Logging;
using OfficerReports.Controls;
using OfficerReports.Models;
using OfficerReports.Models.Authentication;
using OfficerReports.Models.Base;
using OfficerReports.Models.DataReports;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Base;
using OfficerReports.Services.Navigation;

namespace OfficerReports.Services.Storage;

public class AzureStorageService : ApiBaseService, IAzureStorageService
{
    private readonly INavigationService _navigationService;
    private readonly ILogger<AzureStorageService> _logger;

    public AzureStorageService(INavigationService navigationService, ILogger<AzureStorageService> logger)
    {
        _navigationService = navigationService;
        _logger = logger;
    }

    public async Task<FileUploadStatus> UploadFiles(IList<BlobFilesDirectoryInfo> directories, EntityRequest entityRequest, int retryCount, bool isBackground)
    {
        UploadProgressIndicator progress = null;
        // The popup is shown without being awaited, so the upload runs while it is open.
        // Background uploads pass a null progress handler down.
        if (!isBackground)
        {
            progress = new UploadProgressIndicator();
            _ = _navigationService.ShowPopupAsync(progress);
            progress.ProgressBarHandler.SetMessage(AppResource.Initiating_Upload);
        }

        try
        {
            // The loop has no exit condition: success returns, and an exception is caught here
            // only while attempt is below retryCount. With retryCount 2, failures on attempts 0
            // and 1 retry and a failure on attempt 2 reaches the outer catch. With 0, the first
            // failure is final.
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    await Upload(directories, entityRequest, progress?.ProgressBarHandler);
                    return FileUploadStatus.Success;
                }
                catch (Exception exception) when (attempt < retryCount)
                {
                    _logger.LogWarning(exception, "Upload failed, retrying");
                }
            }
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Upload failed");
            return FileUploadStatus.Failed;
        }
        finally
        {
            progress?.Close();
        }
    }

    private async Task Upload(IList<BlobFilesDirectoryInfo> directories, EntityRequest entityRequest, Interfaces.IProgressBarHandler progress)
    {
        var tokenResponse = await ApiClient.Get<ApiResponse>(AddParametersToUrl("Storage/GetSasToken",
            new QueryString { Key = "customerId", Value = entityRequest.CustomerId.ToString() }));
        // A failed token request throws, so it counts as a failed attempt in UploadFiles.
        if (!tokenResponse.IsSuccess)
            throw new InvalidOperationException(tokenResponse.Message);
        var sasToken = tokenResponse.GetApiData<SasToken>();

        // Flattened into (directory, file) pairs, so one index drives the progress fraction and
        // each record keeps its directory's purpose and section.
        var files = directories.SelectMany(d => d.Files.Select(f => (Directory: d, File: f))).ToList();
        var record = new EntityFilesRequest
        {
            EntityId = entityRequest.EntityId,
            EntityTypeId = entityRequest.EntityTypeId,
            SiteId = entityRequest.SiteId,
            CustomerId = entityRequest.CustomerId,
            CustomReportId = entityRequest.CustomReportId
        };

        using var client = new HttpClient();
        var blobUri = new UriBuilder(sasToken.Uri);
        for (var i = 0; i < files.Count; i++)
        {
            var (directory, file) = files[i];
            progress?.SetMessage($"{AppResource.Uploading} {file.FileName}");
            // The GUID prefix keeps blob names unique when two files share a name.
            var blobName = $"{entityRequest.EntityTypeId}/{entityRequest.EntityId}/{Guid.NewGuid():N}-{file.FileName}";
            // Keeps the token URI's query, which holds the SAS signature, and sets the path to
            // base path, container and blob name.
            var uri = new UriBuilder(blobUri.Uri) { Path = $"{blobUri.Path.TrimEnd('/')}/{sasToken.ContainerName}/{blobName}" }.Uri;

            using var content = new ByteArrayContent(await File.ReadAllBytesAsync(file.FullPath));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(file.ContentType ?? "application/octet-stream");
            using var message = new HttpRequestMessage(HttpMethod.Put, uri) { Content = content };
            message.Headers.Add("x-ms-blob-type", "BlockBlob");
            (await client.SendAsync(message)).EnsureSuccessStatusCode();

            // GetLeftPart(Path) drops the query, so the stored URL carries no SAS signature.
            record.Files.Add(new EntityFile
            {
                EntityFileName = file.FileName,
                EntityFileUrl = uri.GetLeftPart(UriPartial.Path),
                Purpose = directory.Purpose,
                Section = directory.Section
            });
            // This is the fraction of files done; for example, 3 of 4 files gives 0.75.
            progress?.SetProgress((i + 1) / (double)files.Count);
        }

        progress?.SetMessage(AppResource.Finalizing_Upload);
        // This is reached only after every file has been put. A retry after any earlier exception
        // uploads all files again under new names.
        var response = await ApiClient.Post<EntityFilesRequest, ApiResponse>("Entity/InsertEntityFiles", record);
        if (!response.IsSuccess)
            throw new InvalidOperationException(response.Message);
    }
}
