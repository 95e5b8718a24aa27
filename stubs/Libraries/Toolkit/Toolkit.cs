// Stand-in for CommunityToolkit.Maui (not served here): the popup, its presentation, the toast and
// the converters this app names, under the toolkit's XAML namespace. A popup is drawn by the phone's
// platform; here a shown popup is kept in PopupExtensions.OpenPopups until it is closed.
using System.Globalization;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Converters")]
[assembly: Microsoft.Maui.Controls.XmlnsPrefix("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "toolkit")]

namespace CommunityToolkit.Maui.Views
{
    public class Popup : ContentView
    {
        private readonly TaskCompletionSource<object> _result = new();

        public Size Size { get; set; }
        public Color Color { get; set; }
        /// <summary>
        /// Stored only: since nothing is drawn, no outside tap can dismiss the popup.
        /// </summary>
        public bool CanBeDismissedByTappingOutsideOfPopup { get; set; } = true;

        public event EventHandler Opened;
        public event EventHandler Closed;

        public Task<object> Result => _result.Task;

        public bool IsOpen => PopupExtensions.OpenPopups.Contains(this);

        public void Close(object result = null)
        {
            PopupExtensions.Remove(this);
            Closed?.Invoke(this, EventArgs.Empty);
            _result.TrySetResult(result);
        }

        public Task CloseAsync(object result = null, CancellationToken token = default)
        {
            Close(result);
            return Task.CompletedTask;
        }

        internal void RaiseOpened() => Opened?.Invoke(this, EventArgs.Empty);
    }

    public static class PopupExtensions
    {
        private static readonly List<Popup> Open = new();

        public static IReadOnlyList<Popup> OpenPopups
        {
            get { lock (Open) return Open.ToList(); }
        }

        public static void ShowPopup(this Page page, Popup popup) => _ = page.ShowPopupAsync(popup);

        /// <summary>
        /// Nothing is drawn and the token is ignored; the task finishes only when Close or
        /// CloseAsync runs.
        /// </summary>
        public static Task<object> ShowPopupAsync(this Page page, Popup popup, CancellationToken token = default)
        {
            popup.Parent = page;
            lock (Open) Open.Add(popup);
            popup.RaiseOpened();
            return popup.Result;
        }

        internal static void Remove(Popup popup)
        {
            lock (Open) Open.Remove(popup);
        }
    }
}

namespace CommunityToolkit.Maui.Converters
{
    public class InvertedBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : value;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is bool b ? !b : value;
    }

    public class IsStringNotNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrEmpty(value as string);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    /// <summary>
    /// A toast is drawn by the phone's platform; here the text of each shown toast is kept in Shown.
    /// </summary>
    public class Toast
    {
        private static readonly List<string> ShownTexts = new();

        private string _text;

        public static IReadOnlyList<string> Shown
        {
            get { lock (ShownTexts) return ShownTexts.ToList(); }
        }

        public static Toast Make(string message) => new() { _text = message };

        /// <summary>
        /// Only records the text; the token is ignored and nothing is shown.
        /// </summary>
        public Task Show(CancellationToken token = default)
        {
            lock (ShownTexts) ShownTexts.Add(_text);
            return Task.CompletedTask;
        }
    }
}
