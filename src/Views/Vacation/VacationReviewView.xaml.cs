/*
 * Code-behind page that loads its XAML layout and exposes its binding context as a typed view
 * model.
 */
using OfficerReports.ViewModels.Vacation;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.Vacation;

public partial class VacationReviewView : ContentPageBase
{
	public VacationReviewView()
	{
		InitializeComponent();
	}

    /// <summary>
    /// Yields null if the binding context is unset or of another type.
    /// </summary>
    public VacationReviewViewModel Model => BindingContext as VacationReviewViewModel;
}
