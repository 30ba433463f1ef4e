// Stand-in for the clipboard helper of the outside library Sytazo.Windows, which this repository
// does not have: it retries while another program holds the clipboard.
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Sytazo.Windows
{
    public static class ClipboardHelper
    {
        private const int RetryDelay = 100;

        public static void SetDataObject(object data, int retryTimes)
        {
            Clipboard.SetDataObject(data, true, retryTimes, RetryDelay);
        }

        public static IDataObject GetDataObject(int retryTimes)
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    return Clipboard.GetDataObject();
                }
                catch (ExternalException) when (attempt < retryTimes)
                {
                    Thread.Sleep(RetryDelay);
                }
            }
        }
    }
}
