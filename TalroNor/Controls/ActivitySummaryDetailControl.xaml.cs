/*
 * A Xamarin.Forms view that takes a bindable list of DetailsData for its XAML layout and handles
 * taps on a tooltip. Each tap builds a new Forms9Patch bubble popup anchored to the tapped Frame.
 * The popup holds a bold heading and an explanation of why no points were earned. The explanation
 * depends on the tap gesture's parameter.
 */
using TalroNor.Models;
using TalroNor.Resources;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalroNor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivitySummaryDetailControl : ContentView
    {
        /// <summary>
        /// The bindable property defaults to null and binds one way, so changes flow from the
        /// source into this control only.
        /// </summary>
        public static readonly BindableProperty DetailsDataProperty = BindableProperty.Create(
       nameof(DetailsData),
       typeof(List<DetailsData>),
       typeof(ActivitySummaryDetailControl),
       null,
       BindingMode.OneWay);
        public List<DetailsData> DetailsData
        {
            get => (List<DetailsData>)GetValue(DetailsDataProperty);
            set => SetValue(DetailsDataProperty, value);
        }
        public ActivitySummaryDetailControl()
        {
            InitializeComponent();
        }

        void OnTooltipTapped(object sender, EventArgs e)
        {
            // The handler expects TappedEventArgs from a tap gesture, and its Parameter selects
            // which explanation appears.
            var useCase = ((TappedEventArgs)e).Parameter;
            // Only the exact string "partner" picks the partner message, while null or any other
            // string gives the other message.
            string text = useCase != null && (string)useCase == "partner" ?
                TextResources.PartnerPurchaseNoPoints :
                TextResources.FenvenorPurchaseNoPoints;
            var frame = sender as Frame;
            Color boxBackgroundColor = (Color)Application.Current.Resources["Gray"];
            Color forecolor = (Color)Application.Current.Resources["White"];
            Color screenshotColor = (Color)Application.Current.Resources["TransparentColor"];
            // The tapped Frame is passed as the popup's target, so the bubble points at the
            // element that was tapped.
            Forms9Patch.BubblePopup bubblePopup = new Forms9Patch.BubblePopup(frame);
            var bubbleContent = new Forms9Patch.StackLayout
            {
                Children =
                    {
                        new Label { Text = TextResources.WhyDidntIEarnPoints,TextColor = Color.FromHex(forecolor.ToHex()) ,FontAttributes = FontAttributes.Bold,FontSize=13,Padding=new Thickness(19,15,0,11), FontFamily = Application.Current.Resources["SegmaSemiBold"].ToString()},
                        new Label { Text = text,TextColor = Color.FromHex(forecolor.ToHex()) ,FontAttributes = FontAttributes.None,FontSize=13,Padding=new Thickness(19,0,0,9), FontFamily = Application.Current.Resources["SegmaMedium"].ToString(), LineHeight =1.2},
                    },
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.FromHex(boxBackgroundColor.ToHex()),
                Margin = 0,
                Spacing = 0,
                VerticalOptions = new LayoutOptions(LayoutAlignment.Start, false)
            };
            bubblePopup.Content = bubbleContent;
            bubblePopup.OutlineRadius = 0;
            bubblePopup.OutlineWidth = 0;
            bubblePopup.BackgroundColor = Color.FromHex(boxBackgroundColor.ToHex());
            bubblePopup.HasShadow = false;
            bubblePopup.HeightRequest = 180;
            bubblePopup.WidthRequest = 195;
            // Combining Left and Up lets the bubble's pointer come from either of those sides.
            bubblePopup.PointerDirection = Forms9Patch.PointerDirection.Left | Forms9Patch.PointerDirection.Up;

            bubblePopup.PageOverlayColor = Color.FromHex(screenshotColor.ToHex());
            bubblePopup.Margin = 0;
            bubblePopup.Padding = 0;
            // The popup appears only when IsVisible is set, so all content and styling is assigned
            // before this line.
            bubblePopup.IsVisible = true;
        }
    }
}
