/*
 * Builds two SQL SELECT texts that list active partner rows from STN_TKDATAI with their contact
 * address, the STR_CSNDATA and STR_PARTNERCSNCIM fields, and two code values from lookup tables.
 * Neither method runs a query; each returns the text for the caller to execute. The first method
 * adds filters chosen by a Listaparams value and may contain the placeholder @p1, which the caller
 * must bind. The second method takes no input, applies only the fixed filters, and adds four total
 * columns from STR_EUMAINOSSZES.
 */
using System;
using System.Runtime.CompilerServices;

namespace obratia
    {
    public partial class torzsadatok
        {
        //Get korositottlista

        [MethodImpl (MethodImplOptions.NoInlining)]

        public string KorositottListasqlosszeallit (Listaparams par)
            {
            // The query is assembled fragment by fragment, and each fragment ends with
            // Environment.NewLine so that adjacent SQL keywords and names stay separated.
            string sql = string.Empty;
            sql += "SELECT  t.* , cs.csnadatexp, cs.csnteend, t.tkszarnap, "  +   Environment.NewLine;
            // A missing postcode, town or street shows as "(nincs megadva)". Each of the house
            // number, floor and door parts is dropped when null, because ',Hsz:' plus NULL yields
            // NULL and ISNULL turns that into ''. For example, postcode 1111, town X, no street
            // and house number 5 give "1111; X; (nincs megadva),Hsz:5".
            sql += "    CONCAT(ISNULL(te.tekopolgzip,'(nincs megadva)'),'; ', ISNULL(te.tektelepules,'(nincs megadva)'),'; ', ISNULL(te.tekutca,'(nincs megadva)'), " + Environment.NewLine;
            sql += "    ISNULL(',Hsz:'+te.tekhsz,''), ISNULL(',Fsz:'+te.tekfsz,'') , ISNULL(',Ajtó:'+te.tekajto,'')) as tekmegjegyzes , t.tkosszkor, pcs.csnpcscim, pcs.csnpcsref, " + Environment.NewLine;
            sql += " tekor.torvenyesmjkod AS tektelepulesmjkod," + Environment.NewLine;
            sql += " tekmj.torvenyesmjkod AS  tekutcajarulekod " + Environment.NewLine;
            sql += "    FROM STN_TKDATAI t " + Environment.NewLine;
            sql += "    Left Join STR_CSNDATA cs On t.tkcs=cs.csid " + Environment.NewLine;
            // A contact row joins only when it is the partner's selected contact record and also
            // belongs to that same partner.
            sql += "    Left Join STR_TEKELERHETOSEG te On t.tektekenelsrid=te.tekid And t.tkid=te.tekpartner " + Environment.NewLine;
            sql += "    Left Join STR_PARTNERCSNCIM pcs On te.tekcsnszelemid=pcs.csnpcsid " + Environment.NewLine;
            sql += "    LEFT JOIN STR_TEROLETIPUS tipus ON te.tekcim_tipusid=tipus.terid " + Environment.NewLine;
            sql += "    LEFT JOIN STR_MEGYEJARASTELEP tekor ON te.tektelepulesmjid=tekor.mjid " + Environment.NewLine;
            sql += "    LEFT JOIN STR_TKMINOSITES tekmj ON te.tekutcajarulekodid=tekmj.mjid " + Environment.NewLine;
            // These base filters keep only active rows whose tversion is above zero.
            sql += "    Where t.tkaktiv=1 And t.tversion>0" + Environment.NewLine;
            // With kivpartner set, the list narrows to the single partner whose tkid equals
            // listakod, which is written into the text directly.
            if (par.kivpartner) sql += " and t.tkid=" + par.listakod.ToString() + Environment.NewLine;
            // When pcsopid is 0 the type-group filter is left out and no parameter is needed. When
            // it is nonzero, the caller must supply @p1.
            if (par.pcsopid != 0) sql += " and tipus.tertipcsop=@p1" + Environment.NewLine;
            sql += "    AND (tipus.tertercheginyommal=0 or tipus.tertercheginyommal IS NULL) " + Environment.NewLine;
            // vevok true selects rows with tkvevoszallito 0, and false selects rows with
            // tkvevoszallito 1.
            if (par.vevok) sql += "And t.tkvevoszallito=0 " + Environment.NewLine; else sql += "And t.tkvevoszallito=1" + Environment.NewLine;
            sql += "    And t.tkszarnap is NULL " + Environment.NewLine;
            // Rows pass only when csnteend is null or equals that exact date literal.
            sql += "    And (cs.csnteend is Null or cs.csnteend='3152-10-10') " + Environment.NewLine;
            // With kivpartner set, rows are also limited to those whose tkfelvittuser matches the
            // current user's kruserid from prgvar.Aktuseradat.
            if (par.kivpartner) 
                {
                sql += "and t.tkid=" + par.listakod.ToString() + Environment.NewLine;
                sql += "and t.tkfelvittuser=" + prgvar.Aktuseradat.kruserid.ToString() + Environment.NewLine;
                }
            sql += "    GROUP BY t.tkid, t.tkcim, t.tkkesfajt, t.tkkiegesz, t.tkszakma, t.tkmtfkod, t.tktkaid, t.tkkat, t.tkajanlano, t.tkstatusz, t.tktkaid, t.tkkat, t.tkszbejarato, " + Environment.NewLine;
            sql += "    t.tkvevoszallito, t.tkpartnerstat, t.tkmunkakezd, t.tkmunkavege, t.tkkartyazon, t.tkkartyazon2, t.tkrendelonev, t.tkosszkor, t.tkmegjegyzes, " + Environment.NewLine;
            sql += "    t.tkszarnap, t.tkiddatum, t.tkazonosito, t.tkadoszam, t.tkszamlanev, t.tklevelezcim, t.tkmegjegyzes, t.tkkozossegtagok, t.tkhazipatikatip, t.tkteaorxml, te.tekpartner, cs.csnadatexp, cs.csnteend, pcs.csnpcscim, pcs.csnpcsref, tekor.torvenyesmjkod, tekmj.torvenyesmjkod, " + Environment.NewLine;
            sql += "    te.tekopolgzip, te.tektelepules, te.tekutca, te.tekhsz, te.tekfsz, te.tekajto " + Environment.NewLine;
            return sql;
            }

        //Get reszletezettkorositottlista

        [MethodImpl (MethodImplOptions.NoInlining)]
        public string KorositottListasqlosszeallitReszletes ()
            {
            string sql = string.Empty;
            sql += "    SELECT t.*, cs.csnadatexp, cs.csnteend, t.tkosszkor, pcs.csnpcscim, pcs.csnpcsref,tekor.torvenyesmjkod AS tektelepulesmjkod," + Environment.NewLine;
            sql += " tekmj.torvenyesmjkod AS  tekutcajarulekod, " + Environment.NewLine;
            // Each alias is joined from two literals, so "ny" + "csevtosszeg" yields the column
            // name nycsevtosszeg.
            sql += "EOS.eoscsevtosszeg as ny" + "csevtosszeg," + Environment.NewLine;
            sql += "EOS.eossnyevtosszeg as ny" + "snyevtosszeg," + Environment.NewLine;
            sql += "EOS.eoscsuevtosszeg as ny" + "csuevtosszeg," + Environment.NewLine;
            sql += "EOS.eossnuevtosszeg as ny" + "snuevtosszeg" + Environment.NewLine;
            sql += "    FROM STN_TKDATAI t" + Environment.NewLine;
            // The left join keeps partners that have no STR_EUMAINOSSZES row, and their four total
            // columns come back as NULL.
            sql += "	Left Join STR_EUMAINOSSZES EOS on t.tkid=EOS.eostkid" + Environment.NewLine;
            sql += "    Left Join STR_CSNDATA cs On t.tkcs=cs.csid" + Environment.NewLine;
            sql += "    Left Join STR_TEKELERHETOSEG te On t.tektekenelsrid=te.tekid And t.tkid=te.tekpartner" + Environment.NewLine;
            sql += "    Left Join STR_PARTNERCSNCIM pcs On te.tekcsnszelemid=pcs.csnpcsid" + Environment.NewLine;
            sql += "    LEFT JOIN STR_TEROLETIPUS tipus ON te.tekcim_tipusid=tipus.terid " + Environment.NewLine;
            sql += "    LEFT JOIN STR_MEGYEJARASTELEP tekor ON te.tektelepulesmjid=tekor.mjid " + Environment.NewLine;
            sql += "    LEFT JOIN STR_TKMINOSITES tekmj ON te.tekutcajarulekodid=tekmj.mjid " + Environment.NewLine;
            // These are the fixed filters of the first query. The partner, type-group,
            // customer/supplier and user filters are never applied here.
            sql += "    Where t.tkaktiv=1 And t.tversion>0" + Environment.NewLine;
            sql += "AND (tipus.tertercheginyommal=0 or tipus.tertercheginyommal IS NULL) " + Environment.NewLine;
            sql += "		AND t.tkszarnap is NULL" + Environment.NewLine;
            sql += "  AND (cs.csnteend is Null or cs.csnteend='3152-10-10')" + Environment.NewLine;
            sql += "		group by EOS.eoscsevtosszeg, EOS.eossnyevtosszeg, EOS.eoscsuevtosszeg, EOS.eossnuevtosszeg,t.tkid , t.tkkiegesz , t.tkszakma, t.tkmtfkod, t.tktkaid, t.tkkat, t.tkajanlano, t.tkpartnerstat, t.tkmunkakezd, t.tkmunkavege, t.tkkartyazon, t.tkkartyazon2, t.tkrendelonev, t.tkosszkor," + Environment.NewLine;
            sql += "    t.tkadoszam, t.tkszamlanev, t.tklevelezcim, t.tkketevoszallito, t.tkcim, t.tkkesfajt, t.tkstatusz, t.tkvevoszallito, t.tkiddatum, t.tkazonosito, " + Environment.NewLine;
            sql += "    t.tkszarnap, t.tkmegjegyzes, t.tkkozossegtagok, t.tkhazipatikatip, t.tkteaorxml, te.tekpartner, cs.csnadatexp, cs.csnteend, pcs.csnpcscim, pcs.csnpcsref, tekor.torvenyesmjkod, tekmj.torvenyesmjkod " + Environment.NewLine;
            return sql;
            }

        }
    }
