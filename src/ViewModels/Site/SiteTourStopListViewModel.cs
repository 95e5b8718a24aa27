/*
 * Lists the stops of a site tour and lets the user pick one. Picking a stop opens a tag-writing
 * page for it. The list is held in one bindable property, and a command pushes a new TagWriterView
 * built from the chosen StopTagInformation.
 */
using OfficerReports.ViewModels.Base;
using OfficerReports.Models.TagManager;
using System.Collections.Generic;
using OfficerReports.Views.TagManager;
using System.Windows.Input;
using Microsoft.Maui.Controls;

namespace OfficerReports.ViewModels.Site
{
    public class SiteTourStopListViewModel : ViewModelBase
    {
        public SiteTourStopListViewModel()
        {
            SelectStopCommand = new Command<StopTagInformation>(OpenTagWriterView);
        }

        public ICommand SelectStopCommand { get; }

        private List<StopTagInformation> _stops;

        public List<StopTagInformation> Stops
        {
            get { return _stops; }
            set
            {
                // For a List this is a reference check. Assigning the same list instance raises no
                // change notification, and so does adding or removing items in the current list.
                if (Equals(value, _stops)) return;

                _stops = value;
                OnPropertyChanged();
            }
        }

        private void OpenTagWriterView(StopTagInformation stop)
        {
            // The selected stop is handed straight to the new page's constructor, so the page
            // works on that same object.
            NavigationService.PushAsync(new TagWriterView(stop), true);
        }
    }
}
