/*
 * Page code-behind on ContentPageBase whose constructor only loads the layout declared in XAML.
 */
#nullable disable

using OfficerReports.Views.Base;

namespace OfficerReports.Views.LoneWorkerSafetyCheck
{
    public partial class LoneWorkerSafetyCheckView : ContentPageBase
    {
        public LoneWorkerSafetyCheckView()
        {
            InitializeComponent();
        }
    }
}
