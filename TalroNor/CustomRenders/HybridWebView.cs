/*
 * WebView that holds one string callback. RegisterAction replaces any earlier callback, Cleanup
 * drops it, and InvokeAction forwards data to it.
 */
using System;
using Xamarin.Forms;

namespace TalroNor.CustomRenders
{
    public class HybridWebView : WebView
    {
        Action<string> action;

        public void RegisterAction(Action<string> callback)
        {
            action = callback;
        }

        public void Cleanup()
        {
            action = null;
        }

        public void InvokeAction(string data)
        {
            // Null data or no registered callback makes the call a silent no-op.
            if (action == null || data == null)
            {
                return;
            }
            action.Invoke(data);
        }
    }
}
