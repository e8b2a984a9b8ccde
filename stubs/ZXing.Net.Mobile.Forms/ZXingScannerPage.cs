// Stand-in for ZXing.Net.Mobile.Forms' scanner page, which no registry here serves. The camera is
// a device: whatever plays it hands the text it read to Read, and the page reports it as a QR code.
using Xamarin.Forms;
using ZXing;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning { get; set; }

        public void Read(string text)
        {
            OnScanResult?.Invoke(new Result(text, null, null, BarcodeFormat.QR_CODE));
        }
    }
}
