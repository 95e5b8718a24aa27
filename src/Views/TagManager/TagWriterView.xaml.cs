/*
 * Page whose constructor passes the given stop tag information to the TagWriterViewModel it
 * expects as its binding context.
 */
using OfficerReports.Models.TagManager;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.TagManager;

public partial class TagWriterView : ContentPageBase
{
    #region Constructor

    public TagWriterView(StopTagInformation stopTagInformation)
    {
        // Runs first so the page's markup is loaded before the binding context is cast and given
        // the tag information.
        InitializeComponent();

        ((ViewModels.TagManager.TagWriterViewModel)BindingContext).StopTagInformation = stopTagInformation;
    }

    #endregion
}
