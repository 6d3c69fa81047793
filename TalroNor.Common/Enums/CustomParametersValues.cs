/*
 * Const status strings; as consts, they are compiled into each caller.
 */
namespace TalroNor.Common.Enums
{
    public static class CustomParametersValues
    {
        public const string EnabledStatus = "enabled";
        public const string DisabledStatus = "disabled";

    }
}
