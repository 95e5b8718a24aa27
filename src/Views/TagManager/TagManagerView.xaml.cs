/*
 * Code-behind for a compiled XAML page built on ContentPageBase; it only loads its markup.
 */
using OfficerReports.Views.Base;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace OfficerReports.Views.TagManager;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TagManagerView : ContentPageBase
{
	public TagManagerView()
	{
		// Builds the page's controls from XAML; named elements are null before this runs.
		InitializeComponent();
	}
}
