/*
 * Cancels every link navigation in its WebView: returning true without loading anything keeps the
 * current page in place.
 */
using Android.Content;
using Android.Graphics;
using Android.Webkit;
using Android.Widget;
using System;

namespace DralaLix.Droid.Class
{
    public class PdfWebViewClient : WebViewClient
    {
        public override bool ShouldOverrideUrlLoading(WebView view, String url)
        {

            return true;
        }
    }
}
