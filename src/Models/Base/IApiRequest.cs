/*
 * Lets a type produce its ApiRequest form through ToApiRequest.
 */
namespace OfficerReports.Models.Base;

public interface IApiRequest
{
    ApiRequest ToApiRequest();
}
