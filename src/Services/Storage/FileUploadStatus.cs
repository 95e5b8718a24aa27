/*
 * The two outcomes an upload reports: it succeeded or it failed.
 */
namespace OfficerReports.Services.Storage;

public enum FileUploadStatus
{
    Success,
    Failed
}
