/*
 * Keeps every followed link inside the WebView it is attached to by loading each requested URL
 * into the same view. The page start, page finish and error callbacks add nothing to the base
 * behavior.
 */
using Android.Content;
using Android.Graphics;
using Android.Webkit;
using Android.Widget;
using System;

namespace DralaLix.Droid.Class
{
    public class InfoWebViewClient : WebViewClient
    {
        [Obsolete]
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            view.LoadUrl(url);
            // True marks the navigation as handled, so WebView does not hand it to another app.
            return true;
        }

        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
        }

        [Obsolete]
        public override void OnReceivedError(WebView view, ClientError errorCode, string description, string failingUrl)
        {
            base.OnReceivedError(view, errorCode, description, failingUrl);
        }

    }
}
