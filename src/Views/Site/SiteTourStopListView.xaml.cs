/*
 * Loads the page's XAML layout and exposes its binding context as a typed view model.
 */
using OfficerReports.ViewModels.Site;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.Site;

public partial class SiteTourStopListView : ContentPageBase
{
    #region Properties

    /// <summary>
    /// Null when the binding context is unset or of another type.
    /// </summary>
    public SiteTourStopListViewModel Model => BindingContext as SiteTourStopListViewModel;

    #endregion
    
    #region Constructor

    public SiteTourStopListView()
    {
        InitializeComponent();
    }

    #endregion
}
