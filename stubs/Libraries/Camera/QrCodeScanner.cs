// Stand-in for the phone camera reading a QR code: a device, not rebuilt. The host or a test holds
// a code in front of it with Hold; ScanAsync gives that code once, or null (nothing scanned).
namespace QrCode
{
    public static class QrCodeScanner
    {
        private static string _code;

        public static void Hold(string code) => _code = code;

        public static Task<string> ScanAsync()
        {
            var code = _code;
            _code = null;
            return Task.FromResult(code);
        }
    }
}
