/*
 * Displays one pass-on log record by building the page, then passing the record to the view model
 * held in its binding context.
 */
using CommunityToolkit.Maui.Converters;
using OfficerReports.Models.PassOnLog;
using OfficerReports.ViewModels.Base;
using OfficerReports.ViewModels.PassOnLog;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.PassOnLog;

public partial class PassOnLogDetailView : ContentPageBase
{
    public PassOnLogDetailView(PassOnLogRecord passOnLog)
    {
        InitializeComponent();
        // Throws if the binding context is not a PassOnLogDetailViewModel, since Model is then
        // null.
        this.Model.PassOnLog = passOnLog;
    }

    public PassOnLogDetailViewModel Model => BindingContext as PassOnLogDetailViewModel;
}
