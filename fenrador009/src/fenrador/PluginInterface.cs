/*
 * Declares the contract a plugin class implements: getters for its description, size, menu name,
 * title text and GUID, and setters for connection string, user id, demo flag and company data.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using System.Data.SqlClient;

namespace fenrador
{
    interface PluginInterface
    {
        String GetDescription();
        void SetConnectionString(String ConnectionString);
        double GetWidth();
        double GetHeight();
        String GetMenuName();
        String GetTitleText();
        String GetGUID();

        void SetUserid(int Userid);
        void SetIsDemo(bool IsDemo);

        //cegadat beallitas
        void SetCegnev(string Cegnev);
        void SetListarakerulocegnev(string Listarakerulocegnev);
        void SetCegadat(obratia.cegadat cg);

        /// <summary>
        /// The tbizadat argument is passed by ref, so the implementation can modify or replace the
        /// caller's variable as well as return a bool.
        /// </summary>
        bool BizonylatTarolasUtanFuttatottProc(ref obratia.tbizadat badat);
    }
}
