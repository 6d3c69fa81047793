/*
 * Defines a Xamarin.Forms routing effect for touch tracking. Platform code reports each touch
 * through OnTouchAction, which raises the TouchAction event with an id, an action type, a location
 * and a contact flag.
 */
using System;
using Xamarin.Forms;

namespace TouchTracking
{
    public class TouchEffect : RoutingEffect
    {
        public event TouchActionEventHandler TouchAction;

        /// <summary>
        /// RoutingEffect finds the platform effect by the combined group and effect name, so
        /// platform effects must be exported under exactly "XamarinDocs.TouchEffect".
        /// </summary>
        public TouchEffect() : base("XamarinDocs.TouchEffect")
        {
        }

        public bool Capture { set; get; }

        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            // When no handler is subscribed, nothing is raised and the call does nothing.
            TouchAction?.Invoke(element, args);
        }
    }

    public class TouchActionEventArgs : EventArgs
    {
        public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
        {
            Id = id;
            Type = type;
            Location = location;
            IsInContact = isInContact;
        }
        public long Id { private set; get; }

        public TouchActionType Type { private set; get; }

        public Point Location { private set; get; }

        public bool IsInContact { private set; get; }
    }

    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);

    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }
}
