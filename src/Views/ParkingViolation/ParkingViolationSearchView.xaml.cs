/*
 * Page code-behind whose constructor only builds the layout defined in its XAML markup.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.ParkingViolation;

public partial class ParkingViolationSearchView : FormPageBase
{
	public ParkingViolationSearchView()
	{
		InitializeComponent();
	}
}
