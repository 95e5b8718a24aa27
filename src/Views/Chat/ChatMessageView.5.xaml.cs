using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using OfficerReports.Controls;
using OfficerReports.Models.Chat;

namespace OfficerReports.Views.Chat;

public partial class ChatMessageView : OfficerReports.Views.Base.ContentPageBase
{
    private sealed partial class du
    {
        internal sealed partial class dv
        {
            internal object LoadDataTemplate()
            {
                // Rotated 180 degrees, so this item is drawn upside down; a host list that is
                // itself rotated turns it upright again, and removing either rotation shows the
                // message inverted.
                var messageLayout = new StackLayout
                {
                    FlowDirection = FlowDirection.LeftToRight,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(20, 10),
                    Rotation = 180d,
                    Spacing = 5d
                };

                var card = new CardView
                {
                    CardViewPaddingStyle = (Style)FindResource("MessageBoxStyle"),
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0)
                };

                var cardContent = new StackLayout();

                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding(nameof(ImageContent.FullName)));
                nameLabel.StyleClass = new List<string> { "LatoSemiBold_14", "LightGrey" };
                cardContent.Children.Add(nameLabel);

                var image = new Image
                {
                    MaximumWidthRequest = 250d,
                    MinimumWidthRequest = 150d
                };
                image.SetBinding(Image.SourceProperty, new Binding(nameof(ImageContent.Image)));

                var openImage = new TapGestureRecognizer();
                // The command comes from the element named "this" rather than the item, because
                // each message item only carries its own content; the tapped item itself becomes
                // the parameter.
                openImage.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("Model.OpenFileCommand", source: FindByName("this")));
                openImage.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                image.GestureRecognizers.Add(openImage);
                cardContent.Children.Add(image);

                var captionLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start
                };
                // The caption is hidden whenever ImageMessage is null or empty, so no blank gap is
                // left under the image.
                captionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(ImageContent.ImageMessage), converter: (IValueConverter)FindResource("IsStringNotNullOrEmptyConverter")));
                captionLabel.MaximumWidthRequest = 250d;
                captionLabel.MinimumWidthRequest = 150d;
                captionLabel.SetBinding(Label.TextProperty, new Binding(nameof(ImageContent.ImageMessage)));
                // The caption is shown as HTML, so markup in ImageMessage is rendered rather than
                // shown as plain text.
                captionLabel.TextType = TextType.Html;
                captionLabel.StyleClass = new List<string> { "LatoSemiBold_16", "Primary" };
                cardContent.Children.Add(captionLabel);

                card.Content = cardContent;
                messageLayout.Children.Add(card);

                var dateLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start
                };
                // The time is read through the element named "imagesLayout" and its
                // BindingContext, not from the item. It is converted from UTC to local time and
                // then formatted, e.g. 14:05 local shows as "02:05 PM".
                dateLabel.SetBinding(Label.TextProperty, new Binding(
                    "BindingContext.CreatedDate",
                    converter: (IValueConverter)FindResource("UtcToLocalDateTimeConverter"),
                    stringFormat: "{0:hh:mm tt}",
                    source: FindByName("imagesLayout")));
                dateLabel.TextTransform = TextTransform.Uppercase;
                dateLabel.StyleClass = new List<string> { "LatoRegular_12", "Secondary" };
                messageLayout.Children.Add(dateLabel);

                return messageLayout;
            }

            /// <summary>
            /// Resources are looked up through the known parents in order, the first match winning,
            /// then in the current application. The result is null when the key is found nowhere,
            /// and the casts at each call site then yield null.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out var elementValue))
                        return elementValue;
                    if (parent is Application application && application.Resources.TryGetValue(key, out var applicationValue))
                        return applicationValue;
                }

                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var currentValue))
                    return currentValue;

                return null;
            }

            private object FindByName(string name)
            {
                // Scopes are searched from the innermost outward; the first element with a
                // matching name wins, null scopes are skipped, and null is returned when none
                // match.
                var scopes = new INameScope[] { _scope92, _scope88, _scope17, _scope5, _scope0 };
                foreach (var scope in scopes)
                {
                    var element = scope?.FindByName(name);
                    if (element != null)
                        return element;
                }

                return null;
            }
        }
    }
}
