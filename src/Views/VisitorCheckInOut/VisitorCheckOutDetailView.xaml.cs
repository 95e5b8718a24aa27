/*
 * Shows one visitor check-out record by passing it, when the page is built, to the view model
 * already set as the page's binding context.
 */
using OfficerReports.Models.VisitorCheckInOut;
using OfficerReports.ViewModels.VisitorCheckInOut;

namespace OfficerReports.Views.VisitorCheckInOut;

public partial class VisitorCheckOutDetailView
{
    public VisitorCheckOutDetailView(VisitorCheckOutRecord visitorCheckOutRecord)
    {
        InitializeComponent();

        (BindingContext as VisitorCheckOutDetailViewModel).VisitorCheckOutDetail = visitorCheckOutRecord;
    }
}
