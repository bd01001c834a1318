/*
 * Declares a contract whose implementers report text, two dimensions and an identifier string, and
 * receive a connection string, user id, demo flag and other values through setters.
 */
namespace fenrador
{
    internal interface PluginInterface
    {
        string GetDescription();

        void SetConnectionString(string ConnectionString);

        double GetWidth();

        double GetHeight();

        string GetMenuName();

        string GetTitleText();

        string GetGUID();

        void SetUserid(int Userid);

        void SetIsDemo(bool IsDemo);

        void SetCegnev(string Cegnev);

        void SetListarakerulocegnev(string Listarakerulocegnev);

        void SetCegadat(obratia.cegadat cg);

        /// <summary>
        /// The record is passed by ref, so an implementation may replace the caller's instance as
        /// well as return a flag.
        /// </summary>
        bool BizonylatTarolasUtanFuttatottProc(ref obratia.tbizadat badat);
    }
}
