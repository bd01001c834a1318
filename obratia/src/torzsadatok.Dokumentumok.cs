/*
 * Stores document records and their category links in the database, and shows or lists the files
 * kept for them. DokumentumNewOrModi creates, updates or deletes a document row in its own context
 * and transaction. On delete, it removes the matching files from prgvar.DokDirCeg only after the
 * commit succeeds. A document's files are found by its guid followed by any extension, and DokView
 * and the tree loader use the same lookup. GetTreeAdatDokumentumokEvBiztipidBszam fills a tree
 * node's children from the shared wkdc context, and each child's icon comes from GetMainIcon based
 * on the file extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using System.Linq;
using System.Windows.Controls;
using System.Data;
using System.Windows.Forms.Integration;
using System.Data.Entity;
using obratia.tools;

namespace obratia
{
    public partial class torzsadatok
    {

        #region Dokumentum Muveletek
        /// <summary>
        /// On success it returns c, the result of DokKatMuv, and on any exception it rolls back and
        /// returns -1. For a delete, or an update that keeps the category, c stays 0. A mode other
        /// than 0, 1 or 2 saves nothing and returns 0. dadat is passed by ref so that a newly
        /// created dokid is written back to the caller.
        /// </summary>
        public int DokumentumNewOrModi(ref dokdisplayseged dadat, short newormodi) //0-new 1-update 2-delete
        {
            int dokid = 0;
            // It uses its own context rather than the shared wkdc, so the transaction covers only
            // the changes made in this call.
            webkalmarEntities wkdcloc = new webkalmarEntities(prgvar.EFConnectionString);
            DbContextTransaction transaction = null;
            int c = 0;
            string[] d_files = new string[0];
            try
            {
                // Opening the connection explicitly keeps one connection for the transaction
                // across DokumentumMuv, DokKatMuv and SaveChanges. The finally block closes it.
                wkdcloc.Database.Connection.Open();
                transaction = wkdcloc.Database.BeginTransaction();

                // d is filled from dadat but is only used on the insert path. Update and delete
                // load the stored rows by dokid instead.
                dokumentumok d = new dokumentumok();
                dockat dc = new dockat();
                d.biztipid = dadat.biztipid;
                d.bszam = dadat.bszam; d.dokguid = dadat.dokguid;
                d.dokid = dadat.dokid;
                d.dokmegjegyzes = dadat.dokmegjegyzes;
                d.doknev = dadat.doknev;
                d.ev = dadat.ev;
                d.partnerid = dadat.partnerid;

                if (newormodi == 0)
                {
                    dokid = DokumentumMuv(wkdcloc, d, newormodi);
                    // The category link is written only when DokumentumMuv returned a positive id.
                    // Otherwise c stays 0, and the method still saves, commits and returns 0.
                    if (dokid > 0)
                    {
                        dadat.dokid = dokid;
                        dc.dokid = dokid;
                        dc.kategoriaid = dadat.kategoriaid;
                        c = DokKatMuv(wkdcloc, dc, newormodi);
                    }
                }

                if (newormodi == 1)
                {
                    dokid = dadat.dokid;
                    IQueryable<dokumentumok> dumo = from x in wkdcloc.dokumentumok where x.dokid == dokid select x;
                    foreach (dokumentumok dok in dumo)
                    {
                        // An update changes only the name and the remark. All other stored fields
                        // are left as they are.
                        dok.dokmegjegyzes = dadat.dokmegjegyzes;
                        dok.doknev = dadat.doknev;
                    }
                    // A changed category replaces the link. The link with the old category is
                    // removed, and a new one is inserted through DokKatMuv in mode 0, all in the
                    // same transaction.
                    if (dadat.kategoriaid_old != dadat.kategoriaid)
                    {
                        int oldkat = dadat.kategoriaid_old;
                        IQueryable<dockat> dca = from x in wkdcloc.dockat where x.dokid == dokid && x.kategoriaid == oldkat select x;
                        foreach (dockat kat in dca)
                        {
                            wkdcloc.dockat.Remove(kat);
                        }
                        dadat.dokid = dokid;
                        dc.dokid = dokid;
                        dc.kategoriaid = dadat.kategoriaid;
                        c = DokKatMuv(wkdcloc, dc, 0);
                    }
                }

                if (newormodi == 2)
                {
                    dokid = dadat.dokid;
                    // The guid is parsed from the string form of dokguid. A value that is not a
                    // valid guid throws, which rolls back and returns -1.
                    Guid g = new Guid(dadat.dokguid.ToString());
                    IQueryable<dokumentumok> dumo = from x in wkdcloc.dokumentumok where x.dokid == dokid select x;
                    foreach (dokumentumok dok in dumo)
                    {
                        wkdcloc.dokumentumok.Remove(dok);
                    }
                    IQueryable<dockat> dca = from x in wkdcloc.dockat where x.dokid == dokid select x;
                    foreach (dockat kat in dca)
                    {
                        wkdcloc.dockat.Remove(kat);
                    }
                    // The file names are collected here but deleted only after the commit, so a
                    // failed database delete leaves the files on disk.
                    d_files = Directory.GetFiles(prgvar.DokDirCeg, g.ToString() + ".*");
                }

                wkdcloc.SaveChanges();
                transaction.Commit();
                foreach (string s in d_files)
                {
                    // A failure to delete any single file is ignored. The record is already gone,
                    // so the call still reports success.
                    try { File.Delete(s); } catch { }
                }
                return c;
            }
            catch
            {
                // transaction is still null if opening the connection or beginning the transaction
                // threw.
                if (transaction != null) transaction.Rollback();
                return -1;
            }
            finally
            {
                if (wkdcloc.Database.Connection.State == ConnectionState.Open) wkdcloc.Database.Connection.Close();
            }
        }

        /// <summary>
        /// When own is null, the file is opened through the prgvar viewers. Otherwise it is
        /// embedded in the given grid, which is cleared first.
        /// </summary>
        public void DokView(Guid guid, Grid own = null)
        {
            string[] d_files = Directory.GetFiles(prgvar.DokDirCeg, guid.ToString() + ".*");
            string fn = string.Empty; string ext = string.Empty;
            // If several files share the guid, the last one returned by GetFiles is the one shown.
            foreach (string s in d_files)
            {
                ext = Path.GetExtension(s).ToLower();
                fn = s;
            }
            if (own != null) own.Children.Clear();

            // With no matching file, nothing opens and a given grid stays empty.
            if (!string.IsNullOrEmpty(fn))
            {
                switch (ext)
                {
                    case ".pdf":
                        if (own == null) prgvar.PdfView(fn, false, 1);
                        else
                        {
                            // The PDF control is a Windows Forms control, so it is placed inside a
                            // WindowsFormsHost that is added to the grid.
                            var wfh = new WindowsFormsHost();
                            var pdf = new PdfUserControl();
                            own.Children.Add(wfh);
                            wfh.Child = pdf;
                            pdf.LoadPdf(fn);
                        }
                        break;
                    case ".png":
                    case ".bmp":
                    case ".jpe":
                    case ".jpeg":
                    case ".jpg":
                    case ".tif":
                    case ".tiff": if (own == null) prgvar.ImageView(fn);
                        else
                        {
                            var imageUserControl = new obratia.tools.imageviewusercontrol();
                            own.Children.Add(imageUserControl);
                            imageUserControl.ImageLoad(fn);
                        }
                        break;
                    // Any other extension opens through CsvView only when no grid is given. With a
                    // grid, the grid stays empty.
                    default: if (own == null) prgvar.CsvView(fn);
                        break;
                }
            }

        }

        /// <summary>
        /// szint 100 requests the shell's small icon for ext, and any other value selects a
        /// packaged image. For example, szint 1 and 2 give the same folder image, and 7 falls to
        /// the default. With szint 100 and a blank ext, or when no shell icon is found, the result
        /// is null.
        /// </summary>
        public BitmapSource GetMainIcon(short szint, string ext = "")
        {
            BitmapSource res = null;
            if (szint == 100)
            {
                if (!string.IsNullOrWhiteSpace(ext))
                {
                    System.Drawing.Icon ic = obratia.tools.Icons.IconFromExtensionShell(ext, obratia.tools.Icons.SystemIconSize.Small);
                    if (ic != null)
                    {
                        // The icon is saved to a memory stream and decoded so WPF can use it as a
                        // BitmapSource. The stream is rewound so the decoder reads from the start,
                        // and only the first frame is used.
                        MemoryStream ms2 = new MemoryStream();
                        ic.Save(ms2);
                        ms2.Seek(0, SeekOrigin.Begin);
                        IconBitmapDecoder ibmd = new IconBitmapDecoder(ms2, BitmapCreateOptions.None, BitmapCacheOption.Default);
                        res = ibmd.Frames[0];
                    }
                }
            }
            else
            {
                Uri uri = null;
                switch (szint)
                {
                    case 0: uri = new Uri("/obratia;component/icon/gnome-fs-client.png", UriKind.Relative); break;
                    case 1: uri = new Uri("/obratia;component/icon/gnome-mime-inode-directory.png", UriKind.Relative); break;
                    case 2: uri = new Uri("/obratia;component/icon/gnome-mime-inode-directory.png", UriKind.Relative); break;
                    case 3: uri = new Uri("/obratia;component/icon/gnome-home.png", UriKind.Relative); break;
                    case 4: uri = new Uri("/obratia;component/icon/gnome-settings.png", UriKind.Relative); break;
                    case 5: uri = new Uri("/obratia;component/icon/gnome-mime-image.png", UriKind.Relative); break;
                    default: uri = new Uri("/obratia;component/icon/gnome-fs-client.png", UriKind.Relative); break;
                }
                // The relative pack URI is resolved against the obratia assembly's resources.
                res = new BitmapImage(uri);
            }
            return res;
        }
        /// <summary>
        /// Tree feltoltes dokumentumok 1. szint
        /// </summary>
        /// <param name="adat"></param>
        public void GetTreeAdatDokumentumokEvBiztipidBszam(dokTreeAdat adat)
        {
            // The query runs on the shared wkdc context, not a local one, and the children are
            // ordered by name.
            var query = from x in wkdc.dokumentumok where x.ev == adat.ev && x.biztipid == adat.biztipid && x.bszam == adat.bszam orderby x.doknev select new { x.ev, x.biztipid, x.bszam, x.dokid, x.dokguid, x.doknev };

            // Clearing existing children means repeated calls rebuild the list instead of
            // appending duplicates.
            if (adat.Children == null) adat.Children = new List<dokTreeAdat>();
            else adat.Children.Clear();

            foreach (var p in query)
            {
                // foid, id, ev and bszam are copied from the parent node, while biztipid comes
                // from the row. A null dokguid becomes Guid.Empty.
                var pt = new dokTreeAdat
                {
                    foid = adat.foid,
                    id = adat.id,
                    ev = adat.ev,
                    biztipid = Convert.ToInt32(p.biztipid),
                    bszam = Convert.ToInt32(adat.bszam),
                    partnerid = 0,
                    dokguid = p.dokguid ?? Guid.Empty,
                    dokid = Convert.ToInt32(p.dokid),
                    Name = p.doknev
                };
                // The folder is scanned once per document, and the last matching extension decides
                // the icon. With no file, ext stays empty, so GetMainIcon returns null and the
                // node has no image.
                string[] d_files = Directory.GetFiles(prgvar.DokDirCeg, pt.dokguid.ToString() + ".*");
                string ext = string.Empty;
                foreach (string s in d_files)
                {
                    ext = Path.GetExtension(s).ToLower();
                }
                pt.imgsource = GetMainIcon(100, ext);
                pt.tipus = 5;
                adat.Children.Add(pt);
            }
        }
        #endregion
    }
}
