/*
 * Field inspection form page; its code only loads the XAML.
 */
using OfficerReports.Views.Base;

namespace OfficerReports.Views.FieldInspection;

public partial class FieldInspectionView : FormPageBase
{
    public FieldInspectionView()
    {
        InitializeComponent();
    }
}
