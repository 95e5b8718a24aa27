/*
 * Fetches the post orders on initialize without awaiting them. The base initialization is
 * therefore returned at once, and PostOrders stays null until the response arrives and a new
 * collection replaces it.
 */
using System.Collections.ObjectModel;
using OfficerReports.Models.PostOrder;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.PostOrder;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.ViewModels.PostOrder;

/// <summary>
/// The post orders of the site chosen in the site list.
/// </summary>
public class PostOrderViewModel : ViewModelBase
{
    private readonly IPostOrderService _postOrderService;
    private ObservableCollection<PostOrderDetail> _postOrders;

    public PostOrderViewModel(IPostOrderService postOrderService)
    {
        _postOrderService = postOrderService;
    }

    public ObservableCollection<PostOrderDetail> PostOrders
    {
        get => _postOrders;
        set
        {
            _postOrders = value;
            RaisePropertyChanged(() => PostOrders);
        }
    }

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Post_Orders;
        // No site id is passed from here; GetPostOrder takes no arguments.
        _ = CallApi(_postOrderService.GetPostOrder,
            response => PostOrders = new ObservableCollection<PostOrderDetail>((List<PostOrderDetail>)response.ProcessedData));
        return base.InitializeAsync(query);
    }
}
