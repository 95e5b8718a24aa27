/*
 * Data model extending ApiData with four lists: typed photo and media items, plus attachments and
 * comments held as untyped objects.
 */
using OfficerReports.Models.Base;
using System.Collections.Generic;

namespace OfficerReports.Models.PassOnLog
{
    public class Entity : ApiData
    {
        public List<EntityPhoto> ArrayEntityPhoto { get; set; }
        public List<EntityMedia> ArrayEntityMedia { get; set; }
        public List<object> ArrayEntityAttachment { get; set; }
        public List<object> ArrayEntityComments { get; set; }
    }
}
