/*
 * Page whose constructor only loads the layout declared in its XAML.
 */
using OfficerReports.Views.Base;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.Views.PassOnLog;

public partial class PassOnLogReadView : ContentPageBase
{
	public PassOnLogReadView()
	{
		// Named XAML elements are created by this call.
		InitializeComponent();
	}
}
