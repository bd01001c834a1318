using System;

namespace obratia
{
    /// <summary>
    /// A program listái ezen a néven használják a kprint PDF riportját: a sorok r[] néven
    /// (kprint: Rows), a regisztrált felhasználó regfelh néven (kprint: RegisteredUser) érhetők el.
    /// </summary>
    public class TPDFReport : kprint.TPDFReport
    {
        public TPDFReport(string dllname, bool xmlk) : base(dllname, xmlk)
        {
        }

        public kalmarcs.TPdfRowDef[] r
        {
            get { return Rows; }
        }

        public string regfelh
        {
            get { return RegisteredUser; }
            set { RegisteredUser = value; }
        }
    }

    public static class TFoFejlecDefSzuro
    {
        // Egy szűrési feltétel sora a lista főfejlécébe (FoFejlecPrint írja ki).
        public static void SzuroAdd(this kalmarcs.TFoFejlecDef fofejlec, string szuro)
        {
            fofejlec.szurok.Add(szuro);
        }
    }
}
