/*
 * Defines a contract through which a host passes settings and data into an implementation via
 * setters and reads back its description, size, menu and title text, and identifier.
 */
using System;
using obratia;

namespace fenrador
{
    interface PluginInterface
    {
        string GetDescription();
        void SetConnectionString(String ConnectionString);
        double GetWidth();
        double GetHeight();
        string GetMenuName();
        string GetTitleText();
        string GetGUID();
        void SetUserid(int Userid);
        void SetIsDemo(bool IsDemo);
        void SetCegnev(String Cegnev);
        void SetListarakerulocegnev(String Listarakerulocegnev);
        void SetCegadat(cegadat cg);
        /// <summary>
        /// Because badat is passed by ref, an implementation can replace the caller's tbizadat
        /// reference, not only change the object it points to.
        /// </summary>
        bool BizonylatTarolasUtanFuttatottProc(ref tbizadat badat);

    }
}
