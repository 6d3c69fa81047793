/*
 * Lists media sources plus Cancel, each with Description attribute text readable through
 * reflection.
 */
using System.ComponentModel;

namespace TalroNor.CORE.Enums
{
    public enum MediaOrigin
    {
        [Description("Get media from Camera")]
        Camera,

        [Description("Get media from Gallery")]
        Gallery,

        [Description("Cancel action")]
        Cancel
    }
}
