using OfficerReports.Constants;
using OfficerReports.Models.Chat;
using OfficerReports.Models.Standups;
using OfficerReports.Views.Base;
using OfficerReports.Models;
using ContentView = Microsoft.Maui.Controls.ContentView;
using Frame = Microsoft.Maui.Controls.Frame;
using Image = Microsoft.Maui.Controls.Image;
using View = Microsoft.Maui.Controls.View;
using StackLayout = Microsoft.Maui.Controls.StackLayout;
using DataTemplate = Microsoft.Maui.Controls.DataTemplate;
using Binding = Microsoft.Maui.Controls.Binding;
using BindableLayout = Microsoft.Maui.Controls.BindableLayout;


namespace OfficerReports.Views.Chat;

public partial class ChatMessageView : ContentPageBase
{
    /// <summary>
    /// Builds a vertical stack that repeats one image view per entry in the bound message's images,
    /// so each attached image gets its own row.
    /// </summary>
    private StackLayout CreateImagesLayout()
    {
        var imagesLayout = new StackLayout
        {
            StyleId = "imagesLayout"
        };

        // Path is resolved against the inherited binding context; an empty or null image list
        // leaves the stack with no children.
        imagesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("MessageContent.Images"));
        // The template factory runs once per item.
        BindableLayout.SetItemTemplate(imagesLayout, new DataTemplate(CreateImageItemView));

        return imagesLayout;
    }
}
