/*
 * Writes one stop's information to an NFC tag. The page sets StopTagInformation, and Payload turns
 * it into JSON with Newtonsoft.Json. When the page appears, Publish from NFCTagViewModelBase is
 * called to start writing.
 */
using Newtonsoft.Json;
using OfficerReports.ViewModels.Base;
using OfficerReports.Models.TagManager;

namespace OfficerReports.ViewModels.TagManager
{
    /// <summary>
    /// Tag Writer View Model
    /// </summary>
    public class TagWriterViewModel : NFCTagViewModelBase
    {
        private StopTagInformation _stopTagInformation;

        /// <summary>
        /// Gets or sets the stop tag information 
        /// </summary>
        public StopTagInformation StopTagInformation
        {
            get { return _stopTagInformation; }
            set
            {
                // Equals on this type decides whether a new assignment raises a change
                // notification.
                if (Equals(value, _stopTagInformation)) return;

                _stopTagInformation = value;
                OnPropertyChanged();
            }
        }

        /// <inheritdoc />
        protected override string Payload()
        {
            // If StopTagInformation is null, Newtonsoft.Json serializes it as the text "null".
            return JsonConvert.SerializeObject(StopTagInformation);
        }

        /// <inheritdoc />
        public override void OnAppearing()
        {
            base.OnAppearing();

            // Writing starts as soon as the page is shown, after the base appearing logic has run.
            Publish();
        }
    }
}
