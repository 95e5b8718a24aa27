using OfficerReports.Models.DataReports;

namespace OfficerReports.Services.Storage;

public interface IAzureStorageService
{
    /// <summary>
    /// Uploads the files to blob storage with a SAS token from the API and records them against the
    /// report; retried retryCount more times on failure; with isBackground no progress is shown.
    /// </summary>
    Task<FileUploadStatus> UploadFiles(IList<BlobFilesDirectoryInfo> directories, EntityRequest entityRequest, int retryCount, bool isBackground);
}
