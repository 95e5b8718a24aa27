/*
 * Lets a view opt in through the AutoWireViewModel attached property: setting it true finds the
 * view model type matching the view's name, gets an instance from the container, binds it and
 * starts its initialization.
 */
namespace OfficerReports.ViewModels.Base;

public static class ViewModelLocator
{
    public static readonly BindableProperty AutoWireViewModelProperty =
        BindableProperty.CreateAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), default(bool),
            propertyChanged: OnAutoWireViewModelChanged);

    public static bool GetAutoWireViewModel(BindableObject bindable) => (bool)bindable.GetValue(AutoWireViewModelProperty);

    public static void SetAutoWireViewModel(BindableObject bindable, bool value) => bindable.SetValue(AutoWireViewModelProperty, value);

    /// <summary>
    /// Views.X.YView gets ViewModels.X.YViewModel (else the YViewModel of another ViewModels namespace)
    /// from the container, and its InitializeAsync runs.
    /// </summary>
    private static void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not Element view || newValue is not true)
            return;

        var viewType = view.GetType();
        // For example OfficerReports.Views.Chat.ChatGroupsView maps to
        // OfficerReports.ViewModels.Chat.ChatGroupsViewModel; the fallback matches only the simple
        // name within a ViewModels namespace.
        var viewModelName = viewType.FullName!.Replace(".Views.", ".ViewModels.") + "Model";
        var viewModelType = viewType.Assembly.GetType(viewModelName)
                            ?? viewType.Assembly.GetTypes().FirstOrDefault(t => t.Name == viewType.Name + "Model" && t.Namespace!.StartsWith("OfficerReports.ViewModels"));
        // A view with no matching type keeps its current binding context.
        if (viewModelType == null)
            return;

        var viewModel = App.ServiceProvider.GetService(viewModelType)
                        ?? ActivatorUtilities.CreateInstance(App.ServiceProvider, viewModelType);
        view.BindingContext = viewModel;

        if (viewModel is ViewModelBase viewModelBase)
            _ = viewModelBase.InitializeAsync(new Dictionary<string, object>());
    }
}
