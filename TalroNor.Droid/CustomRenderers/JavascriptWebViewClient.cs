/*
 * A WebView client that runs one fixed JavaScript string in the page each time a page finishes
 * loading. No callback is passed, so the script's result is ignored.
 */
using Android.Webkit;

namespace TalroNor.Droid.CustomRenderers
{
    public class JavascriptWebViewClient : WebViewClient
    {
        private readonly string _javascript;

        public JavascriptWebViewClient(string javascript)
        {
            this._javascript = javascript;
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);

            view.EvaluateJavascript(this._javascript, null);
        }
    }
}
