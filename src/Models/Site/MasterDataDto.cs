using Newtonsoft.Json;
using OfficerReports.Models.Base;
using Realms;

namespace OfficerReports.Models.Site;

/// <summary>
/// The master data as Realm keeps it: the server's JSON, read back as MasterData.
/// </summary>
public class MasterDataDto : RealmObject, IApiData
{
    [PrimaryKey]
    public int Id { get; set; }

    public string Json { get; set; }

    public ApiData ToApiObject()
    {
        return string.IsNullOrEmpty(Json) ? null : JsonConvert.DeserializeObject<MasterData>(Json);
    }
}
