using CommunityToolkit.Mvvm.ComponentModel;
using OfficerReports.Models.Base;

namespace OfficerReports.Models;

/// <summary>
/// A custom report as the server defines it: the controls its page shows, in order.
/// </summary>
public class CustomReportControls : ApiData
{
    public int CustomReportId { get; set; }
    public string DisplayName { get; set; }
    public bool IsFileUploadEnabled { get; set; }
    public List<CustomReportControl> Controls { get; set; } = new();
}

/// <summary>
/// One field of a custom report; ControlType is Text, TextArea, Number, Date or Dropdown (choosing
/// one of Options). Value holds the officer's answer.
/// </summary>
public class CustomReportControl : ObservableObject
{
    private string _value;

    public int ControlId { get; set; }
    public string Label { get; set; }
    public string ControlType { get; set; }
    public bool IsRequired { get; set; }
    public List<string> Options { get; set; }

    public string Value { get => _value; set => SetProperty(ref _value, value); }
}
