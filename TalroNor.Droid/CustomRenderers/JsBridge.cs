/*
 * Exposes invokeAction to JavaScript in a WebView and passes each call's string to the
 * HybridWebView element of the renderer that created the bridge. The renderer is held only weakly,
 * so calls made after it has been collected are dropped without error.
 */
using Android.Webkit;
using TalroNor.CustomRenders;
using Java.Interop;
using Java.Lang;
using System;

namespace TalroNor.Droid.CustomRenderers
{
    public class JsBridge : Java.Lang.Object
    {
        private readonly WeakReference<HybridWebViewRenderer> HybridWebViewMainRenderer;

        public JsBridge(HybridWebViewRenderer hybridRenderer)
        {
            this.HybridWebViewMainRenderer = new WeakReference<HybridWebViewRenderer>(hybridRenderer);
        }

        [JavascriptInterface]
        [Export("invokeAction")]
        public void InvokeAction(string data)
        {
            if (this.HybridWebViewMainRenderer != null &&
                this.HybridWebViewMainRenderer.TryGetTarget(out HybridWebViewRenderer hybridRenderer))
            {
                // The cast requires the renderer's element to be a HybridWebView.
                var view = ((HybridWebView)hybridRenderer.Element!);
                view.InvokeAction(data);
            }
        }
    }
}
