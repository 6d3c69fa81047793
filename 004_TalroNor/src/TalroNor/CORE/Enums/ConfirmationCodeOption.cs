namespace TalroNor.CORE.Enums
{
    /// <summary>
    /// None is the default value, meaning no channel chosen.
    /// </summary>
    public enum ConfirmationCodeOption
    {
        None,
        Text,
        Email,
        NonSelected,
        TextCode,
        Link
    }
}
