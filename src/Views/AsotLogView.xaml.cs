/*
 * Code-behind for a XAML view; the constructor only builds its markup-declared UI.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views;

public partial class AsotLogView
{
	public AsotLogView()
	{
		InitializeComponent();
	}
}
