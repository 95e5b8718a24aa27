using OfficerReports.Resources.Strings;

namespace OfficerReports.Triggers;

/// <summary>
/// {triggers:Translate KEY}: the text AppResource holds under KEY, or KEY when it holds none.
/// </summary>
[ContentProperty(nameof(Text))]
public class TranslateExtension : IMarkupExtension<string>
{
    public string Text { get; set; }

    public string ProvideValue(IServiceProvider serviceProvider)
    {
        return string.IsNullOrEmpty(Text) ? string.Empty : AppResource.ResourceManager.GetString(Text) ?? Text;
    }

    object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
}
