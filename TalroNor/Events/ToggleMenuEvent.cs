/*
 * Prism pub-sub event that carries no payload. It declares no other members.
 */
using Prism.Events;

namespace TalroNor.Events
{
    public class ToggleMenuEvent : PubSubEvent
    {
        public ToggleMenuEvent()
        {
        }
    }
}
