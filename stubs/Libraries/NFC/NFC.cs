// Stand-in for Plugin.NFC (not served here): the phone's NFC reader is a device, not rebuilt. The
// host or a test holds a tag to the phone with CrossNFC.Current.Hold; a tag keeps the records
// written to it and gives them back when it is held again.
using System.Text;

namespace Plugin.NFC
{
    public static class CrossNFC
    {
        public static NFCDevice Current { get; private set; } = new();

        /// <summary>A new app process finds the reader idle, with no handlers.</summary>
        public static void ResetForNewProcess() => Current = new NFCDevice();
    }

    public class NFCDevice
    {
        private bool _listening;
        private bool _publishing;
        private TagInfo _held;

        public bool IsAvailable { get; set; } = true;
        public bool IsEnabled { get; set; } = true;

        public event Action<ITagInfo> OnMessageReceived;
        public event Action<ITagInfo> OnMessagePublished;
        public event Action<ITagInfo> OnTagDiscovered;

        public void StartListening() => _listening = true;
        public void StopListening() => _listening = false;
        public void StartPublishing() => _publishing = true;
        public void StopPublishing() => _publishing = false;

        /// <summary>Writes the records onto the tag held to the phone.</summary>
        public void PublishMessage(ITagInfo tagInfo)
        {
            _held.Records = tagInfo.Records.ToArray();
            OnMessagePublished?.Invoke(tagInfo);
        }

        /// <summary>
        /// Holds a tag to the phone: while the app publishes it is offered for writing, while it only
        /// listens its records are read; otherwise nothing happens.
        /// </summary>
        public void Hold(TagInfo tag)
        {
            if (!IsEnabled || !_listening)
                return;
            _held = tag;
            var seen = new TagInfo(tag.SerialNumber, tag.Records.ToArray()) { IsSupported = tag.IsSupported };
            if (_publishing)
                OnTagDiscovered?.Invoke(seen);
            else
                OnMessageReceived?.Invoke(seen);
        }
    }

    public interface ITagInfo
    {
        string SerialNumber { get; }
        bool IsSupported { get; }
        bool IsEmpty { get; }
        NFCNdefRecord[] Records { get; set; }
    }

    public class TagInfo : ITagInfo
    {
        public TagInfo(string serialNumber, params NFCNdefRecord[] records)
        {
            SerialNumber = serialNumber;
            Records = records;
        }

        public string SerialNumber { get; }
        public bool IsSupported { get; init; } = true;
        public bool IsEmpty => Records.Length == 0;
        public NFCNdefRecord[] Records { get; set; }
    }

    public class NFCNdefRecord
    {
        public byte[] Payload { get; set; }

        /// <summary>The payload as text.</summary>
        public string Message => Encoding.UTF8.GetString(Payload);
    }
}
