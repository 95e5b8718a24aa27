namespace OfficerReports.Models.PolicyManual;

/// <summary>
/// One manual, listed under its main category by its sub category: its text, or the address of
/// its file when it is a document.
/// </summary>
public class PolicyManual
{
    public int PolicyManualMainCategoryId { get; set; }

    public string PolicyManualMainCategory { get; set; }

    public string PolicyManualSubCategory { get; set; }

    public string Description { get; set; }

    public string FileUrl { get; set; }
}
