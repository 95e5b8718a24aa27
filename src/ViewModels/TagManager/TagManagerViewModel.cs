using CommunityToolkit.Mvvm.Input;
using OfficerReports.ViewModels.Base;
using OfficerReports.Views.Site;
using OfficerReports.Views.TagManager;

namespace OfficerReports.ViewModels.TagManager;

public partial class TagManagerViewModel : ViewModelBase
{
    #region Commands

    [RelayCommand]
    private Task ReadNFCTag() => NavigationService.PushAsync(new TagReaderView());

    /// <summary>
    /// The officer picks a site, then one of its tour stops to write.
    /// </summary>
    [RelayCommand]
    private Task WriteNFCTag() => NavigationService.PushAsync(new SiteListView(isTagWriterFlow: true));

    #endregion
}
