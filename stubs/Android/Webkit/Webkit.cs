// Stand-in of Android.Webkit (Mono.Android): a web view that keeps the address it loads, and its client hooks.
using Android.Content;
using Android.Graphics;

namespace Android.Webkit
{
    public enum ClientError
    {
        Unknown = -1,
        HostLookup = -2,
    }

    public class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context) : base(context) { }

        public string Url { get; private set; }

        /// <summary>
        /// Only stores the address; no page loads and no WebViewClient hook is called, unlike
        /// Android.
        /// </summary>
        public void LoadUrl(string url) => Url = url;

        internal override string Describir() => Url;
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }

        public virtual void OnPageFinished(WebView view, string url) { }

        public virtual void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl) { }
    }
}
