namespace obratia
{
    /// <summary>
    /// The scanner source the Twain delegates (StartupSupport/GkBfTZF_py.cs) name as sender. No
    /// code of the program calls a member of it, so the type stands without members.
    /// </summary>
    public class WpfTwain
    {
    }
}
