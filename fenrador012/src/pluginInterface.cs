/*
 * Declares what each plugin supplies: getters for its description, size, menu name, title and
 * GUID, setters for connection and user context, and a record hook.
 */
using System;
using obratia;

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
        void SetIsDemo(Boolean IsDemo);
        void SetCegnev(String Cegnev);
        void SetListarakerulocegnev(String Listarakerulocegnev);
        void SetCegadat(cegadat cg);
        /// <summary>
        /// Because badat is passed by ref, an implementation can assign a new value to the caller's
        /// variable.
        /// </summary>
        Boolean BizonylatTarolasUtanFuttatottProc(ref tbizadat badat);
    }
}
