/*
 * Draws a row of carousel indicators plus a separate highlight view that animates onto the
 * indicator for the bound carousel's current position. Three bindable properties drive it: the
 * indicator template goes to the inner indicator row, the highlight template rebuilds the
 * highlight view, and the carousel property rebinds position tracking. Both the row and the
 * highlight are children of this absolute layout, so the highlight is placed in this layout's
 * coordinates. Its position is reapplied when the carousel moves, when the row lays out again, or
 * when the highlight is replaced.
 */
using PanCardView.Controls;
using System;
using Xamarin.Forms;

namespace TalroNor.Controls
{
    public class OffersCarouselControl : AbsoluteLayout
    {
        private readonly OffersCarouselIndicators _indicators;
        private View _highlightIndicator;
        /// <summary>
        /// Keeps the subscribed carousel so its handler can be removed on rebinding and its current
        /// position read after layout changes.
        /// </summary>
        private CarouselView _lastBindedCarousel;

        public DataTemplate HighlightItemTemplate
        {
            get => (DataTemplate)GetValue(HighlightItemTemplateProperty);
            set => SetValue(HighlightItemTemplateProperty, value);
        }

        public DataTemplate IndicatorItemTemplate
        {
            get => (DataTemplate)GetValue(IndicatorItemTemplateProperty);
            set => SetValue(IndicatorItemTemplateProperty, value);
        }

        public CarouselView Carousel
        {
            get => (CarouselView)GetValue(CarouselProperty);
            set => SetValue(CarouselProperty, value);
        }

        public static readonly BindableProperty IndicatorItemTemplateProperty =
            BindableProperty.Create(nameof(IndicatorItemTemplate), typeof(DataTemplate), typeof(OffersCarouselControl),
                new DataTemplate(typeof(IndicatorItemView)), BindingMode.OneWay, propertyChanged: OnIndicatorItemTemplatePropertyChanged);

        public static readonly BindableProperty HighlightItemTemplateProperty =
            BindableProperty.Create(nameof(HighlightItemTemplate), typeof(DataTemplate), typeof(OffersCarouselControl),
                new DataTemplate(typeof(IndicatorItemView)), BindingMode.OneWay, propertyChanged: OnHighlightItemTemplatePropertyChanged);

        public static readonly BindableProperty CarouselProperty =
            BindableProperty.Create(nameof(Carousel), typeof(CarouselView), typeof(OffersCarouselControl),
                null, BindingMode.OneWay, propertyChanged: OnCarouselPropertyChanged);

        public OffersCarouselControl()
        {
            _indicators = new OffersCarouselIndicators();
            _indicators.LayoutChanged += Indicators_LayoutChanged;
            Children.Add(_indicators);
            // Property-changed callbacks do not run for default values, so both default templates
            // are applied here directly.
            _indicators.ItemTemplate = IndicatorItemTemplate;
            ReplaceHighlightItemView(HighlightItemTemplate);
        }

        private void Indicators_LayoutChanged(object sender, EventArgs e)
        {
            if (_lastBindedCarousel != null)
                UpdateHighlightIndicatorPosition(_lastBindedCarousel.Position);
        }

        public void ReplaceHighlightItemView(DataTemplate highlightItemTemplate)
        {
            // The old highlight is removed first so only one sits in Children; the new one is
            // added after the indicator row and draws above it.
            if (_highlightIndicator != null)
                Children.Remove(_highlightIndicator);

            _highlightIndicator = highlightItemTemplate.CreateContent() as View;
            Children.Add(_highlightIndicator);

            if (_lastBindedCarousel != null) UpdateHighlightIndicatorPosition(_lastBindedCarousel.Position);
        }

        public void UpdateCarouselBindings(CarouselView carousel)
        {
            // Rebinding the same carousel is skipped so the handler is not attached twice. A null
            // carousel leaves the previous binding and subscription in place.
            if (_lastBindedCarousel == carousel || carousel == null)
                return;

            if (_lastBindedCarousel != null)
            {
                _lastBindedCarousel.PositionChanged -= Carousel_PositionChanged;
            }

            _indicators.BindingContext = carousel;
            // The highlight is not moved here; it moves on the next position change or indicator
            // layout change.
            carousel.PositionChanged += Carousel_PositionChanged;

            _lastBindedCarousel = carousel;
        }

        private void Carousel_PositionChanged(object sender, PositionChangedEventArgs e)
        {
            UpdateHighlightIndicatorPosition(e.CurrentPosition);
        }

        public void UpdateHighlightIndicatorPosition(int position)
        {
            // The position must index an existing indicator. With 3 indicators, position 3 or -1
            // leaves the highlight where it is.
            if (position >= 0 && _highlightIndicator != null && _indicators.Children.Count > position)
            {
                var activeIndicator = _indicators.Children[position];
                // Indicator coordinates are relative to the row, so the row's offset is added. An
                // indicator at X 20 in a row at X 50 puts the highlight at X 70. The move animates
                // over 100 ms.
                var currentX = activeIndicator.X + _indicators.X;
                var currentY = activeIndicator.Y + _indicators.Y;
                _highlightIndicator.LayoutTo(new Rectangle(currentX, currentY, activeIndicator.Width, activeIndicator.Height), 100, Easing.SinInOut);
            }
        }

        /// <summary>
        /// Each callback casts the bindable to this control and forwards the new value to the
        /// matching instance method.
        /// </summary>
        public static void OnIndicatorItemTemplatePropertyChanged(BindableObject bindable, object e, object newValue)
        {
            ((OffersCarouselControl)bindable)._indicators.ItemTemplate = (DataTemplate)newValue;
        }

        public static void OnHighlightItemTemplatePropertyChanged(BindableObject bindable, object e, object newValue)
        {
            ((OffersCarouselControl)bindable).ReplaceHighlightItemView((DataTemplate)newValue);
        }

        public static void OnCarouselPropertyChanged(BindableObject bindable, object e, object newValue)
        {
            ((OffersCarouselControl)bindable).UpdateCarouselBindings((CarouselView)newValue);
        }
    }
}
