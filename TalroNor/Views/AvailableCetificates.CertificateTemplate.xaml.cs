/*
 * Builds, in code, the DataTemplate that draws one certificate card for each item in the
 * AvailableCetificates page's list. CreateCertificateTemplate returns a template whose factory
 * nests a padded root grid, a rounded frame and a four-row, two-column card. The card layers a
 * background image, the amount, the code, the name, a footer with the expiry and logo, and then a
 * translucent overlay. Colors, fonts, styles, images and the converter all come through
 * FindResource, which checks the page's resources before the application's. All card text comes
 * from bindings, so each item must expose the bound property names.
 */
using TalroNor.Controls;
using TalroNor.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Views
{
    public partial class AvailableCetificates : ContentPage
    {
        private DataTemplate CreateCertificateTemplate()
        {
            // The factory runs each time the list needs a new card, so every card gets its own
            // views, and every FindResource lookup happens at that moment, not when the template
            // is created.
            return new DataTemplate(() =>
            {
                var root = new Grid
                {
                    Padding = new Thickness(20, 10),
                    Margin = new Thickness(0),
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };

                // A corner radius of 10 with clipping turned on rounds the card's corners, and the
                // background image is cut to that shape too.
                var frame = new Frame
                {
                    BackgroundColor = (Color)FindResource("TransparentColor"),
                    CornerRadius = 10f,
                    IsClippedToBounds = true,
                    Padding = new Thickness(-10),
                    HasShadow = false
                };

                // The rows size to their content: rows 0 and 1 hold the amount and code, row 2
                // holds the name, and row 3 holds the footer. The two star columns split the width
                // equally.
                var card = new Grid
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                var background = new Image
                {
                    Source = (ImageSource)FindResource("lightnudecardbackground"),
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The background spans all four rows and both columns. Because it is added first,
                // every later child draws on top of it.
                Grid.SetRow(background, 0);
                Grid.SetRowSpan(background, 4);
                Grid.SetColumn(background, 0);
                Grid.SetColumnSpan(background, 2);
                card.Children.Add(background);

                // This label and amountLabel occupy the same cell, rows 0 to 1 of column 0. One is
                // bound to multipleVariantsExist and the other to uniqueVariantsExist, so only one
                // shows as long as the item keeps those flags opposite.
                var upToLabel = new Label
                {
                    BackgroundColor = (Color)FindResource("TransparentColor"),
                    FontFamily = (string)FindResource("QuincyCFLight"),
                    TextColor = (Color)FindResource("Slate"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(25, 30, 0, 0)
                };
                // IsVisibleProperty here is the static VisualElement property the page inherits,
                // so it applies to the label as well.
                upToLabel.SetBinding(IsVisibleProperty, new Binding("multipleVariantsExist"));
                Grid.SetColumn(upToLabel, 0);
                Grid.SetRowSpan(upToLabel, 2);
                Grid.SetRow(upToLabel, 0);
                var upToText = new FormattedString();
                var upToSpan = new Span
                {
                    Text = TextResources.UpTo,
                    TextTransform = TextTransform.Uppercase,
                    FontFamily = (string)FindResource("QuincyCFLight"),
                    FontSize = 28
                };
                upToText.Spans.Add(upToSpan);
                var upToAmountSpan = new Span
                {
                    FontFamily = (string)FindResource("QuincyCFLight"),
                    FontSize = 36
                };
                // F0 drops the decimals, so an amount of 25.00 shows as "$25" after the "UP TO"
                // span.
                upToAmountSpan.SetBinding(Span.TextProperty, new Binding("amount", stringFormat: "${0:F0}"));
                upToText.Spans.Add(upToAmountSpan);
                upToLabel.FormattedText = upToText;
                card.Children.Add(upToLabel);

                var amountLabel = new Label
                {
                    BackgroundColor = (Color)FindResource("TransparentColor"),
                    FontFamily = (string)FindResource("QuincyCFLight"),
                    FontSize = 50,
                    TextColor = (Color)FindResource("Slate"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(25, 26, 0, 0)
                };
                amountLabel.SetBinding(IsVisibleProperty, new Binding("uniqueVariantsExist"));
                // The same "${0:F0}" format as the up-to span, so both variants show the amount
                // the same way.
                amountLabel.SetBinding(Label.TextProperty, new Binding("amount", stringFormat: "${0:F0}"));
                Grid.SetColumn(amountLabel, 0);
                Grid.SetRowSpan(amountLabel, 2);
                Grid.SetRow(amountLabel, 0);
                card.Children.Add(amountLabel);

                var codeCaptionLabel = new Label
                {
                    Text = TextResources.Code,
                    TextTransform = TextTransform.Uppercase,
                    Style = (Style)FindResource("SegmaP4"),
                    FontSize = 12,
                    CharacterSpacing = 0.5,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 35, 23, 0)
                };
                // The caption sits in row 0 and the code value in row 1. Both are right-aligned in
                // column 1 with a right margin of 23, so they line up.
                Grid.SetColumn(codeCaptionLabel, 1);
                Grid.SetRow(codeCaptionLabel, 0);
                card.Children.Add(codeCaptionLabel);

                var codeLabel = new Label
                {
                    Style = (Style)FindResource("SegmaP4"),
                    FontSize = 12,
                    CharacterSpacing = 0.5,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 0, 23, 0),
                    FontAttributes = FontAttributes.Bold
                };
                codeLabel.SetBinding(Label.TextProperty, new Binding("code"));
                Grid.SetColumn(codeLabel, 1);
                Grid.SetRow(codeLabel, 1);
                card.Children.Add(codeLabel);

                var nameLabel = new Label
                {
                    TextTransform = TextTransform.Uppercase,
                    Style = (Style)FindResource("SegmaP1"),
                    CharacterSpacing = 0.5,
                    LineHeight = 1.2,
                    Margin = new Thickness(26, 10, 26, 26)
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("name"));
                // The name spans both columns of row 2. Its bottom margin of 26 separates it from
                // the footer.
                Grid.SetRow(nameLabel, 2);
                Grid.SetColumn(nameLabel, 0);
                Grid.SetColumnSpan(nameLabel, 2);
                card.Children.Add(nameLabel);

                // The footer is a nested grid. The logo's Auto column keeps its 80-unit width, and
                // the star column gives the expiry text whatever width is left.
                var footer = new Grid
                {
                    Padding = new Thickness(0),
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };
                Grid.SetRow(footer, 3);
                Grid.SetColumn(footer, 0);
                Grid.SetColumnSpan(footer, 2);

                var expiresLabel = new Label
                {
                    TextTransform = TextTransform.Uppercase,
                    Style = (Style)FindResource("SegmaP4"),
                    FontSize = 12,
                    CharacterSpacing = 0.5,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(25, 0, 8, 17)
                };
                Grid.SetColumn(expiresLabel, 0);
                // TextResources.ExpiresIn is used as a composite format string, so it needs a {0}
                // placeholder. Without one, expirationDate never appears in the text.
                expiresLabel.SetBinding(Label.TextProperty, new Binding("expirationDate", stringFormat: TextResources.ExpiresIn));
                footer.Children.Add(expiresLabel);

                var logo = new SvgImage
                {
                    ResourceId = (string)FindResource("TalroNorLogoOnly"),
                    Margin = new Thickness(0, 0, 25, 25),
                    WidthRequest = 80,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(logo, 1);
                footer.Children.Add(logo);

                // The footer goes into card row 3 only after its own children have been added.
                card.Children.Add(footer);

                // This view is added last, so when visible it lays a 50% white wash over the whole
                // card, text and logo included.
                var inactiveOverlay = new BoxView
                {
                    BackgroundColor = (Color)FindResource("White"),
                    Opacity = 0.5,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The overlay's visibility comes from converting status through
                // CertificateStatusConverter. That converter alone decides which status values dim
                // the card.
                inactiveOverlay.SetBinding(IsVisibleProperty, new Binding("status", converter: (IValueConverter)FindResource("CertificateStatusConverter")));
                // The overlay has no explicit row or column, so it starts at 0,0. With these spans
                // it covers all four rows and both columns.
                Grid.SetRowSpan(inactiveOverlay, 4);
                Grid.SetColumnSpan(inactiveOverlay, 2);
                card.Children.Add(inactiveOverlay);

                // The frame holds the card, and the root grid's 20/10 padding spaces neighbouring
                // cards apart. The root is the view the template produces.
                frame.Content = card;
                root.Children.Add(frame);
                return root;
            });
        }

        /// <summary>
        /// Looks up a resource by key in the page's dictionary first, then in the application's
        /// dictionary. Callers cast the result, so a value of the wrong type fails at the cast.
        /// </summary>
        private object FindResource(string key)
        {
            // The page's Resources can be null when the page defines no dictionary, so it is
            // checked before TryGetValue.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // This is a plain indexer lookup with no TryGetValue, so a key missing from both
            // dictionaries fails here instead of returning null.
            return Application.Current.Resources[key];
        }
    }
}
