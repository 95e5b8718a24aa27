/*
 * Reads the equipment types for temperature logs and sends a new log, alongside the members of
 * ICacheFileService.
 */
using OfficerReports.Models.Base;
using OfficerReports.Models.TemperatureLog;

namespace OfficerReports.Services.TemperatureLog;

public interface ITemperatureLogService : Base.ICacheFileService
{
    Task<ApiResponse> GetEquipmentTypes();
    Task<ApiResponse> CreateTemperatureLog(CreateTemperatureLogRequest request);
}
