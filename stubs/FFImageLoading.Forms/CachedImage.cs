// Stand-in for FFImageLoading.Forms (CachedImage, ImageSourceConverter) and FFImageLoading.Svg.Forms.SvgCachedImage.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// Carries FFImageLoading's bindable properties on a plain Xamarin.Forms Image. Placeholders,
    /// downsampling, cache duration and retry count are stored, but loading ignores them, unlike
    /// the library.
    /// </summary>
    public class CachedImage : Image
    {
        public static readonly BindableProperty LoadingPlaceholderProperty = BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));
        public static readonly BindableProperty ErrorPlaceholderProperty = BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));
        public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage));
        public static readonly BindableProperty CacheDurationProperty = BindableProperty.Create(nameof(CacheDuration), typeof(TimeSpan?), typeof(CachedImage));
        public static readonly BindableProperty RetryCountProperty = BindableProperty.Create(nameof(RetryCount), typeof(int), typeof(CachedImage));

        public ImageSource LoadingPlaceholder { get => (ImageSource)GetValue(LoadingPlaceholderProperty); set => SetValue(LoadingPlaceholderProperty, value); }
        public ImageSource ErrorPlaceholder { get => (ImageSource)GetValue(ErrorPlaceholderProperty); set => SetValue(ErrorPlaceholderProperty, value); }
        public bool DownsampleToViewSize { get => (bool)GetValue(DownsampleToViewSizeProperty); set => SetValue(DownsampleToViewSizeProperty, value); }
        public TimeSpan? CacheDuration { get => (TimeSpan?)GetValue(CacheDurationProperty); set => SetValue(CacheDurationProperty, value); }
        public int RetryCount { get => (int)GetValue(RetryCountProperty); set => SetValue(RetryCountProperty, value); }
    }

    // An http(s) URL gives a UriImageSource; anything else (a file, resource://...) is kept as
    // written in a FileImageSource.
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) =>
            value.StartsWith("http://") || value.StartsWith("https://") ? ImageSource.FromUri(new Uri(value)) : new FileImageSource { File = value };
    }
}

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : FFImageLoading.Forms.CachedImage
    {
    }
}
