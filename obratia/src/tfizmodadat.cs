/*
 * Wraps a fizmod with two strings, and the constructor makes all three non-null.
 */
using System;

namespace obratia
{
   public class tfizmodadat
    {
        public fizmod fz;
        public string idegenkozlemeny;
        public string idegennev;
        public tfizmodadat()
        {
            this.fz = new fizmod();
            this.idegenkozlemeny = String.Empty;
            this.idegennev = String.Empty;
        }
    }
}
