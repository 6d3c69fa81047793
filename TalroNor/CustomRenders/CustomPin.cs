/*
 * Map pin carrying two extra strings, Name and Url, stored without checks.
 */
using Xamarin.Forms.Maps;

namespace TalroNor.CustomRenders
{
    public class CustomPin : Pin
    {
        public string Name { get; set; }
        public string Url { get; set; }
    }
}
