/*
 * Builds, in code, the view for one entry of the certificate cart. A "remove" link sits above a
 * card background image, and the amount, minus and plus quantity controls, an HTML description and
 * a validity note are layered over that image. CreateCartItemView assembles the tree, and its
 * labels and icons bind to the entry's Amount, Quantity, Description, MinusIcon and PlusIcon.
 * CreateItemTap wires each tappable part to a command found on collection1's BindingContext and
 * passes the entry itself as the parameter. FindResource resolves every style and colour, checking
 * this view's resources before the application's.
 */
using TalroNor.Controls;
using TalroNor.Resources;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace TalroNor.Views.BuyCertificates
{
    public partial class CartCertificatesView : ContentView
    {
        /// <summary>
        /// Used only as the binding source for the item commands; each tap keeps whatever this
        /// field holds when its item view is built.
        /// </summary>
        private FlexLayout collection1;
        private Frame DiscountFrm;
        private Label TermsAndConditionsLbl;

        public CartCertificatesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns a fresh item tree on each call, in the object-returning shape of the same
        /// factory the DataTemplate below uses.
        /// </summary>
        private object LoadCartItemTemplate() => CreateCartItemView();

        private DataTemplate CreateCartItemTemplate()
        {
            // The template calls CreateCartItemView once per entry, so no two entries share
            // controls or gesture recognizers.
            return new DataTemplate(CreateCartItemView);
        }

        private View CreateCartItemView()
        {
            var root = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            // The fixed 40-unit row holds the remove link, and the star row holds the card.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var removeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)FindResource("SegmaP1"),
                TextColor = (Color)FindResource("DarkBlue"),
                Margin = new Thickness(0),
                Padding = new Thickness(0, 10),
                Text = TextResources.Remove
            };
            Grid.SetRow(removeLabel, 0);
            // The command is looked up on collection1's context rather than on the entry, so
            // delete, minus and plus are handled in one place and receive the entry as the
            // parameter.
            removeLabel.GestureRecognizers.Add(CreateItemTap("BindingContext.DeleteItemCommand"));
            root.Children.Add(removeLabel);

            var background = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 1000,
                HeightRequest = 565,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://TalroNor.Svgs.iconCardBackground.svg")
            };
            Grid.SetRow(background, 1);
            // The background and contentGrid share row 1. Because the background is added first,
            // the content draws on top of it.
            root.Children.Add(background);

            var contentGrid = new Grid
            {
                Padding = new Thickness(25, 15),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 565,
                RowSpacing = 15
            };
            Grid.SetRow(contentGrid, 1);
            // The header row is a fixed 70 units, the description takes the remaining space, and
            // the validity note is sized to its text.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var headerGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(headerGrid, 0);
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var amountLabel = new Label
            {
                FontSize = 50,
                FontFamily = (string)FindResource("QuincyCFLight"),
                TextColor = (Color)FindResource("Slate"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(amountLabel, 0);
            // The format puts a dollar sign before the bound value, so an Amount of 25 shows as
            // "$25".
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "${0}"));
            headerGrid.Children.Add(amountLabel);

            var quantityGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(quantityGrid, 1);
            // The columns are 40 | * | 40 for the minus button, the quantity box and the plus
            // button.
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

            var minusButton = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            Grid.SetColumn(minusButton, 0);
            minusButton.GestureRecognizers.Add(CreateItemTap("BindingContext.MinusItemCommand"));
            var minusIcon = new SvgImage
            {
                WidthRequest = 30,
                HeightRequest = 30
            };
            // The icon comes from the entry's own MinusIcon property, so it can differ from entry
            // to entry.
            minusIcon.SetBinding(SvgImage.ResourceIdProperty, new Binding("MinusIcon"));
            minusButton.Children.Add(minusIcon);
            quantityGrid.Children.Add(minusButton);

            var quantityBox = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40,
                HeightRequest = 40,
                Padding = new Thickness(0),
                BackgroundColor = (Color)FindResource("White")
            };
            Grid.SetColumn(quantityBox, 1);
            var quantityLabel = new Label
            {
                Style = (Style)FindResource("SegmaP1"),
                TextColor = (Color)FindResource("DarkBlue"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // Quantity is shown as-is; the minus and plus taps only invoke commands, and the
            // displayed number changes only if the entry's Quantity does.
            quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity"));
            quantityBox.Children.Add(quantityLabel);
            quantityGrid.Children.Add(quantityBox);

            var plusButton = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            Grid.SetColumn(plusButton, 2);
            plusButton.GestureRecognizers.Add(CreateItemTap("BindingContext.PlusItemCommand"));
            var plusIcon = new SvgImage
            {
                WidthRequest = 30,
                HeightRequest = 30
            };
            plusIcon.SetBinding(SvgImage.ResourceIdProperty, new Binding("PlusIcon"));
            plusButton.Children.Add(plusIcon);
            quantityGrid.Children.Add(plusButton);

            headerGrid.Children.Add(quantityGrid);
            contentGrid.Children.Add(headerGrid);

            var descriptionLabel = new Forms9Patch.Label();
            Grid.SetRow(descriptionLabel, 1);
            // HtmlText renders Description as markup rather than as plain text.
            descriptionLabel.SetBinding(Forms9Patch.Label.HtmlTextProperty, new Binding("Description"));
            descriptionLabel.Style = (Style)FindResource("SegmaP1");
            // These explicitly set values take precedence over the matching setters in the SegmaP1
            // style.
            descriptionLabel.SetValue(Label.FontSizeProperty, 17d);
            descriptionLabel.SetValue(Label.TextTransformProperty, TextTransform.Uppercase);
            descriptionLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            descriptionLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            contentGrid.Children.Add(descriptionLabel);

            var validityLabel = new Label
            {
                Text = TextResources.GoodOneYearFromPurchase,
                Style = (Style)FindResource("SegmaP4"),
                FontSize = 12,
                TextTransform = TextTransform.Uppercase,
                Margin = new Thickness(0, 15),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(validityLabel, 2);
            contentGrid.Children.Add(validityLabel);

            root.Children.Add(contentGrid);

            return root;
        }

        private TapGestureRecognizer CreateItemTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            // The path is resolved against collection1, so "BindingContext.X" reaches the command
            // on that collection's context and not on the entry.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: collection1));
            // "." binds to the recognizer's own BindingContext, which it inherits from the item
            // view. That context is the cart entry the command receives.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return tap;
        }

        private object FindResource(string key)
        {
            // A key defined on this view wins over the same key defined application-wide.
            if (Resources.TryGetValue(key, out var value))
                return value;
            // The ResourceDictionary indexer throws KeyNotFoundException when the key is absent,
            // and the casts at the call sites throw if the value has the wrong type.
            return Application.Current.Resources[key];
        }
    }
}
