/*
 * Code-behind for the tag reader page, whose constructor only builds the XAML-declared layout.
 */
namespace OfficerReports.Views.TagManager;

using Resources.Strings;
using Views.Base;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TagReaderView : ContentPageBase
{
    public TagReaderView()
    {
        InitializeComponent();
    }
}
