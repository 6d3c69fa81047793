/*
 * Entry subclass that adds two bindable settings, BorderColor and EnableOTPAutofill, and a request
 * event. BecomeFirstResponder only raises OnBecomeFirstResponderRequested, so any focusing work is
 * done by whatever handler subscribes to it.
 */
using System.ComponentModel;
using System;
using Xamarin.Forms;

namespace TalroNor.CustomRenders
{
    [DesignTimeVisible(true)]
    public class BorderlessEntry : Entry
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create("BorderColor", typeof(Color), typeof(BorderlessEntry), null);
        public static readonly BindableProperty EnableOTPAutofillProperty = BindableProperty.Create("EnableOTPAutofill", typeof(bool), typeof(BorderlessEntry), false);

        public Color? BorderColor
        {
            set { SetValue(BorderColorProperty, value); }
            get { return (Color)GetValue(BorderColorProperty); }
        }

        public bool EnableOTPAutofill
        {
            set { SetValue(EnableOTPAutofillProperty, value); }
            get { return (bool)GetValue(EnableOTPAutofillProperty); }
        }
        
        /// <summary>
        /// Does nothing when no handler is subscribed, because the event is invoked through the
        /// null-conditional operator.
        /// </summary>
        public void BecomeFirstResponder()
        {
            OnBecomeFirstResponderRequested?.Invoke(this,
                EventArgs.Empty);
        }

        public event EventHandler OnBecomeFirstResponderRequested;
    }
}
