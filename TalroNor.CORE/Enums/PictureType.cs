/*
 * Marks a picture as Before (0) or After (1), each with Description text.
 */
using System.ComponentModel;

namespace TalroNor.CORE.Enums
{
    public enum PictureType
    {
        [Description("Before treatment picture")]
        Before,

        [Description("After treatment picture")]
        After
    }
}
