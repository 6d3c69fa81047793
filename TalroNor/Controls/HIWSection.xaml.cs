/*
 * Builds a how-it-works section from optional texts and a click action, filling the XAML labels
 * and the button only where a value is supplied.
 */
using System;
using Xamarin.Forms;

namespace TalroNor.Controls
{
    public partial class HIWSection : ContentView
    {
        public HIWSection(string headerText, string bodyText, string buttonText, Action buttonAction)
        {
            InitializeComponent();

            if (!string.IsNullOrWhiteSpace(headerText))
            {
                HeaderLabel.Text = headerText;
            }

            if (!string.IsNullOrWhiteSpace(bodyText))
            {
                BodyLabel.Text = bodyText;
            }

            // A null or whitespace button text hides the button, while whitespace header or body
            // text simply keeps whatever the XAML set.
            if (!string.IsNullOrWhiteSpace(buttonText))
            {
                MainButton.Text = buttonText;
            }
            else
            {
                MainButton.IsVisible = false;
            }

            if (buttonAction != null)
            {
                MainButton.Clicked += (s, e) => buttonAction();
            }
        }
    }
}
