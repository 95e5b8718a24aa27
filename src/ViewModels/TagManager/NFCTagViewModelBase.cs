using System.Text;
using OfficerReports.Resources.Strings;
using OfficerReports.ViewModels.Base;
using Plugin.NFC;

namespace OfficerReports.ViewModels.TagManager;

/// <summary>
/// What the NFC pages share: listening for tags while shown, and writing Payload() to the next tag
/// held to the phone once Publish is called.
/// </summary>
public abstract class NFCTagViewModelBase : ViewModelBase
{
    #region Methods

    /// <summary>
    /// The text Publish writes to a tag.
    /// </summary>
    protected virtual string Payload() => string.Empty;

    /// <summary>
    /// Starts listening with this page's handlers; false when NFC is turned off.
    /// </summary>
    protected bool BeginListening()
    {
        if (!CrossNFC.Current.IsEnabled)
        {
            ShowNotification(AppResource.NfcIsDisabled);
            return false;
        }

        // A second start keeps one handler per event.
        UnsubscribeEvents();
        SubscribeEvents();
        CrossNFC.Current.StartListening();
        return true;
    }

    protected void StopListening()
    {
        UnsubscribeEvents();
        CrossNFC.Current.StopPublishing();
        CrossNFC.Current.StopListening();
    }

    /// <summary>
    /// Writes Payload() to the next tag held to the phone.
    /// </summary>
    protected void Publish()
    {
        if (BeginListening())
            CrossNFC.Current.StartPublishing();
    }

    protected void ShowNotification(string message)
    {
        DialogService.ShowMessage(AppResource.Notification, message);
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();

        // A page left while writing must not write to a tag another page reads.
        StopListening();
    }

    protected virtual void SubscribeEvents()
    {
        CrossNFC.Current.OnTagDiscovered += Current_OnTagDiscovered;
        CrossNFC.Current.OnMessagePublished += Current_OnMessagePublished;
    }

    protected virtual void UnsubscribeEvents()
    {
        CrossNFC.Current.OnTagDiscovered -= Current_OnTagDiscovered;
        CrossNFC.Current.OnMessagePublished -= Current_OnMessagePublished;
    }

    private void Current_OnTagDiscovered(ITagInfo tagInfo)
    {
        tagInfo.Records = new[] { new NFCNdefRecord { Payload = Encoding.UTF8.GetBytes(Payload()) } };
        CrossNFC.Current.PublishMessage(tagInfo);
    }

    private void Current_OnMessagePublished(ITagInfo tagInfo)
    {
        StopListening();
        ShowNotification(AppResource.WriteOperationSuccessful);
    }

    #endregion
}
