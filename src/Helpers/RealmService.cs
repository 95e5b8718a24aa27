using Realms;

namespace OfficerReports.Helpers;

/// <summary>
/// A way to expose the public realm instance
/// </summary>
public static class RealmService
{
    /// <summary>
    /// With no path Realm uses its default file. When the schema changes, the local file is deleted
    /// rather than migrated, losing stored data.
    /// </summary>
    private static readonly RealmConfiguration _config = new(null!)
    {
        ShouldDeleteIfMigrationNeeded = true
    };

    public static Realm GetRealm()
    {
        return Realm.GetInstance(_config);
    }
}
