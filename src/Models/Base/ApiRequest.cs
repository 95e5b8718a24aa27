using Realms;

namespace OfficerReports.Models.Base;

/// <summary>
/// Base of every request body sent to the API. A request that can wait offline returns its Realm
/// copy from ToRealmObject.
/// </summary>
public class ApiRequest
{
    public virtual RealmObject ToRealmObject()
    {
        return null;
    }
}
