/*
 * Builds field inspection reports stamped with the device's current location, then posts them to
 * the server when an API call is allowed or caches them otherwise; the officer list comes only
 * from cached master data. The location lookup runs first, so without a location nothing is sent
 * or cached.
 */
using OfficerReports.Constants;
using OfficerReports.Helpers;
using OfficerReports.Models.Base;
using OfficerReports.Models.FieldInspection;
using OfficerReports.Models.Site;
using OfficerReports.Services.Base;
using OfficerReports.Services.LocationService;

namespace OfficerReports.Services.FieldInspection;

public class FieldInspectionService : ApiBaseService, IFieldInspectionService
{
    public async Task<ApiResponse> CreateFieldInspectionRequest(CreateFieldInspectionRequest request)
    {
        var location = await App.ServiceProvider.GetRequiredService<ILocationService>().GetCurrentLocation(isInitialFetching: true);
        if(location == null)
        {
            // IgnoreResponse marks this result for callers; the request is neither posted nor
            // cached.
            return new ApiResponse() { IgnoreResponse = true };
        }
        request.CreatedLatitude = (decimal)location.Latitude;
        request.CreatedLongitude = (decimal)location.Longitude;
            
        if (CanCallApi())
        {
            return await ApiClient.Post<ApiRequest, ApiResponse>("Report/InsertInspectionReport", request);
        }
        else
        {
            return await CacheData(request);
        }
    }

    public async Task<ApiResponse> GetFieldInspectionOfficerList()
    {
        var masterData = GetCachedApiData<MasterDataDto>() as MasterData;
        var response = new ApiResponse() { IsCached = true, Status = true, StatusCode = 200 };
        
        if (masterData != null)
        {
            // With no cached master data, Data stays unset even though Status is true.
            response.Data = masterData.Officers;
        }
        
        return response;
    }
}
