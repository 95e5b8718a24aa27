/*
 * One key and value pair of a request's query string.
 */
namespace OfficerReports.Models.Base;

public class QueryString
{
    public string Key { get; set; }
    public string Value { get; set; }
}
