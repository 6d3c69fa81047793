/*
 * Map subclass adding a settable CustomPins list, which stays null until assigned.
 */
using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace TalroNor.CustomRenders
{
    public class CustomMap : Map
    {
        public List<CustomPin> CustomPins { get; set; }
    }
}
