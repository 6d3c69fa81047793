/*
 * Prism pub-sub event whose subscribers receive a string payload. It declares no other members.
 */
using Prism.Events;

namespace TalroNor.Events
{
    public class SelectedTabEvent : PubSubEvent<string>
    {
        public SelectedTabEvent()
        {
        }
    }
}
