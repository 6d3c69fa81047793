/*
 * Scales a 500x220 promo tile by the display density so that it fits both the screen width minus
 * padding and the 175 default height. If anything throws, it falls back to 175.
 */
using System;
using Xamarin.Essentials;

namespace TalroNor.Helpers
{
    public static class OffersHelper
    {
        public const int DefaultTileHeight = 175;

        public static int CalculatePromoTileHeight()
        {
            var result = DefaultTileHeight;

            try
            {
                const int paddingSideHorizotal = 40;
                var windowWidth = DeviceDisplay.MainDisplayInfo.Width;
                var windowDensity = DeviceDisplay.MainDisplayInfo.Density;

                const int defaultPromoTileWidth = 500;
                const int defaultPromoTileHeight = 220;
                
                var scaledPromoTileWidth = (int)(defaultPromoTileWidth / windowDensity);
                var scaledPromoTileHeight = (int)(defaultPromoTileHeight / windowDensity);

                var heightScaleX = (windowWidth - paddingSideHorizotal) / scaledPromoTileWidth;
                var heightScaleY = (double)DefaultTileHeight / scaledPromoTileHeight;

                // The smaller factor wins. For example, at width 400 px and density 1, scaleX is
                // 360/500 = 0.72 and scaleY is 175/220 ≈ 0.795, so 220 × 0.72 = 158.4 rounds to
                // 158. When scaleY wins, the result comes back to about 175.
                var scale = heightScaleX < heightScaleY ? heightScaleX : heightScaleY;

                result = Convert.ToInt32(scaledPromoTileHeight * scale);
            }
            catch (Exception)
            {
                // ignored
            }
            
            return result;
        }   
    }
}
