/*
 * Shows a three-row grid of captions and values, each value label bound to Officer, Client or Site
 * on whatever binding context the card inherits.
 */
using OfficerReports.Resources.Strings;

namespace OfficerReports.Controls;

/// <summary>
/// The officer, client and site a report is made for, bound to the page's Officer, Client and
/// Site.
/// </summary>
public class OfficerCardView : CardView
{
    public OfficerCardView()
    {
        var layout = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star) },
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) },
            ColumnSpacing = 10,
            RowSpacing = 5
        };
        AddRow(layout, 0, AppResource.Officer, "Officer");
        AddRow(layout, 1, AppResource.Client, "Client");
        AddRow(layout, 2, AppResource.Site, "Site");
        Content = layout;
    }

    /// <summary>
    /// Puts the caption, followed by a colon, in column 0 and the bound value in column 1 of the
    /// given row.
    /// </summary>
    private static void AddRow(Grid layout, int row, string caption, string path)
    {
        var captionLabel = new Label { Text = caption + ":", StyleClass = new List<string> { "LatoBold_15", "Primary" } };
        var value = new Label { StyleClass = new List<string> { "LatoSemiBold_15" } };
        // The path is relative to the BindingContext; a context without that property leaves the
        // value empty.
        value.SetBinding(Label.TextProperty, path);
        layout.Add(captionLabel, 0, row);
        layout.Add(value, 1, row);
    }
}
