/*
 * Builds a custom report form at run time. The constructor loads the XAML, then hands the report
 * and this page, as renderer, to the view model's Open. RenderReport fills ReportControls with one
 * entry per control in list order, plus an optional file upload. Each entry binds to its control's
 * Value and registers its checks with the view model's Validator.
 */
using OfficerReports.Behaviors;
using OfficerReports.Controls;
using OfficerReports.Interfaces;
using OfficerReports.Models;
using OfficerReports.Models.Site;
using OfficerReports.Resources.Strings;
using OfficerReports.ViewModels.CustomReport;
using OfficerReports.Views.Base;

namespace OfficerReports.Views.CustomReport;

/// <summary>
/// Draws the custom report's controls as entries with their checks, in the order the server gives.
/// </summary>
public partial class CustomReportView : FormPageBase, ICustomReportRenderer
{
    public CustomReportView(SiteMenuItem report)
    {
        InitializeComponent();
        // Model is read only after InitializeComponent. If BindingContext is not a
        // CustomReportViewModel by then, Model is null and this call throws.
        Model.Open(report, this);
    }

    public CustomReportViewModel Model => BindingContext as CustomReportViewModel;

    public void RenderReport(CustomReportControls controls, bool showFileUpload)
    {
        // Clearing first lets a later call replace the form instead of appending to it.
        ReportControls.Children.Clear();
        foreach (var control in controls.Controls)
            ReportControls.Children.Add(CreateEntry(control));

        if (showFileUpload)
        {
            var upload = new FileUpload();
            upload.SetBinding(FileUpload.FilesProperty, nameof(Model.Files));
            ReportControls.Children.Add(upload);
        }
    }

    private Controls.Entry CreateEntry(CustomReportControl control)
    {
        // ControlType is matched exactly. "Dropdown" gives a list picker, while an unknown or
        // differently cased value such as "dropdown" falls back to plain text.
        var entry = new Controls.Entry
        {
            EntryType = control.ControlType switch
            {
                "TextArea" => EntryType.TextEditor,
                "Number" => EntryType.Numeric,
                "Date" => EntryType.Date,
                "Dropdown" => EntryType.ListPicker,
                _ => EntryType.Text
            },
            Title = control.Label,
            ItemsSource = control.Options
        };
        // A list picker binds SelectedItem and every other type binds Text, in both cases to the
        // control object's own Value.
        entry.SetBinding(entry.EntryType == EntryType.ListPicker ? Controls.Entry.SelectedItemProperty : Controls.Entry.TextProperty,
            new Binding(nameof(CustomReportControl.Value), source: control));

        // For ControlId 7, a required number control registers "Control7", which starts invalid,
        // and "Control7Number", which starts valid.
        var field = $"Control{control.ControlId}";
        if (control.IsRequired)
            AddCheck(entry, new RequiredValidationBehavior { ValidationMessage = AppResource.Required_Validation }, field, false);
        if (entry.EntryType == EntryType.Numeric)
            AddCheck(entry, new NumberValidationBehavior { ValidationMessage = AppResource.Number_Validation }, field + "Number", true);
        return entry;
    }

    /// <summary>
    /// The check's result is kept in the view model's IsValid under the field's name, which the
    /// submit reads.
    /// </summary>
    private void AddCheck(Controls.Entry entry, EntryValidationBehavior check, string field, bool isValid)
    {
        Model.Validator.AddField(field, isValid);
        check.SetBinding(EntryValidationBehavior.IsValidProperty, new Binding($"IsValid[{field}]", BindingMode.TwoWay));
        entry.Behaviors.Add(check);
    }
}
