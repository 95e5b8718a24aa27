/*
 * Base of the page view models: it raises property changes, runs API calls behind a shared loader
 * with error dialogs, and holds each field's validity. A subclass that overrides
 * LoadCachedProperties gets its form state cached: InitializeAsync restores it from CacheManager
 * under CachedPropertiesKey, and each later RaisePropertyChanged writes the changed value back.
 * HeaderTitle, IsBusy and LoaderTitle are never cached.
 */
using System.Linq.Expressions;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using OfficerReports.Helpers;
using OfficerReports.Models.Base;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Dialog;
using OfficerReports.Services.Navigation;

namespace OfficerReports.ViewModels.Base;

public abstract class ViewModelBase : ObservableObject
{
    #region DataMembers

    private string _headerTitle;
    private bool _isBusy;
    private string _loaderTitle;
    /// <summary>
    /// Set while a CallApi runs, so a second call with preventMultipleCall is dropped rather than
    /// queued.
    /// </summary>
    private bool _isCallingApi;
    /// <summary>
    /// True only while InitializeAsync restores cached state, so the setters that restore it do not
    /// write the same values back to the cache.
    /// </summary>
    private bool _loadingCachedProperties;

    #endregion

    #region Constructor

    protected ViewModelBase()
    {
        IsValid = new ObservableDictionary<string, bool>();
        Validator = new ValidationHelper(IsValid);
        // IsValid must exist before the ValidationHelper is built around it; SetValidationFields
        // is virtual and runs from this constructor, before a subclass's constructor body, so
        // overrides cannot use fields that body sets.
        SetValidationFields();
    }

    #endregion

    #region Properties

    public string HeaderTitle
    {
        get => _headerTitle;
        set
        {
            _headerTitle = value;
            RaisePropertyChanged(() => HeaderTitle);
        }
    }

    public bool IsBusy
    {
        get => _isBusy;
        set
        {
            _isBusy = value;
            RaisePropertyChanged(() => IsBusy);
        }
    }

    public string LoaderTitle
    {
        get => _loaderTitle;
        set
        {
            _loaderTitle = value;
            RaisePropertyChanged(() => LoaderTitle);
        }
    }

    /// <summary>
    /// Each field's validity, bound TwoWay by the validation behaviors (IsValid[Field]).
    /// </summary>
    public ObservableDictionary<string, bool> IsValid { get; }

    public ValidationHelper Validator { get; }

    protected IDialogService DialogService => App.ServiceProvider.GetRequiredService<IDialogService>();

    protected INavigationService NavigationService => App.ServiceProvider.GetRequiredService<INavigationService>();

    /// <summary>
    /// The key the form state of this page is cached under, one per page and site.
    /// </summary>
    protected virtual string CachedPropertiesKey => $"{GetType().Name}-{SiteMenuViewModel.Site?.ClientSiteId ?? 0}";

    #endregion

    #region Methods

    public virtual Task InitializeAsync(IDictionary<string, object> query)
    {
        if (CachesProperties)
        {
            _loadingCachedProperties = true;
            try
            {
                // GetCachedProperty treats null or missing data as nothing cached; finally clears
                // the flag even if the restore throws.
                LoadCachedProperties(CacheManager.GetData(CachedPropertiesKey));
            }
            finally
            {
                _loadingCachedProperties = false;
            }
        }

        return Task.CompletedTask;
    }

    public virtual void OnAppearing()
    {
    }

    public virtual void OnDisappearing()
    {
    }

    protected virtual void SetValidationFields()
    {
    }

    /// <summary>
    /// Restores the form state cached under CachedPropertiesKey; a page that overrides it has its
    /// properties cached as they change.
    /// </summary>
    public virtual void LoadCachedProperties(IDictionary<string, string> data)
    {
    }

    protected T GetCachedProperty<T>(string propertyName, IDictionary<string, string> data, ref bool cached)
    {
        // Missing data, a missing or empty entry and JSON that does not parse all give default(T)
        // and leave cached unchanged.
        if (data == null || !data.TryGetValue(propertyName, out var json) || string.IsNullOrEmpty(json))
            return default;

        try
        {
            var value = JsonConvert.DeserializeObject<T>(json);
            // cached only ever turns true, so one flag can gather several properties: restoring
            // two where only the second has a value leaves it true.
            cached |= value != null;
            return value;
        }
        catch (JsonException)
        {
            return default;
        }
    }

    protected void ClearCachedProperties(string key)
    {
        CacheManager.ClearData(key);
    }

    protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
    {
        // The name comes from the lambda's member, so () => Logs gives "Logs"; a body that is not
        // a member access gives null, which is passed on as is.
        var name = (property.Body as MemberExpression)?.Member.Name;
        OnPropertyChanged(name);

        // The value is read by compiling and invoking the lambda, so the cache holds what the
        // property returns at this moment.
        if (CachesProperties && !_loadingCachedProperties && name != null && !IsBaseProperty(name))
            CacheManager.SetValue(CachedPropertiesKey, name, property.Compile()());
    }

    /// <summary>
    /// Runs an API call with the loader shown: on success onSuccess gets the result, on a failed
    /// response the server's message is shown, on an exception a general error.
    /// </summary>
    protected async Task CallApi<T>(Func<Task<T>> task, Action<T> onSuccess, bool preventMultipleCall = true,
        string loaderTitle = null, bool showLoader = true, bool setIsBusy = true, Action<T> onFailure = null)
    {
        // With preventMultipleCall false the call runs even while another is in flight, and it
        // still clears the flag when it ends.
        if (preventMultipleCall && _isCallingApi)
            return;

        _isCallingApi = true;
        // The loader shows only when both setIsBusy and showLoader are true, and finally hides it
        // under the same condition.
        if (setIsBusy && showLoader)
        {
            LoaderTitle = loaderTitle ?? AppResource.Loading_Text;
            IsBusy = true;
        }

        try
        {
            var result = await task();

            // A response flagged IgnoreResponse ends quietly, with no dialog and no callback.
            if (result is ApiResponse { IgnoreResponse: true })
                return;

            // A failed response shows the server's message, or the general one when it is empty,
            // before onFailure runs.
            if (result is ApiResponse { IsSuccess: false } response)
            {
                await DialogService.ShowMessageAsync(AppResource.Alert,
                    string.IsNullOrEmpty(response.Message) ? AppResource.Something_Went_Wrong : response.Message);
                onFailure?.Invoke(result);
                return;
            }

            onSuccess?.Invoke(result);
        }
        catch (Exception exception)
        {
            // Exceptions, including any thrown by onSuccess, are logged when a logger is
            // registered; onFailure is not called for them.
            App.ServiceProvider.GetService<ILogger<ViewModelBase>>()?.LogError(exception, "API call failed");
            await DialogService.ShowMessageAsync(AppResource.Error, AppResource.Something_Went_Wrong);
        }
        finally
        {
            if (setIsBusy && showLoader)
                IsBusy = false;
            _isCallingApi = false;
        }
    }

    /// <summary>
    /// True when the public LoadCachedProperties of the runtime type is declared by a subclass,
    /// meaning some subclass overrides it.
    /// </summary>
    private bool CachesProperties =>
        GetType().GetMethod(nameof(LoadCachedProperties))?.DeclaringType != typeof(ViewModelBase);

    private static bool IsBaseProperty(string name) =>
        name is nameof(HeaderTitle) or nameof(IsBusy) or nameof(LoaderTitle);

    #endregion
}
