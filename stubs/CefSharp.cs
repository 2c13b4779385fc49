// Stand-in for CefSharp's ChromiumWebBrowser, a Chromium renderer that is not served for this host
// and is not rebuilt: a plain control that shows as text the address it was asked to load and
// renders no page.
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Label
    {
        public bool ActivateBrowserOnCreation { get; set; }

        public void Load(string address) => Text = address;
    }
}
