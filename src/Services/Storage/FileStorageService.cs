/*
 * Copies an attachment stream into a new folder of its own under the cache's attachments directory
 * and returns the copy's path; cached copies can later be deleted by path.
 */
namespace OfficerReports.Services.Storage;

public class FileStorageService : IFileStorageService
{
    public async Task<string> SaveFileToCache(Stream content, string fileName)
    {
        // Each call gets a fresh GUID folder, so two attachments with the same file name can both
        // be kept.
        var folder = Directory.CreateDirectory(Path.Combine(FileSystem.CacheDirectory, "attachments", Guid.NewGuid().ToString("N")));
        var path = Path.Combine(folder.FullName, Path.GetFileName(fileName));
        await using var file = File.Create(path);
        await content.CopyToAsync(file);
        return path;
    }

    public void ClearFileFromCache(string fullPath)
    {
        // A file is deleted only if it exists and its path begins with the cache directory; null
        // or empty paths are ignored.
        if (!string.IsNullOrEmpty(fullPath) && fullPath.StartsWith(FileSystem.CacheDirectory) && File.Exists(fullPath))
            File.Delete(fullPath);
    }
}
