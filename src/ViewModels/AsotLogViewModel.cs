/*
 * Shows a copy of the lines AsotService has logged, and clears both the service's log and the
 * copy.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Asot;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.ViewModels;

/// <summary>
/// The lines the ASOT service logged; Clear empties the log.
/// </summary>
public partial class AsotLogViewModel : ViewModelBase
{
    private ObservableCollection<string> _logs;

    public ObservableCollection<string> Logs
    {
        get => _logs;
        set
        {
            _logs = value;
            RaisePropertyChanged(() => Logs);
        }
    }

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.AsotLogs;
        // The copy is taken once here, so lines logged later appear only when the page initializes
        // again.
        Logs = new ObservableCollection<string>(AsotService.Logs);
        return base.InitializeAsync(query);
    }

    [RelayCommand]
    private void ClearLog()
    {
        AsotService.ClearLogs();
        // A new empty collection replaces the copy and raises Logs, so the view rebinds to it.
        Logs = new ObservableCollection<string>();
    }
}
