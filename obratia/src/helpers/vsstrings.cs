namespace obratia
{
    /// <summary>
    /// Fixed texts of the program.
    /// </summary>
    public static class vsstrings
    {
        /// <summary>
        /// The empty settings document a krparam.eparam starts from; SetTavnyomtatasparameter adds
        /// its elements under params.
        /// </summary>
        public const string xmlstartstring = "<params></params>";
    }
}
