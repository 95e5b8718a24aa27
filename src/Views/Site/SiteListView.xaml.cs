/*
 * Loads the page's XAML, then passes the tag-writer flag to its site list view model.
 */
using OfficerReports.ViewModels.Site;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.Site;

public partial class SiteListView : ContentPageBase
{
    public SiteListView(bool isTagWriterFlow = false)
    {
        InitializeComponent();
        Model.IsTagWriterFlow = isTagWriterFlow;
    }

    /// <summary>
    /// A BindingContext of any other type makes this cast throw.
    /// </summary>
    public SiteListViewModel Model => (SiteListViewModel)BindingContext;
}
