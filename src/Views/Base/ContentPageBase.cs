/*
 * Builds each page's shared layout in code and links it to the page's view model. Header parts
 * follow this page's own bindable properties through bindings with source: this, while the title
 * and loader bind to HeaderTitle and IsBusy on the BindingContext. The constructor hides the
 * platform navigation bar so the custom header takes its place. When a ViewModelBase becomes the
 * BindingContext, the page registers itself as its Validator's UiFieldValidator and forwards
 * appearing and disappearing to it; validation then walks the custom Entry controls inside
 * InternalContent.
 */
using OfficerReports.Behaviors;
using OfficerReports.Helpers;
using OfficerReports.Interfaces;
using OfficerReports.Services.Dialog;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.Views.Base;

/// <summary>
/// Every page's frame: a header with back button, title and logo, the notification banner, the
/// page's InternalContent and a loader shown while the view model is busy.
/// </summary>
public class ContentPageBase : ContentPage, IUiFieldValidator
{
    /// <summary>
    /// Whatever is set here is placed inside _contentHost, which sits in the RefreshView; a value
    /// that is not a View clears the host.
    /// </summary>
    public static readonly BindableProperty InternalContentProperty =
        BindableProperty.Create(nameof(InternalContent), typeof(View), typeof(ContentPageBase),
            propertyChanged: (b, _, n) => ((ContentPageBase)b)._contentHost.Content = n as View);

    /// <summary>
    /// Defaults: back button and header shown, logo hidden, pull to refresh off.
    /// </summary>
    public static readonly BindableProperty HasBackButtonProperty =
        BindableProperty.Create(nameof(HasBackButton), typeof(bool), typeof(ContentPageBase), true);

    public static readonly BindableProperty HasNavigationBarProperty =
        BindableProperty.Create(nameof(HasNavigationBar), typeof(bool), typeof(ContentPageBase), true);

    public static readonly BindableProperty ShowLogoOnHeaderProperty =
        BindableProperty.Create(nameof(ShowLogoOnHeader), typeof(bool), typeof(ContentPageBase), false);

    public static readonly BindableProperty EnableAutoRefreshProperty =
        BindableProperty.Create(nameof(EnableAutoRefresh), typeof(bool), typeof(ContentPageBase), false);

    private readonly ContentView _contentHost = new();
    private readonly RefreshView _refreshView;

    public ContentPageBase()
    {
        NavigationPage.SetHasNavigationBar(this, false);

        var backButton = new Button { Text = "<", Command = new Command(async () => await Navigation.PopAsync()) };
        backButton.SetBinding(IsVisibleProperty, new Binding(nameof(HasBackButton), source: this));

        var title = new Label { VerticalOptions = LayoutOptions.Center, StyleClass = new List<string> { "LatoBold_18", "White" } };
        title.SetBinding(Label.TextProperty, nameof(ViewModelBase.HeaderTitle));

        var logo = new Image { Source = "logo", HeightRequest = 30 };
        logo.SetBinding(IsVisibleProperty, new Binding(nameof(ShowLogoOnHeader), source: this));

        // Grid children default to column 0 and row 0, so the back button needs no SetColumn call,
        // and the header lands in the outer grid's first row.
        var header = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
            Padding = new Thickness(10),
            Children = { backButton, title, logo }
        };
        Grid.SetColumn(title, 1);
        Grid.SetColumn(logo, 2);
        header.SetBinding(IsVisibleProperty, new Binding(nameof(HasNavigationBar), source: this));

        // Its BindingContext is set to TopNotificationBanner.Current, so, unlike the title, it
        // does not inherit the view model and shows that shared banner's Message while its
        // IsVisible is true.
        var banner = new Label { Padding = new Thickness(10, 5), BindingContext = TopNotificationBanner.Current };
        banner.SetBinding(Label.TextProperty, nameof(TopNotificationBanner.Message));
        banner.SetBinding(IsVisibleProperty, nameof(TopNotificationBanner.IsVisible));

        _refreshView = new RefreshView { Content = _contentHost };
        // IsRefreshing is turned off only after OnPageRefreshing completes, which stops the
        // pull-to-refresh spinner.
        _refreshView.Command = new Command(async () =>
        {
            await OnPageRefreshing();
            _refreshView.IsRefreshing = false;
        });
        // Only pulling to refresh follows EnableAutoRefresh: a disabled RefreshView would disable the
        // page's content too.
        _refreshView.SetBinding(RefreshView.IsRefreshEnabledProperty, new Binding(nameof(EnableAutoRefresh), source: this));

        var loader = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        loader.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ViewModelBase.IsBusy));
        loader.SetBinding(IsVisibleProperty, nameof(ViewModelBase.IsBusy));

        // The loader shares the body grid's single cell with the refresh view, so while IsBusy is
        // true it shows over the page content.
        var body = new Grid { Children = { _refreshView, loader } };
        // Header and banner rows size to their content; the body row takes the rest.
        Content = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star) },
            Children = { header, banner, body }
        };
        Grid.SetRow(banner, 1);
        Grid.SetRow(body, 2);
    }

    public View InternalContent
    {
        get => (View)GetValue(InternalContentProperty);
        set => SetValue(InternalContentProperty, value);
    }

    public bool HasBackButton
    {
        get => (bool)GetValue(HasBackButtonProperty);
        set => SetValue(HasBackButtonProperty, value);
    }

    public bool HasNavigationBar
    {
        get => (bool)GetValue(HasNavigationBarProperty);
        set => SetValue(HasNavigationBarProperty, value);
    }

    public bool ShowLogoOnHeader
    {
        get => (bool)GetValue(ShowLogoOnHeaderProperty);
        set => SetValue(ShowLogoOnHeaderProperty, value);
    }

    public bool EnableAutoRefresh
    {
        get => (bool)GetValue(EnableAutoRefreshProperty);
        set => SetValue(EnableAutoRefreshProperty, value);
    }

    /// <summary>
    /// Runs when the officer pulls the page down to refresh it.
    /// </summary>
    public virtual Task OnPageRefreshing()
    {
        return Task.CompletedTask;
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // Only a ViewModelBase is hooked up; a BindingContext of any other type is ignored.
        if (BindingContext is ViewModelBase viewModel)
            viewModel.Validator.UiFieldValidator = this;
    }

    /// <summary>
    /// Forwarded so a view model can reload data each time its page shows again.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        (BindingContext as ViewModelBase)?.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        (BindingContext as ViewModelBase)?.OnDisappearing();
    }

    /// <summary>
    /// Shows every field's error, as if the officer had touched them all.
    /// </summary>
    public void Validate()
    {
        foreach (var entry in FindEntries())
            entry.ForceValidate();
    }

    public void ResetValidation()
    {
        foreach (var entry in FindEntries())
            entry.ResetValidation();
    }

    /// <summary>
    /// Searches only InternalContent, so the header and banner are not included; with no
    /// InternalContent the list is empty.
    /// </summary>
    private List<Controls.Entry> FindEntries()
    {
        var entries = new List<Controls.Entry>();
        InternalContent?.FindViews(ref entries);
        return entries;
    }
}
