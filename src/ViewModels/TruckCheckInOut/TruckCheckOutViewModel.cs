/*
 * Lists the trucks the check-out service returns and checks one out when it is chosen.
 * InitializeAsync starts LoadRecords without awaiting it, so the page's initialization finishes
 * before the list arrives. After a successful check-out the list is fetched again, and only then
 * is the success message shown.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Models.TruckCheckInOut;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.TruckCheckInOut;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.ViewModels.TruckCheckInOut;

/// <summary>
/// The trucks checked in at the site; choosing one checks it out.
/// </summary>
public partial class TruckCheckOutViewModel : ViewModelBase
{
    #region DataMembers

    private readonly ITruckCheckInOutService _truckCheckInOutService;
    private ObservableCollection<TruckCheckOutRecord> _truckCheckOutRecords;

    #endregion

    #region Constructor

    public TruckCheckOutViewModel(ITruckCheckInOutService truckCheckInOutService)
    {
        _truckCheckInOutService = truckCheckInOutService;
    }

    #endregion

    #region Properties

    public ObservableCollection<TruckCheckOutRecord> TruckCheckOutRecords
    {
        get => _truckCheckOutRecords;
        set
        {
            _truckCheckOutRecords = value;
            RaisePropertyChanged(() => TruckCheckOutRecords);
        }
    }

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Truck_Check_Out;
        _ = LoadRecords();
        return base.InitializeAsync(query);
    }

    private Task LoadRecords()
    {
        // On success the whole collection is replaced, not edited, so the bound list resets;
        // ProcessedData must be a List<TruckCheckOutRecord> or the cast throws.
        return CallApi(_truckCheckInOutService.GetTruckCheckOutRecords,
            response => TruckCheckOutRecords = new ObservableCollection<TruckCheckOutRecord>((List<TruckCheckOutRecord>)response.ProcessedData));
    }

    #endregion

    #region Commands

    /// <summary>
    /// The toolkit generates SelectTruckCheckOutLogCommand from this method. checkedOut turns true
    /// only if CallApi runs its success callback, so when it does not, the list is not reloaded and
    /// no message shows.
    /// </summary>
    [RelayCommand]
    private async Task SelectTruckCheckOutLog(TruckCheckOutRecord record)
    {
        var checkedOut = false;
        await CallApi(() => _truckCheckInOutService.TruckCheckOut(new TruckCheckOutRequest { ReportId = record.ReportId }),
            _ => checkedOut = true);
        if (!checkedOut)
            return;

        await LoadRecords();
        await DialogService.ShowMessageAsync(AppResource.Success, AppResource.Truck_Check_Out_Success);
    }

    #endregion
}
