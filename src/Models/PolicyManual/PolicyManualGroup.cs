/*
 * A list of PolicyManual items that also carries a category id and name.
 */
using System.Collections.Generic;

namespace OfficerReports.Models.PolicyManual;

public class PolicyManualGroup : List<PolicyManual>
{
    public int CategoryId { get; set; }

    public string CategoryName { get; set; }

}
