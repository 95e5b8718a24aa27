/*
 * Caches a report's files, tagging them by report, entity type, purpose, section, customer and
 * site; customReportId is 0 when omitted.
 */
using System;
using Realms;

namespace OfficerReports.Services.Base;

public interface ICacheFileService
{
    void CacheFiles(IList<Models.FileInfo> files, Guid reportId, int entityType, string purpose, string section, int customerId, int siteId, int customReportId = 0);
}
