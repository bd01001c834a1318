/*
 * Manages user groups, users, their access rights and profile strings in the database, and reads
 * company records from an XML file. Group and user edits take a mode: 0 adds, 1 copies selected
 * fields onto the stored row with the same id, and 2 deletes. Each returns the id, a delete
 * status, or -1 when an exception was caught. Rights lists start from the in-memory ujogok.Jogok
 * catalogue, are marked from krgrjog or kruserjog rows, and are saved back by deleting and
 * re-inserting all rows of that group or user in one transaction. Some methods work on the shared
 * wkdc context, others on a new webkalmarEntities built from ConnString for each call, and company
 * records come from App_Data/dbcegek.xml with their connection string split into parts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.IO;
using System.Linq;
using System.Xml;
using obratiacommon;

namespace obratia
{
    public partial class torzsadatok
    {

        /// <summary>
        /// Adds, updates or deletes a user group on the shared wkdc context, chosen by newormodi 0,
        /// 1 or 2. It returns the group id for 0 and 1, the status of the usergroup_torol procedure
        /// for 2, and -1 when any step, SaveChanges included, throws. Any other newormodi changes
        /// nothing here, but SaveChanges still runs on wkdc, so other changes pending in that
        /// shared context are written as well, and the id in adat is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int UserGroupMuv(krusergroup adat, short newormodi)
        {
            try
            {
                short? hiba = 0;

                if (newormodi == 0)
                {
                    wkdc.krusergroup.Add(adat);
                }

                if (newormodi == 1)
                {
                    // The update copies only ugnev, ugprofile and ervveg from adat, and other
                    // fields of the stored group keep their values. If no row has this id, nothing
                    // changes and the id from adat is still returned.
                    var l = wkdc.krusergroup.Where(m => m.krusergroupid == adat.krusergroupid).ToList();
                    foreach (var a in l)
                    {
                        a.ugnev = adat.ugnev;
                        a.ugprofile = adat.ugprofile;
                        a.ervveg = adat.ervveg;
                    }
                }

                if (newormodi == 2)
                {
                    // The procedure writes its result into the errortxt output parameter, which is
                    // read back as a short once the call returns.
                    ObjectParameter errortxt = new ObjectParameter("errortxt", typeof(short));
                    wkdc.usergroup_torol(adat.krusergroupid, errortxt);
                    hiba = Convert.ToInt16(errortxt.Value);
                }

                // The id is read only after SaveChanges, so an insert returns the key as it stands
                // once saved.
                wkdc.SaveChanges();
                // For a delete the procedure status is returned in place of the id.
                if (newormodi == 2) return Convert.ToInt32(hiba);
                return adat.krusergroupid;
            }
            catch
            {
                return -1;
            }
        }




        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<UserJog> GroupJogokKiolvas(int guid)
        {
            List<UserJog> UserJog = new List<UserJog>();
            string st=string.Empty;

            // Columns 0 to 2 of each catalogue row fill jognev, jogkod and pager, and column 3
            // holds flag letters. A row is offered when its flags contain 'b' or 'a', or contain
            // 'c' while prgvar.Junior is false, so a row flagged only "c" is hidden for Junior.
            // Columns 1 and 2 must parse as short, or Convert.ToInt16 throws out of the method.
            for (int i = 0; i < ujogok.Jogok.GetLength(0); i++)
              {
                st = ujogok.Jogok[i, 3].Trim();
                if (st.IndexOf('b') != -1 || st.IndexOf('a') != -1 || (st.IndexOf('c') != -1 && !prgvar.Junior))
                {
                      UserJog a = new UserJog();
                      a.jognev = ujogok.Jogok[i, 0].Trim();
                      a.jogkod = Convert.ToInt16(ujogok.Jogok[i, 1].Trim());
                      a.pager  = Convert.ToInt16(ujogok.Jogok[i, 2].Trim());
                      UserJog.Add(a);
                }
              }

            // Group 1 gets every listed right without a database read. Stored rights whose code is
            // not in the catalogue are ignored.
            if (guid != 1) 
            {
                // The stored rows of this group are read through wkdc. Each one marks every
                // catalogue entry with the same code, so a code listed twice in the catalogue is
                // marked in both places.
                List<krgrjog> jogok=new List<krgrjog>();
                jogok = wkdc.krgrjog.Where(m => m.krusergroupid == guid).ToList();
                foreach (krgrjog jg in jogok)
                {
                    foreach (UserJog jgk in UserJog)
                    {
                        if (jgk.jogkod == jg.jog) jgk.van = true;
                    }
                }
            }
            else
            {
                foreach (UserJog jgk in UserJog)
                {
                    jgk.van = true;
                }
            }

            // Sorting by jognev after marking makes the result order independent of the
            // catalogue's row order.
            UserJog = UserJog.OrderBy(m => m.jognev).ToList();
            return UserJog;
        }


        /// <summary>
        /// Replaces the stored rights of group guid with the entries of jogok whose van is true,
        /// and reports success. It uses its own context, so changes pending in wkdc are not saved
        /// with it. Deletes and inserts share one transaction, so on any failure it is rolled back,
        /// false is returned and the group keeps its previous rights. A list with no van set leaves
        /// the group with no rights.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GroupJogokWrite(List<UserJog> jogok, int guid )
        {
            webkalmarEntities wkdcthread = new webkalmarEntities(ConnString);

            System.Data.Entity.DbContextTransaction tr = null;
            try
            {
                // The connection is opened by hand so the transaction and SaveChanges run on the
                // same connection; the finally block closes it.
                wkdcthread.Database.Connection.Open();
                tr = wkdcthread.Database.BeginTransaction();

                // Remove only marks the rows. The deletes and the inserts below reach the database
                // together at SaveChanges, inside the transaction.
                var jogok1 = wkdcthread.krgrjog.Where(m => m.krusergroupid == guid);
                foreach (var m in jogok1)
                {
                    wkdcthread.krgrjog.Remove(m);                  
                }


                // Nothing here removes duplicate codes, so a list holding the same jogkod twice
                // inserts two rows.
                foreach (UserJog jgk in jogok)
                {
                    if (jgk.van)
                    {
                        krgrjog bnjog = new krgrjog();
                        bnjog.krusergroupid = guid;
                        bnjog.jog = jgk.jogkod;
                        wkdcthread.krgrjog.Add(bnjog);
                    }
                }

                wkdcthread.SaveChanges();
                tr.Commit();

                return true;
            }
            catch 
            {
                // tr stays null when opening the connection or beginning the transaction failed,
                // and then there is nothing to roll back.
                if (tr != null) tr.Rollback();
                return false;
            }
            finally
            {
                if (wkdcthread.Database.Connection.State == ConnectionState.Open) wkdcthread.Database.Connection.Close();
            }
        }


        /// <summary>
        /// Adds, updates or deletes a user with the same modes and return values as UserGroupMuv,
        /// but on a new context for each call, so changes pending in wkdc are not written here. Any
        /// exception, including one from SaveChanges, gives -1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int UserMuv(kruser adat, short newormodi)
        {
            try
            {
                short? hiba = 0;
                webkalmarEntities wkdcthread = new webkalmarEntities(ConnString);

                if (newormodi == 0)
                {
                    wkdcthread.kruser.Add(adat);
                }

                if (newormodi == 1)
                {
                    // Only the listed fields are copied from adat, and all others keep their
                    // stored values. A missing row means nothing is updated, while the id from
                    // adat is still returned.
                    var l = wkdcthread.kruser.Where(m => m.kruserid == adat.kruserid).ToList();
                    foreach (var a in l)
                    {
                        a.accnev = adat.accnev;
                        a.biztszint = adat.biztszint;
                        a.email = adat.email;
                        // The password is always overwritten from adat on update.
                        a.jelszo = adat.jelszo.IsNull();
                        a.krusergroupid = adat.krusergroupid;
                        a.krusernev = adat.krusernev;
                        a.mobilszam = adat.mobilszam;
                        a.userprofile = adat.userprofile;
                        a.ervveg = adat.ervveg;
                    }
                }

                // The user is deleted only when no open vbe00kt row (szh_kod=0, kiszall=0) refers
                // to them under any kristar value from h00szla. Returns 1 if deleted, 0 if kept.
                // With h00szla empty the count stays 0 and the user is deleted.
                if (newormodi == 2)
                {
                    hiba = 0;
                    string selectcl = "select ISNULL(kristar,'') from h00szla ";                     
                    var jaratszam = wkdcthread.Database.SqlQuery<string>(selectcl).ToList();
                    int tmp = 0;
                    foreach (string ts in jaratszam)
                    {
                        // SqlQuery turns the {0} and {1} placeholders into parameters carrying ts
                        // and the user id, instead of pasting them into the text. Each kristar
                        // value from h00szla costs one query, so the round trips grow with that
                        // table.
                        string jaratcl = "select count(*) from vbe00kt where szh_kod=0 and kiszall=0 and kistar={0} and kruser={1}";
                        var tmpl = wkdcthread.Database.SqlQuery<int>(jaratcl, ts, adat.kruserid).ToList();
                        foreach (int c in tmpl)
                        {
                            tmp += c;
                        }
                    }

                    // tmp is the sum over all kristar values, so one open row under any of them
                    // keeps the user. For example, counts 0, 2 and 0 give 2 and the user stays.
                    if (tmp==0)
                    {
                        var l = wkdcthread.kruser.Where(m => m.kruserid == adat.kruserid).ToList();
                        foreach (var a in l)
                        {
                            wkdcthread.kruser.Remove(a);
                        }
                        // The status becomes 1 whenever no open row was found, even if no kruser
                        // row matched the id.
                        hiba = 1;
                    }
                }

                // SaveChanges runs in every mode. When a delete was refused it has nothing to
                // write, and 0 is returned.
                wkdcthread.SaveChanges();
                if (newormodi == 2) return Convert.ToInt32(hiba);
                return adat.kruserid;
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Builds the rights list for one user the same way GroupJogokKiolvas does for a group,
        /// reading kruserjog instead and also carrying each right's validity dates. User 1 gets
        /// every listed right without a database read, and no dates are filled in for that user.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<UserJog> UserJogokKiolvas(int uid)
        {
            List<UserJog> UserJog = new List<UserJog>();
            string st = string.Empty;
            for (int i = 0; i < ujogok.Jogok.GetLength(0); i++)
            {
                st = ujogok.Jogok[i, 3].Trim();
                if (st.IndexOf('b') != -1 || st.IndexOf('a') != -1 || (st.IndexOf('c') != -1 && !prgvar.Junior))
                {
                    UserJog a = new UserJog();
                    a.jognev = ujogok.Jogok[i, 0].Trim();
                    a.jogkod = Convert.ToInt16(ujogok.Jogok[i, 1].Trim());
                    a.pager = Convert.ToInt16(ujogok.Jogok[i, 2].Trim());
                    UserJog.Add(a);
                }
            }

            if (uid != 1)
            {
                List<kruserjog> jogok = new List<kruserjog>();
                jogok = wkdc.kruserjog.Where(m => m.kruserid == uid).ToList();
                foreach (kruserjog jg in jogok)
                {
                    foreach (UserJog jgk in UserJog)
                    {
                        if (jgk.jogkod == jg.jog)
                        {
                            jgk.van = true;
                            jgk.ervkezd = jg.ervkezd;
                            // Convert.ToDateTime gives DateTime.MinValue for a null end date, and
                            // JogokWrite treats MinValue as "no date".
                            jgk.ervveg = Convert.ToDateTime(jg.ervveg);
                        }
                    }
                }

                // The default start date is given to every catalogue entry, including rights the
                // user does not hold, so each row shown has a start date.
                foreach (UserJog jgk in UserJog)
                {
                    // Rights with no start date default to today at midnight; the time part is
                    // dropped through the "yyyy.MM.dd" round trip.
                    if (jgk.ervkezd == DateTime.MinValue)
                    {
                        jgk.ervkezd = Convert.ToDateTime(DateTime.Now.ToString("yyyy.MM.dd"));
                    }
                }

            }
            else
            {
                foreach (UserJog jgk in UserJog)
                {
                    jgk.van = true;
                }
            }

            UserJog = UserJog.OrderBy(m => m.jognev).ToList();
            return UserJog;
        }

        /// <summary>
        /// Replaces all kruserjog rows of user uid with the entries of jogok whose van is true, in
        /// one transaction on its own context, as GroupJogokWrite does for groups. A failure rolls
        /// back and returns false, so the user keeps the old rights.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool JogokWrite(List<UserJog> jogok, int uid)
        {
            webkalmarEntities wkdcthread = new webkalmarEntities(ConnString);

            System.Data.Entity.DbContextTransaction tr = null;
            try
            {
                wkdcthread.Database.Connection.Open();
                tr = wkdcthread.Database.BeginTransaction();

                var jogok1 = wkdcthread.kruserjog.Where(m => m.kruserid == uid);
                foreach (var m in jogok1)
                {
                    wkdcthread.kruserjog.Remove(m);
                }


                foreach (UserJog jgk in jogok)
                {
                    if (jgk.van)
                    {
                        kruserjog bnjog = new kruserjog();
                        bnjog.kruserid = uid;
                        bnjog.jog = jgk.jogkod;
                        // MinValue means "not set", so that column is left unfilled on the new
                        // row.
                        if (jgk.ervkezd != DateTime.MinValue) bnjog.ervkezd = jgk.ervkezd;
                        if (jgk.ervveg != DateTime.MinValue) bnjog.ervveg = jgk.ervveg;

                        wkdcthread.kruserjog.Add(bnjog);
                    }
                }

                wkdcthread.SaveChanges();
                tr.Commit();

                return true;
            }
            catch
            {
                if (tr != null) tr.Rollback();
                return false;
            }
            finally
            {
                if (wkdcthread.Database.Connection.State == ConnectionState.Open) wkdcthread.Database.Connection.Close();
            }
        }



        /// <summary>
        /// Changes a user's password through the passwordmodi stored procedure on wkdc, passing the
        /// new password through IsNull. It returns true only when the procedure's errortxt output
        /// is 1. An exception from the call is not caught here and reaches the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool PasswordModi(int uid, string passwold, string passwnew) 
        {
            short modi = 0;
            ObjectParameter errortxt = new ObjectParameter("errortxt", typeof(short));
            wkdc.passwordmodi(uid, passwold, passwnew.IsNull(), errortxt);
            modi = Convert.ToInt16(errortxt.Value);
            return (modi==1);
        }


        /// <summary>
        /// Returns the profile string of user uid, read through the context the caller passes in.
        /// It gives "{}" when the user does not exist, the profile is null or empty, or the query
        /// throws. Only the first matching row is used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string UserParamKiolvas(webkalmarEntities wkdcx, int uid)
        {
            try
            {
                string parm = "{}";
                List<kruser> users = new List<kruser>();
                users = wkdcx.kruser.Where(m => m.kruserid == uid).ToList();
                if (users.Count() > 0) parm = users[0].userprofile;
                if (string.IsNullOrEmpty(parm)) parm = "{}";
                return parm;
            }
            catch 
            {
                return "{}"; 
            }
        }

        /// <summary>
        /// Stores param as the profile of every row with this id on the shared wkdc context, then
        /// returns the value read back. An exception from SaveChanges is not caught here and
        /// reaches the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string UserParamModi(int uid, string param) 
        {
            var l = wkdc.kruser.Where(m => m.kruserid == uid).ToList();
            foreach (var a in l)
            {
                a.userprofile = param;
            }

            wkdc.SaveChanges();
            // Reads back through the same context, so the value returned is the one just saved, or
            // "{}" if no such user exists.
            return UserParamKiolvas(wkdc,uid);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool UserbiztkodModi(int uid) 
        {
            try
            {
                return true;
            }
            catch
            { 
                return false; 
            }
        }


        /// <summary>
        /// Clears biztkod and generalva for the user on wkdc. It returns true even when no row
        /// matched uid, and false only when the query or SaveChanges throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool UserbiztkodDel(int uid) 
        {
            try
            {
                var l = wkdc.kruser.Where(m => m.kruserid == uid).ToList();
                foreach (var a in l)
                {
                    a.biztkod = null;
                    a.generalva = null;
                }

                wkdc.SaveChanges();
                return true;
            }
            catch
            {
                return false;
            }        
        }



        /// <summary>
        /// Splits cg.connectionString on ';' and each part on '=', copying the known keys into cg.
        /// Keys must match exactly, in the same case and with no surrounding spaces, and a field
        /// whose key is absent keeps what cg already held. For example, "Data Source=srv;Initial
        /// Catalog=db;Integrated Security=True" gives sqlserver "srv", catalog "db" and
        /// IntegratedSecurity true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ConnectionStringszetszed(ref CegadatokXmlbol cg)
        {
            string connectstring = cg.connectionString;
            string[] cstring = connectstring.Split(';');

            // Reset first so a string with no Integrated Security entry reads as false. Only
            // "true" in any case sets it, so "SSPI" gives false.
            cg.IntegratedSecurity = false;

            foreach (string ct in cstring)
            {
                // Empty parts, such as the one after a trailing ';', are skipped, and parts
                // without '=' are ignored.
                if (!String.IsNullOrEmpty(ct))
                {
                    string[] param = ct.Split('=');
                    if (param.Length > 1)
                    {
                        if (param[0] == "Data Source") cg.sqlserver = param[1];
                        if (param[0] == "Initial Catalog") cg.catalog = param[1];
                        if (param[0] == "User ID") cg.userid = param[1];
                        if (param[0] == "Password") cg.paswword = param[1];
                        if (param[0] == "Integrated Security") 
                        {
                            cg.IntegratedSecurity = (param[1].ToUpper() == "TRUE");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an XML string with one ceg element per company listed in App_Data/dbcegek.xml,
        /// filling each element from CegnevRead_id. Any failure, such as a ceg with no id element
        /// or a non-numeric id, discards everything built so far and returns
        /// "&lt;cegek&gt;&lt;/cegek&gt;".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string CegekRead()
        {
            string retstring = "<kalmar><cegek>" + System.Environment.NewLine;

            try
            {
                string path = prgvar.AbsPath() + "App_Data/dbcegek.xml";
                XmlDocument doc = new XmlDocument();
                if (File.Exists(path))
                {
                    doc.Load(path);

                    XmlNodeList nodeList = doc.SelectNodes("/kalmar/cegek/ceg");
                    foreach (XmlNode node in nodeList)
                    {
                        // Each company is looked up again by its id, so the file is loaded and
                        // scanned once more for every entry.
                        CegadatokXmlbol regceg = CegnevRead_id(Convert.ToInt32(node.SelectSingleNode("id").InnerText));
                        retstring += "<ceg>";
                        { retstring += "<id>" + regceg.id.ToString() + "</id>"; }
                        {
                            retstring += "<name>" + regceg.name + "</name>";
                        }
                        {
                            // Only the company name goes through XmlKarCsere; the other values are
                            // inserted as they are.
                            retstring += "<CegNev>" + regceg.Regcegnev.Trim().XmlKarCsere() + "</CegNev>";
                        }
                        { retstring += "<sqlserver>" + regceg.sqlserver + "</sqlserver>"; }
                        { retstring += "<catalog>" + regceg.catalog + "</catalog>"; }
                        { retstring += "<cegdir>" + regceg.Cegdir + "</cegdir>"; }
                        retstring += "</ceg>";
                    }

                    retstring = retstring + "</cegek></kalmar>" + System.Environment.NewLine;
                } 
            }
            catch 
            {
                retstring = "<cegek></cegek>";
            }
            

            return retstring;
        }



        /// <summary>
        /// Gives the same result as CegnevRead_id for the same id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CegadatokXmlbol CegnevRead(int id)
        {
            return CegnevRead_id(id);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public CegadatokXmlbol CegnevRead_id(int id)
        {
            CegadatokXmlbol retval = new CegadatokXmlbol();

            // The company with this id in App_Data/dbcegek.xml, its connection string split into
            // parts; an empty record when the file or the company is missing.
            try
            {
                string path = prgvar.AbsPath() + "App_Data/dbcegek.xml";
                if (!File.Exists(path)) return retval;
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                foreach (XmlNode node in doc.SelectNodes("/kalmar/cegek/ceg"))
                {
                    XmlNode n = node.SelectSingleNode("id");
                    // Ids are compared as trimmed text, so an id element " 7 " matches 7 but "07"
                    // does not. Ceg nodes without an id are skipped.
                    if (n == null || n.InnerText.Trim() != id.ToString()) continue;
                    retval.id = id;
                    n = node.SelectSingleNode("name");
                    if (n != null) retval.name = n.InnerText;
                    n = node.SelectSingleNode("CegNev");
                    if (n != null) retval.Regcegnev = n.InnerText;
                    n = node.SelectSingleNode("sqlserver");
                    if (n != null) retval.sqlserver = n.InnerText;
                    n = node.SelectSingleNode("catalog");
                    if (n != null) retval.catalog = n.InnerText;
                    n = node.SelectSingleNode("cegdir");
                    if (n != null) retval.Cegdir = n.InnerText;
                    n = node.SelectSingleNode("connectionString");
                    // When the connection string carries Data Source or Initial Catalog, the
                    // values split from it replace the sqlserver and catalog read from their own
                    // elements above.
                    if (n != null)
                    {
                        retval.connectionString = n.InnerText;
                        ConnectionStringszetszed(ref retval);
                    }
                    // Only the first ceg with a matching id is used.
                    break;
                }
            }
            catch
            {
            }
            // If loading or parsing throws, retval is returned with whatever fields were set
            // before the error.
            return retval;
        }

    }
}
