using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Models.VisitorCheckInOut;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.VisitorCheckInOut;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views.VisitorCheckInOut;

namespace OfficerReports.ViewModels.VisitorCheckInOut;

/// <summary>
/// The visitors checked in at the site; one opens on its detail page to be checked out.
/// </summary>
public partial class VisitorCheckOutViewModel : ViewModelBase
{
    #region DataMembers

    private readonly IVisitorCheckInOutService _visitorCheckInOutService;
    private ObservableCollection<VisitorCheckOutRecord> _visitorCheckOutRecords;

    #endregion

    #region Constructor

    public VisitorCheckOutViewModel(IVisitorCheckInOutService visitorCheckInOutService)
    {
        _visitorCheckInOutService = visitorCheckInOutService;
    }

    #endregion

    #region Properties

    public ObservableCollection<VisitorCheckOutRecord> VisitorCheckOutRecords
    {
        get => _visitorCheckOutRecords;
        set
        {
            _visitorCheckOutRecords = value;
            RaisePropertyChanged(() => VisitorCheckOutRecords);
        }
    }

    #endregion

    #region Methods

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Visitor_Check_Out;
        return base.InitializeAsync(query);
    }

    /// <summary>
    /// The list is fetched each time the page shows, so a visitor checked out on the detail page
    /// has left it on return.
    /// </summary>
    public override void OnAppearing()
    {
        base.OnAppearing();
        _ = CallApi(_visitorCheckInOutService.GetVisitorCheckOutRecords,
            response => VisitorCheckOutRecords = new ObservableCollection<VisitorCheckOutRecord>((List<VisitorCheckOutRecord>)response.ProcessedData));
    }

    #endregion

    #region Commands

    [RelayCommand]
    private Task SelectVisitorCheckOutLog(VisitorCheckOutRecord record) =>
        NavigationService.PushAsync(new VisitorCheckOutDetailView(record));

    #endregion
}
