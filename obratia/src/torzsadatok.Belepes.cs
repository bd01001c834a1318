/*
 * Logs a user in and loads that user's rights and settings into the shared prgvar state. Belepes
 * first stores the opened company's name, then UserAdatKiolvasUj looks the user up by account name
 * and password, copies the row into prgvar.Aktuseradat and, when the user's group is still valid,
 * loads the rights list, the alternative parameters and the fields derived from them. A rejected
 * login is marked by setting kruserid to 0, not by an exception. UserAdatKiolvas runs the same
 * checks but returns the result in a UserParams and leaves prgvar alone. Group, rights and user
 * list queries go through the shared wkdc context, so it must be open before they are called.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using obratiacommon;
using System.Data.Linq;
using System.Linq;
using System.Data.Entity;

namespace obratia
{
    public partial class torzsadatok
    {
        /// <summary>
        /// Copies settings from prgvar.Altparam into prgvar fields, so it must run after Altparam
        /// has been loaded, as UserAdatKiolvasUj does. Integer flags become bool by comparison with
        /// 1, so a stored 2 counts as false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void prgvar_altpar_feltolt()
        {
            prgvar.dbformat = prgvar.Altparam.FindStringParam(RejtettSzovegek.Szoveg(79642), RejtettSzovegek.Szoveg(79662));
            // stringdbformat is dbformat placed between two fixed texts.
            prgvar.stringdbformat = RejtettSzovegek.Szoveg(19536) + prgvar.dbformat + RejtettSzovegek.Szoveg(19546);
            prgvar.milyenkeszlet[0] = prgvar.Altparam.FindIntegerParam(RejtettSzovegek.Szoveg(87140), 0) == 1;
            prgvar.milyenkeszlet[1] = prgvar.Altparam.FindIntegerParam( RejtettSzovegek.Szoveg(87164), 0) == 1;
            prgvar.milyenkeszlet[2] = prgvar.Altparam.FindIntegerParam(RejtettSzovegek.Szoveg(87188), 0) == 1;
            prgvar.milyenkeszlet[3] = prgvar.Altparam.FindIntegerParam(RejtettSzovegek.Szoveg(87212), 0) == 1;
            // The explicit (Int16) cast wraps an out-of-range value, for example 70000 becomes
            // 4464, whereas Convert.ToInt16 on the next line throws OverflowException instead.
            prgvar.felkegysegar_szallito = (Int16)prgvar.Altparam.FindIntegerParam(RejtettSzovegek.Szoveg(87236), 0);
            prgvar.keszletminuszrafut = Convert.ToInt16(prgvar.Altparam.FindIntegerParam(RejtettSzovegek.Szoveg(87282), 0));
            // Unlike the other fields, this one is read from the database through wkdc rather than
            // from Altparam.
            prgvar.utolsozarasdatuma = KeszletZarasDatumKeres(wkdc);
            prgvar.felbontasnetto = prgvar.Altparam.FindIntegerParam(RejtettSzovegek.Szoveg(87322), 0) == 1;
            // These three flags pass 1 as the second argument of FindIntegerParam, where the flags
            // above pass 0.
            prgvar.felbontprojekt = prgvar.Altparam.FindIntegerParam(RejtettSzovegek.Szoveg(87350), 1) == 1;
            prgvar.felbontkoltsegnem = prgvar.Altparam.FindIntegerParam(RejtettSzovegek.Szoveg(87382), 1) == 1;
            prgvar.felbontkoltseghely = prgvar.Altparam.FindIntegerParam(RejtettSzovegek.Szoveg(87420),1)==1;
            // Remote printing and the web store go through the remote-printing account.
            Tavnyomtatasparameter tp = GetTavnyomtatasparameter(wkdc);
            // True only when the parameter record exists and its code, name and password are all
            // non-empty.
            prgvar.Tavszamlalehet = tp != null && !string.IsNullOrEmpty(tp.tavkod) && !string.IsNullOrEmpty(tp.tavnev) && !string.IsNullOrEmpty(tp.tavjelszo);
        }
        /// <summary>
        /// Returns true whenever the queries ran without an exception, even when the login is
        /// rejected, so callers must also check prgvar.Aktuseradat.kruserid as Belepes does. Any
        /// exception is shown in a message box and gives false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool UserAdatKiolvasUj(String unev, String pass)
        {  
            try
            {
                #region macinkioben
                // This context serves only the kruser query; GetUsergroup and UserJogokKiolvas use
                // wkdc.
                webkalmarEntities webkalmarEntityData = new webkalmarEntities(ConnString);
                List<kruser> jofelhasznalo = new List<kruser>();
                // An empty or null pass matches only users whose stored jelszo is null, so a user
                // stored with an empty-string password is not found this way.
                if (!String.IsNullOrEmpty(pass))
                {//ha van jelszó keresünk hozzá
                    jofelhasznalo = (from g in webkalmarEntityData.kruser
                                     where
                                       g.accnev == unev &&
                                       g.jelszo == pass
                                     select g).ToList<kruser>();
                }
                else
                {//ha nincs jelszó
                    jofelhasznalo = (from g in webkalmarEntityData.kruser
                                     where
                                       g.accnev == unev &&
                                       g.jelszo == null
                                     select g).ToList<kruser>();
                }
                // If several rows share the same account name and password, the first one returned
                // is used, and the query sets no order.
                if (jofelhasznalo.Count > 0)
                {
                    prgvar.Aktuseradat.accnev=jofelhasznalo[0].accnev;
                    prgvar.Aktuseradat.biztkod = jofelhasznalo[0].biztkod;
                    prgvar.Aktuseradat.biztszint = jofelhasznalo[0].biztszint;
                    prgvar.Aktuseradat.email = jofelhasznalo[0].email;
                    prgvar.Aktuseradat.ervveg = jofelhasznalo[0].ervveg;
                    prgvar.Aktuseradat.generalva = jofelhasznalo[0].generalva;
                    prgvar.Aktuseradat.jelszo = jofelhasznalo[0].jelszo;
                    prgvar.Aktuseradat.krusergroupid = jofelhasznalo[0].krusergroupid;
                    prgvar.Aktuseradat.kruserid = jofelhasznalo[0].kruserid;
                    prgvar.Aktuseradat.krusernev = jofelhasznalo[0].krusernev;
                    prgvar.Aktuseradat.mobilszam = jofelhasznalo[0].mobilszam;
                    prgvar.Aktuseradat.userprofile = jofelhasznalo[0].userprofile;
                    // A missing or empty profile is replaced with a fixed text.
                    if (String.IsNullOrEmpty(prgvar.Aktuseradat.userprofile)) prgvar.Aktuseradat.userprofile = RejtettSzovegek.Szoveg(85312);

                    krusergroup groupuser = GetUsergroup(prgvar.Aktuseradat.krusergroupid);
                    // The group counts as valid while its ervveg is null or not yet past. Only
                    // then are rights, Altparam and the derived settings loaded, in that order,
                    // because prgvar_altpar_feltolt reads Altparam.
                    if (groupuser != null && (groupuser.ervveg == null || groupuser.ervveg >= DateTime.Now))
                    {
                        prgvar.Userjogok = UserJogokKiolvas(prgvar.Aktuseradat.kruserid, prgvar.Aktuseradat.krusergroupid, true);
                        prgvar.Altparam = GetAltparxml();
                        prgvar_altpar_feltolt();
                    }
                    else
                    {
                        // A kruserid of 0 marks the login as rejected; account name and password
                        // are cleared with it.
                        prgvar.Aktuseradat.kruserid = 0;
                        prgvar.Aktuseradat.jelszo = "";
                        prgvar.Aktuseradat.accnev = "";
                    }
                    // The user's own expiry is checked after the rights were loaded. An ervveg of
                    // today still passes and yesterday fails, and on failure prgvar.Userjogok and
                    // Altparam keep what was just loaded.
                    if (prgvar.Aktuseradat.ervveg< DateTime.Today)
                    {
                        prgvar.Aktuseradat.kruserid = 0;
                        prgvar.Aktuseradat.jelszo = "";
                        prgvar.Aktuseradat.accnev = "";
                    }                             
                }
                else
                {
                    prgvar.Aktuseradat.kruserid = 0;
                    prgvar.Aktuseradat.jelszo = "";
                    prgvar.Aktuseradat.accnev = "";
                }                 
                return true;
                #endregion
            }
            catch (Exception hiba)
            {
                System.Windows.MessageBox.Show(hiba.Message + Environment.NewLine + (hiba.InnerException != null ? hiba.InnerException.Message : String.Empty));
                return false;   //valami gond van
            }
        }

        /// <summary>
        /// The start's login: reads the opened company's data and logs the user in; false when
        /// the user name or password is wrong or the user or its group is no longer valid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Belepes(String unev, String pass)
        {
            // The company name is set before the login is tried, so it is stored even when the
            // login fails.
            prgvar.Cegnyitasbolcegadat.Nev = CegnevRead(prgvar.Cegnyitasbolcegadat.Id).Regcegnev;
            // The && skips the kruserid check when UserAdatKiolvasUj has already failed with an
            // exception.
            return UserAdatKiolvasUj(unev, pass) && prgvar.Aktuseradat.kruserid != 0;
        }

        /// <summary>
        /// Does the same checks as UserAdatKiolvasUj, but fills a new UserParams instead of prgvar
        /// and never loads Altparam.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public UserParams UserAdatKiolvas(String unev, String pass)
        {
            // wkdc is replaced with a fresh context, and the group and rights queries below, as
            // well as every later caller of wkdc, use this new one.
            wkdc = null;
            wkdc = new webkalmarEntities(ConnString);

            UserParams UresUser = new UserParams();

            List<kruser> jo = new List<kruser>();

            jo = (from g in wkdc.kruser
                  where
                    g.accnev == unev &&
                    g.jelszo == pass
                  select g).ToList<kruser>();
            if (jo.Count > 0)
            {
                // User is the entity tracked by wkdc, so the fields cleared below are cleared on
                // that tracked object.
                UresUser.User = jo[0];
                krusergroup groupuser = GetUsergroup(UresUser.User.krusergroupid);
                if (groupuser != null && (groupuser.ervveg == null || groupuser.ervveg >= DateTime.Now))
                {
                    UresUser.userjogok = UserJogokKiolvas(UresUser.User.kruserid, UresUser.User.krusergroupid, true);
                }
                else
                {
                    UresUser.User.kruserid = 0;
                    UresUser.User.jelszo = "";
                    UresUser.User.accnev = "";
                }
                // As in UserAdatKiolvasUj, the user's own expiry is tested after the group check
                // and only against today's date.
                if (UresUser.User.ervveg < DateTime.Today)
                {
                    UresUser.User.kruserid = 0;
                    UresUser.User.jelszo = "";
                    UresUser.User.accnev = "";
                }               
            }
            else
            {
                UresUser.User.kruserid = 0;
                UresUser.User.jelszo = "";
                UresUser.User.accnev = "";
            }          
            return UresUser;
        }

        /// <summary>
        /// Builds the full rights list from the table ujogok.Jogok, whose columns are name, code,
        /// page and a flag string, and then marks with van the rights that the group and the user
        /// hold. Rows not matched by any grant keep van at its default.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<UserJog> UserJogokKiolvas(int uid,int guid,bool aktjogok)
        {
            List<UserJog> userjogok = new List<UserJog>();
            string bcsilleg = string.Empty;
            for (int i=0;i<ujogok.Jogok.GetLength(0);i++)
            {
                bcsilleg = ujogok.Jogok[i, 3].Trim();
                // A row is offered when its flag string contains 'b' or 'a', or when it contains
                // 'c' and prgvar.Junior is false.
                if (bcsilleg.IndexOf('b')!=-1 || bcsilleg.IndexOf('a') != -1 
                    || (bcsilleg.IndexOf('c') != -1 && !prgvar.Junior))
                {
                    UserJog UJ = new UserJog();
                    UJ.jognev = ujogok.Jogok[i, 0].Trim();
                    // The code and page texts must be numeric, or Convert.ToInt16 throws
                    // FormatException.
                    UJ.jogkod = Convert.ToInt16(ujogok.Jogok[i, 1].Trim());
                    UJ.pager = Convert.ToInt16(ujogok.Jogok[i, 2].Trim());
                    userjogok.Add(UJ);
                }
            }
            // Group 1 gets every listed right without any database lookup.
            if (guid!=1)
            {
                List<krgrjog> csgrjog = new List<krgrjog>();
                csgrjog = (from g in wkdc.krgrjog
                           where g.krusergroupid == guid
                           select g).ToList<krgrjog>();
                if (csgrjog.Count > 0)
                {
                    foreach (var item in csgrjog)
                    {
                        foreach (var red in userjogok)
                        {
                            // Group rights set only van; if several list rows share a code, all of
                            // them are marked.
                            if (red.jogkod == item.jog) red.van = true;
                        }
                    }
                }
                List<kruserjog> csjog = new List<kruserjog>();
                // With aktjogok, only rights in effect now are read: ervkezd not after now and
                // ervveg null or not yet past. Otherwise every right of the user is read.
                if (aktjogok)
                {
                    csjog = (from g in wkdc.kruserjog
                             where
                               g.kruserid == uid &&
                               g.ervkezd <= DateTime.Now &&                                         
                               (g.ervveg >= DateTime.Now || g.ervveg == null)
                             select g).ToList<kruserjog>();
                }
                else
                {
                    csjog = (from g in wkdc.kruserjog
                             where
                               g.kruserid == uid                                          
                             select g).ToList<kruserjog>();
                }              
                if (csjog.Count > 0)
                {
                    foreach (var item in csjog)
                    {
                        foreach (var red in userjogok)
                        {
                            // User rights are applied after group rights, so they add dates to
                            // rights the group already granted, and the last matching user row
                            // decides the dates.
                            if (red.jogkod == item.jog)
                            {
                                red.van = true;                               
                                // Convert.ToDateTime of a null value gives DateTime.MinValue, so
                                // an open-ended right gets MinValue as its ervveg.
                                red.ervkezd = Convert.ToDateTime(item.ervkezd);
                                red.ervveg = Convert.ToDateTime(item.ervveg);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var red in userjogok)//admin mindet beé tesz
                {
                    red.van = true;
                }
            }
            return userjogok;
        }

        /// <summary>
        /// Returns only named groups, sorted by name, from wkdc.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<krusergroup> GetAllUsergroup()
        {
            List<krusergroup> UG = new List<krusergroup>();
            UG = (from g in wkdc.krusergroup
                  where
                    g.ugnev != null
                  orderby
                    g.ugnev
                  select g).ToList<krusergroup>();
            return UG;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public krusergroup GetUsergroup(int guid)
        {
            List<krusergroup> UG = new List<krusergroup>();
            UG = (from g in wkdc.krusergroup
                  where g.krusergroupid == guid
                  select g).ToList<krusergroup>();
            // Null when no group has this id.
            return UG.FirstOrDefault();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<kruser> GetAllGroupInUser(int grid)
        {
            List<kruser> UU = new List<kruser>();
            // This context is disposed before the method returns, so the users it returns are not
            // tracked by wkdc.
            using (webkalmarEntities webkalmarEntityData = new webkalmarEntities(ConnString))
            {
                UU = (from g in webkalmarEntityData.kruser
                      where g.krusergroupid == grid
                      orderby g.krusernev
                      select g).ToList<kruser>();
            }
            return UU;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<kruser> GetAllUser()
        {
            List<kruser> UU = new List<kruser>();

            // Returns users with no end date or an end date of today or later, sorted by name.
            UU = (from g in wkdc.kruser
                  where
                    g.ervveg ==null || g.ervveg>=DateTime.Today
                  orderby
                    g.krusernev
                  select g).ToList<kruser>();
            return UU;
        }
    }
}
