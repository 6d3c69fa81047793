/*
 * RoutingEffect resolved by the name "TalroNor.EntryLineColorEffect", which must match the
 * platform effect's registered group and export name.
 */
using Xamarin.Forms;

namespace TalroNor.Effects
{
    public class EntryLineColorEffect : RoutingEffect
    {
        public EntryLineColorEffect() : base("TalroNor.EntryLineColorEffect")
        {            
        }
    }
}
