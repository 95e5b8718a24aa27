namespace OfficerReports.Models.PostOrder;

/// <summary>
/// One of a site's post orders: the instructions officers on that post follow.
/// </summary>
public class PostOrderDetail
{
    public string Title { get; set; }

    public string Description { get; set; }
}
