/*
 * Collects views of a given type from a visual tree, depth-first and in child order.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace OfficerReports.Helpers;

public static class ViewExtension
{
    /// <summary>
    /// A matching view is added and not searched further. Layouts recurse into each child, and
    /// ContentView, ContentPage and ScrollView content is followed in the loop. Any other view,
    /// including null content, ends that branch without looking inside it.
    /// </summary>
    public static void FindViews<TView>(this IView view, ref List<TView> views)
    {
        while (true)
        {
            switch (view)
            {
                case TView tView:
                    views.Add(tView);
                    return;

                case Layout layout:
                    foreach (var child in layout.Children)
                    {
                        FindViews(child, ref views);
                    }

                    return;
                
                case ContentView contentView:
                    view = contentView.Content;
                    continue;
                
                case ContentPage contentPage:
                    view = contentPage.Content;
                    continue;
                
                case ScrollView scrollView:
                    view = scrollView.Content;
                    continue;

                default:
                    return;
            }
        }
    }
}       
