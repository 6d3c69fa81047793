/*
 * Builds a list-row cell in code: a label bound to the row item itself, styled with a font and
 * colour looked up first on this page, then on the application, and failing with an exception when
 * a key is missing.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace TalroNor.Views.Gallery {
    public partial class SkipAheadContent : ContentPage {
        object LoadDataTemplate() {
            var label = new Label();
            // The "." path binds Text to the whole binding context, so each row shows the item
            // itself.
            label.SetBinding(Label.TextProperty, ".");
            label.FontFamily = (string)GetStaticResource("SegmaMedium");
            label.FontSize = 13;
            label.TextColor = (Color)GetStaticResource("Slate");
            // Android centres the text vertically; other platforms keep it at the top.
            label.VerticalTextAlignment = Device.RuntimePlatform == Device.Android
                ? TextAlignment.Center
                : TextAlignment.Start;

            var viewCell = new ViewCell();
            viewCell.View = label;
            return viewCell;
        }

        /// <summary>
        /// Page resources take precedence; a key found in neither dictionary throws rather than
        /// returning null.
        /// </summary>
        object GetStaticResource(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
    }
}
