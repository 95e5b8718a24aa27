using OfficerReports.Models.Base;
using OfficerReports.Services.Base;
using System.Threading.Tasks;
using OfficerReports.Models.FieldInspection;

namespace OfficerReports.Services.FieldInspection;

/// <summary>
/// Extends ICacheFileService, so inspection files are cached through the same service that submits
/// the inspection.
/// </summary>
public interface IFieldInspectionService : ICacheFileService
{
    /// <summary>
    /// Submits the field inspection to the backend
    /// </summary>
    /// <param name="request"></param>
    /// <returns>API Response</returns>
	Task<ApiResponse> CreateFieldInspectionRequest(CreateFieldInspectionRequest request);

    Task<ApiResponse> GetFieldInspectionOfficerList();
}
