// Stand-in for Xamarin.Forms.Maps (Map, Pin, Position, MapSpan, Distance, PinType): pins and region, drawing nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public MapSpan VisibleRegion { get; private set; }

        /// <summary>
        /// VisibleRegion changes at once here, while in Xamarin.Forms.Maps the platform renderer
        /// updates it after the map has moved.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan) => VisibleRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
    }

    public enum PinType { Place }

    public class Pin
    {
        public PinType Type { get; set; }
        public Position Position { get; set; }
        public string Label { get; set; }
        public string Address { get; set; }
    }

    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public struct Distance
    {
        Distance(double meters) => Meters = meters;

        public double Meters { get; }

        public static Distance FromMiles(double miles) => new Distance(miles * 1609.344);
    }

    public class MapSpan
    {
        MapSpan(Position center, Distance radius)
        {
            Center = center;
            Radius = radius;
        }

        public Position Center { get; }
        public Distance Radius { get; }

        public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new MapSpan(center, radius);
    }
}
