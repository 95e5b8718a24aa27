/*
 * Reads NFC tags and shows what was read. While the page is visible the view model listens through
 * CrossNFC. On page appearance it starts listening and subscribes to OnMessageReceived, and on
 * disappearance it stops and unsubscribes. Each received tag is checked in turn for a missing tag,
 * no support and emptiness, with a notification for each case. A tag that passes all three fills
 * ReadAt, TagId and StopTagInformation, taking the stop from JSON in the tag's first record.
 */
using Newtonsoft.Json;
using Plugin.NFC;
using System;
using OfficerReports.ViewModels.Base;
using OfficerReports.Models.TagManager;
using OfficerReports.Resources.Strings;

namespace OfficerReports.ViewModels.TagManager
{
    /// <summary>
    /// Tag Reader View Model
    /// </summary>
    public class TagReaderViewModel : NFCTagViewModelBase
    {
        private string _readAt;
        private StopTagInformation _stopTagInformation;
        private string _tagId;

        /// <summary>
        /// Defines the information when the tag was read
        /// </summary>
        public string ReadAt
        {
            get { return _readAt; }
            set
            {
                if (value == _readAt) return;
                _readAt = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defines the tag id readed from the tag
        /// </summary>
        public string TagId
        {
            get { return _tagId; }
            set
            {
                if (value == _tagId) return;
                _tagId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defines the stop information readed from the tag
        /// </summary>
        public StopTagInformation StopTagInformation
        {
            get { return _stopTagInformation; }
            set
            {
                if (Equals(value, _stopTagInformation)) return;
                _stopTagInformation = value;
                OnPropertyChanged();
            }
        }

        /// <inheritdoc />
        public override void OnAppearing()
        {
            base.OnAppearing();

            // Listening is tied to the page being shown, so tags are only handled while this
            // screen is up.
            BeginListening();
        }

        /// <inheritdoc />
        public override void OnDisappearing()
        {
            base.OnDisappearing();

            // Paired with BeginListening in OnAppearing, so leaving the page ends the NFC session.
            StopListening();
        }

        /// <inheritdoc />
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            // The handler is added after the base subscriptions and removed in UnsubscribeEvents,
            // so it does not stay attached once unsubscribed.
            CrossNFC.Current.OnMessageReceived += Current_OnMessageReceived;
        }

        /// <inheritdoc />
        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            CrossNFC.Current.OnMessageReceived -= Current_OnMessageReceived;
        }

        /// <summary>
        /// Handle action when tag found
        /// </summary>
        /// <param name="tagInfo"><see cref="ITagInfo"/>Tag information readed from the tag</param>
        private void Current_OnMessageReceived(ITagInfo tagInfo)
        {
            // The checks run in a fixed order, and each one returns early, so only the first
            // failing condition is reported.
            if (tagInfo == null)
            {
                ShowNotification(AppResource.NoTagFound);
                return;
            }

            if (!tagInfo.IsSupported)
            {
                ShowNotification(AppResource.UnsupportedTagOrApp);
                return;
            }

            if (tagInfo.IsEmpty)
            {
                ShowNotification(AppResource.EmptyTag);
                return;
            }

            try
            {
                // "G" gives the general date and long time in the current culture's format.
                ReadAt = DateTime.Now.ToString("G");
                // Only the first record is used, and any later records are ignored.
                var firstRecord = tagInfo.Records[0];
                TagId = tagInfo.SerialNumber;
                // ReadAt and TagId are assigned before this line. If deserialization throws, they
                // already show the new tag while StopTagInformation keeps its previous value.
                StopTagInformation = JsonConvert.DeserializeObject<StopTagInformation>(firstRecord.Message);
            }
            catch (Exception ex)
            {
                // Any failure in the block, such as malformed JSON in the record, is shown as a
                // dialog with the full exception text.
                DialogService.ShowMessage(AppResource.Error, ex.ToString());
            }
        }
    }
}
