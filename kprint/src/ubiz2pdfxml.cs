/*
 * Comparison callbacks for sorting tteteladat or thivarcpenzadat items, ordered case-insensitively
 * by name and then by a number padded to 14 characters.
 */
using System;
using System.Runtime.CompilerServices;
using obratia;


namespace kprint
{
    public class ubiz2pdfxml
    {//class

        public const int fej_Count = 30;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int comparenames(object item1, object item2)
        {//comparenames

            int result = 0;

            // The number is left-padded with double quotes by strproc.jobbra, so among equal names
            // a shorter number sorts before a longer one. A non-tteteladat argument throws
            // InvalidCastException.
            string n1 = ((tteteladat)item1).hivbiznev + strproc.jobbra(((tteteladat)item1).hivbszamstr, 14);
            string n2 = ((tteteladat)item2).hivbiznev + strproc.jobbra(((tteteladat)item2).hivbszamstr, 14);

            result = n1.ToLower().CompareTo(n2.ToLower());

            return result;
        }//comparenames

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int comparenameshiv(object item1, object item2)
        {//comparenameshiv

            int result = 0;

            string n1 = ((thivarcpenzadat)item1).hivbiznev + strproc.jobbra(((thivarcpenzadat)item1).bszamstr, 14);
            string n2 = ((thivarcpenzadat)item2).hivbiznev + strproc.jobbra(((thivarcpenzadat)item2).bszamstr, 14);

            result = n1.ToLower().CompareTo(n2.ToLower());

            return result;
        }//comparenameshiv

    }//class
}//namespace kprint
