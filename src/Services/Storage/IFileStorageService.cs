namespace OfficerReports.Services.Storage;

/// <summary>
/// The copies of attached files the app keeps until they are uploaded.
/// </summary>
public interface IFileStorageService
{
    /// <summary>
    /// Copies a picked file into the app's cache folder and returns the copy's path.
    /// </summary>
    Task<string> SaveFileToCache(Stream content, string fileName);

    void ClearFileFromCache(string fullPath);
}
