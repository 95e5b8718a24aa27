/*
 * Post order page; its code only loads the XAML markup.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.PostOrder;

public partial class PostOrderView : ContentPageBase
{
    public PostOrderView()
    {
        InitializeComponent();
    }
}
