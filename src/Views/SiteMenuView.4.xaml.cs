using Microsoft.Maui.Controls;

using OfficerReports.Controls;
using OfficerReports.Views.Base;
using OfficerReports.Resources.Strings;

using OfficerReports.ViewModels;
using OfficerReports.Models.Site;

namespace OfficerReports.Views;

public partial class SiteMenuView : ContentPageBase
{
    DataTemplate LoadDataTemplate() =>
        new DataTemplate(() =>
        {
            var listItem = new ListItem();
            // The row's context is the menu item, so the command comes from the page's
            // BindingContext.
            listItem.SetBinding(ListItem.CommandProperty, new Binding("BindingContext.CustomReportCommand", source: this));
            // Passes the row's own item as the command parameter.
            listItem.SetBinding(ListItem.CommandParameterProperty, new Binding("."));
            listItem.Icon = "custom_report";
            listItem.Style = FindStyle("ListItemMarginStyle");
            listItem.SetBinding(ListItem.TitleProperty, new Binding(nameof(SiteMenuItem.DisplayName)));
            return listItem;
        });

    Style FindStyle(string key)
    {
        // Page resources win over application ones; null if neither holds a Style under the key.
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value as Style;

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            return appValue as Style;

        return null;
    }
}
