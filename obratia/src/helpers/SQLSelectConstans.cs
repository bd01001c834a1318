namespace obratia
{
    /// <summary>
    /// SQL texts of the readers.
    /// </summary>
    public static class SQLSelectConstans
    {
        /// <summary>
        /// The partner as its journal (partnern) held it at @BizICC: the last journal row of
        /// @PartnerId written at or before that time. No row when the journal has none, and the
        /// caller then reads the partner master.
        /// </summary>
        public const string SZaloleirKartyazottFejBiz =
            "select top 1 * from partnern where partnerid = @PartnerId and naploido <= @BizICC order by naploido desc";
    }

    /// <summary>
    /// Default texts of the parameter XMLs.
    /// </summary>
    public static class EgyediParameterezesSQLSelectParameterek
    {
        /// <summary>
        /// The empty partner parameter document (partner.param); the e-invoice id goes under its
        /// parameterek root.
        /// </summary>
        public const string SZallitoLevelSignalNelkul = "<parameterek></parameterek>";
    }
}
