namespace fenrador
{
    /// <summary>
    /// Without an access modifier this interface is internal, so only types in this assembly can
    /// implement or reference it.
    /// </summary>
    interface PluginInterface
    {
        //Visszaadja a plugin leírását
        string GetDescription();

        //Beállítja a connectio stringet.
        void SetConnectionString(string ConnectionString);

        //Visszaadja szélességét
        double GetWidth();

        //Visszaadja magasságát
        double GetHeight();

        //Visszaadja a menü pontjának a nevét
        string GetMenuName();

        //Visszaadja az ablak titlebar-ín megjelenítendő szöveget
        string GetTitleText();

        //Visszaadja a plugin describe GUID-ját
        string GetGUID();

        //Beállítja a felhasználó azonosítóját
        void SetUserid(int Userid);

        //A tesztpéldányhoz
        void SetIsDemo(bool IsDemo);

        //A cég nevét adjuk át
        void SetCegnev(string Cegnev);

        //A listarakerulo.cegnev mezőbe kerülő b.ceg értéket adjuk át   
        void SetListarakerulocegnev(string Listarakerulocegnev);

        /// <summary>
        /// Hands the module the company details as a obratia.cegadat object.
        /// </summary>
        void SetCegadat(obratia.cegadat cg);

        /// <summary>
        /// Runs after a business document is saved; because badat is passed by ref, the module may
        /// replace the caller's tbizadat object, not just change its fields.
        /// </summary>
        bool BizonylatTarolasUtanFuttatottProc(ref obratia.tbizadat badat);
    }
}
