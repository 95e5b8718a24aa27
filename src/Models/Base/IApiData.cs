/*
 * Lets a type convert itself into an ApiData object through ToApiObject.
 */
using OfficerReports.Models.Base;

namespace OfficerReports.Models.Base;

public interface IApiData
{
    ApiData ToApiObject();
}
