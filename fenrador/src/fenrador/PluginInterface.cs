/*
 * Declares the members a plugin exposes: text and size getters for display, and setters that pass
 * in connection, user, demo and company values.
 */
using System.Windows.Controls;

namespace fenrador
{
    interface PluginInterface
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
        /// Because the parameter is passed by ref, an implementation can replace the caller's
        /// tbizadat object; the bool result goes back to the caller.
        /// </summary>
        bool BizonylatTarolasUtanFuttatottProc(ref obratia.tbizadat badat);

    }
}
