/*
 * Builds the cart screen in code: a bound item list, subtotal, discount and total rows, terms and
 * checkout, plus a separately bound empty-cart message.
 */
using TalroNor.CustomRenders;
using TalroNor.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.Device;

namespace TalroNor.Views.BuyCertificates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartCertificatesView : ContentView
    {
        private void InitializeComponent()
        {
            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var cartLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(cartLayout, 0);
            cartLayout.SetBinding(IsVisibleProperty, new Binding("IsListVisible", BindingMode.TwoWay));
            cartLayout.BackgroundColor = GetResource<Color>("TransparentColor");

            collection1 = new FlexLayout();
            collection1.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("PurchaseCertsCollection", BindingMode.TwoWay));
            collection1.Margin = new Thickness(25, 10, 25, 0);
            collection1.SetBinding(HeightRequestProperty, new Binding("PurchaseListHeight"));
            BindableLayout.SetItemTemplate(collection1, new DataTemplate(LoadCartItemTemplate));
            cartLayout.Children.Add(collection1);

            var summaryGrid = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(25, 15, 25, 0),
                BackgroundColor = GetResource<Color>("InactiveGray")
            };
            summaryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            summaryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            DiscountFrm = new Frame
            {
                HasShadow = false,
                CornerRadius = 0f,
                Margin = new Thickness(0, 0, 0, 1.5),
                Padding = new Thickness(0, 10, 0, 10)
            };
            Grid.SetRow(DiscountFrm, 0);
            DiscountFrm.SetBinding(IsVisibleProperty, new Binding("UserHasDiscount"));
            DiscountFrm.HeightRequest = 57;
            DiscountFrm.BackgroundColor = GetResource<Color>("Nude2");

            var discountGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(10, 0, 0, 0),
                Padding = new Thickness(5)
            };
            discountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            discountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            discountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
            discountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(77, GridUnitType.Star) });

            var subtotalValueLbl = new Label
            {
                Padding = new Thickness(0, 0, 10, 0),
                Margin = new Thickness(0, 0, -7, 0),
                FontFamily = GetResource<string>("SegmaBold"),
                TextColor = GetResource<Color>("DarkBlue"),
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(subtotalValueLbl, 0);
            Grid.SetColumn(subtotalValueLbl, 0);
            subtotalValueLbl.SetBinding(Label.TextProperty, new Binding("SubtotalCount", stringFormat: "${0:N2}"));
            discountGrid.Children.Add(subtotalValueLbl);

            var discountValueLbl = new Label
            {
                Padding = new Thickness(0, 0, 10, 0),
                Margin = new Thickness(0, 0, -7, 0),
                FontFamily = GetResource<string>("SegmaBold"),
                TextColor = GetResource<Color>("Brown"),
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(discountValueLbl, 1);
            Grid.SetColumn(discountValueLbl, 0);
            discountValueLbl.SetBinding(Label.TextProperty, new Binding("TotalDiscount", stringFormat: "-${0:N2}"));
            discountGrid.Children.Add(discountValueLbl);

            var subtotalLbl = new Label
            {
                Padding = new Thickness(10, 0, 0, 0),
                FontFamily = GetResource<string>("SegmaMedium"),
                TextColor = GetResource<Color>("DarkBlue"),
                FontSize = 14,
                Text = "Subtotal"
            };
            Grid.SetRow(subtotalLbl, 0);
            Grid.SetColumn(subtotalLbl, 1);
            discountGrid.Children.Add(subtotalLbl);

            var discountLbl = new Label
            {
                Padding = new Thickness(10, 0, 0, 0),
                FontFamily = GetResource<string>("SegmaMediumItalic"),
                TextColor = GetResource<Color>("Brown"),
                FontSize = 14,
                Text = "Discount applied"
            };
            Grid.SetRow(discountLbl, 1);
            Grid.SetColumn(discountLbl, 1);
            discountGrid.Children.Add(discountLbl);

            DiscountFrm.Content = discountGrid;
            summaryGrid.Children.Add(DiscountFrm);

            var totalPanel = new Xamarin.Forms.PancakeView.PancakeView
            {
                BackgroundColor = GetResource<Color>("TransparentColor"),
                CornerRadius = new CornerRadius(0)
            };
            Grid.SetRow(totalPanel, 1);

            var totalGrid = new Grid
            {
                Padding = new Thickness(0, 15, 0, 15),
                RowSpacing = 0,
                BackgroundColor = GetResource<Color>("Nude2")
            };
            totalGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var totalLbl = new LabelNoScroll();
            Grid.SetRow(totalLbl, 0);
            totalLbl.SetBinding(Label.TextProperty, new Binding("TotalCheckout", stringFormat: "Total ${0}"));
            totalLbl.FontFamily = GetResource<string>("SegmaBold");
            totalLbl.TextColor = GetResource<Color>("Slate");
            totalLbl.FontSize = 16;
            totalLbl.BackgroundColor = GetResource<Color>("TransparentColor");
            totalLbl.VerticalOptions = LayoutOptions.FillAndExpand;
            totalLbl.VerticalTextAlignment = TextAlignment.Center;
            totalLbl.HorizontalTextAlignment = TextAlignment.Center;
            totalGrid.Children.Add(totalLbl);

            totalPanel.Content = totalGrid;
            summaryGrid.Children.Add(totalPanel);
            cartLayout.Children.Add(summaryGrid);

            TermsAndConditionsLbl = new Label
            {
                Margin = new Thickness(25, 10, 25, 10),
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = GetResource<string>("SegmaMedium"),
                TextColor = GetResource<Color>("Slate"),
                FontSize = 13
            };
            TermsAndConditionsLbl.SetBinding(Label.TextProperty, new Binding("TermsAndConditions"));
            cartLayout.Children.Add(TermsAndConditionsLbl);

            var checkoutBtn = new Button
            {
                Margin = new Thickness(25, 5, 25, 10),
                Style = GetResource<Style>("PrimaryBlueRoundedButtonStyle")
            };
            checkoutBtn.SetBinding(Button.CommandProperty, new Binding("CheckoutCommand"));
            checkoutBtn.Text = TextResources.BUYCERT_Checkout;
            checkoutBtn.TextTransform = TextTransform.Uppercase;
            cartLayout.Children.Add(checkoutBtn);

            rootGrid.Children.Add(cartLayout);

            var emptyLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetResource<Color>("Nude2"),
                Padding = new Thickness(40)
            };
            emptyLayout.SetBinding(IsVisibleProperty, new Binding("IsEmptyListVisible"));

            var emptyLbl = new Label
            {
                Style = GetResource<Style>("SegmaP2"),
                Text = TextResources.YourCartIsEmpty,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            emptyLayout.Children.Add(emptyLbl);

            rootGrid.Children.Add(emptyLayout);

            Content = rootGrid;
        }

        private static T GetResource<T>(string key)
        {
            // The cast throws if the stored resource is not of type T.
            return (T)Application.Current.Resources[key];
        }
    }
}
