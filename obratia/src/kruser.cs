namespace obratia
{
    public partial class kruser
    {
        // Whether the user's profile asks for detailed progress messages (not a column).
        public bool StateMessages { get { return obratiacommon.strproc.FindBooleanParam(userprofile, "StateMessages", false); } }
    }
}
