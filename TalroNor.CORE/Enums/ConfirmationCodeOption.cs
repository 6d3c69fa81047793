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
        // The names the confirmation view model uses for the same three choices.
        NonSelected = None,
        TextCode = Text,
        Link = Email
    }
}
