/*
 * Chooses a CollectionView item template. An item gets LastItemTemplate when it is the final item
 * of the list, or of any group when the view is grouped. Every other item, and any container that
 * is not a CollectionView, gets OtherItemTemplate.
 */
using System.Collections;
using System.Linq;
using Microsoft.Maui.Controls;

namespace OfficerReports.Helpers;

public class LastAndRestDataTemplateSelector: DataTemplateSelector
{
    public DataTemplate LastItemTemplate { get; set; }
    public DataTemplate OtherItemTemplate { get; set; }
    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        var selectedTemplate = OtherItemTemplate;

        if (container is CollectionView cv)
        {
            // The whole source is enumerated again for each item, and items are matched by
            // reference through object ==.
            var itemsSource = cv.ItemsSource.Cast<object>();
            if (cv.IsGrouped)
            {
                foreach (var group in itemsSource)
                {
                    // Each group must itself be enumerable. The first group whose last element is
                    // this item decides the template.
                    var list = (group as IEnumerable).Cast<object>();
                    var isLast = list.LastOrDefault() == item;
                    if (isLast)
                    {
                        selectedTemplate = LastItemTemplate;
                        break;
                    }
                }
            }
            else
            {
                var isLast = itemsSource.LastOrDefault() == item;
                selectedTemplate = isLast ? LastItemTemplate : OtherItemTemplate;
            }
        }
        
        return selectedTemplate;
    }
}
