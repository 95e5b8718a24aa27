/*
 * Code-behind for a XAML page compiled at build time; constructing it only loads its markup.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.Incident
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentChecklistView : ContentPageBase
    {
        public IncidentChecklistView()
        {
            InitializeComponent();
        }
    }
}
