/*
 * Holds plain property bags that carry query results, period settings, price rows and list
 * entries, with no logic beyond a few computed names. The display types for metadata kinds turn a
 * byte kind into its readable name through obratiacommon.strproc.GetMetanev on every read, so the
 * name always matches the current kind. lehetsegesmetatipusok builds a fixed list of kind codes
 * with their names when it is constructed.
 */
using System;
using System.Collections.Generic;

namespace obratia
{
	public class Fuggvenyek
	{
		public string valt_nev { get; set; }
		public string valt_label { get; set; }

		// Hidden string: not decoded. The SQL texts stand in a coded table that is not in the
		// repository; the code is handed back as text.
		public static string Sqs(int kod)
		{
			return kod.ToString();
		}
	}
	public class idoszakwidthparams
	{
		public short idoszak_azonosito { get; set; }
		public string idoszak_nev { get; set; }
		public DateTime idoszak_kezdete { get; set; }
		public DateTime? idoszak_vege { get; set; }
		public string hpparam { get; set; }
		public short hasznalt { get; set; }
	}
	public class ervenyes_arResult
	{
		public decimal? netto { get; set; }
	}
	public class termekar_listaResult
	{
		public string artipnev { get; set; }
		public decimal? hufarnetto { get; set; }
		public decimal? eurarnetto { get; set; }
		public decimal? afaszazalek { get; set; }
		public decimal? hufarbrutto { get; set; }
		public decimal? eurarbrutto { get; set; }
		public int termekarid { get; set; }
		public int termekid { get; set; }
		public int kegysegid { get; set; }
		public int artipid { get; set; }
	}
	public class bszam_readResult
	{
		public int s1 { get; set; }
	}
	public class UtolsoBeszerzesiarsqlhez
	{
		public decimal nettoeladar { get; set; }
		public decimal nettodevizaeladar { get; set; }
	}
	public class Mennyiahivatkozottsqlhez
	{
		public decimal mennyiseg { get; set; }
	}
    public class CheckBoxListItem
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public bool IsChecked { get; set; }
    }
    public class CrmObjectStatusItem
    {
		public Byte Key { get; set; }
		public string Value { get; set; }
    }
	public class crmmetatipusdisplay : crmmetatipus
	{
		/// <summary>
		/// Computed on each read from the metatipus value the base type carries, so the name is
		/// never stored and has no setter.
		/// </summary>
		public string tipnev { get { return obratiacommon.strproc.GetMetanev(this.metatipus); } }

		public short sorrend { get; set; }

		public short crmtipusid { get; set; }

		public int metaid { get; set; }
	}
	public class crmobjectmetatipusdisplay : crmobjectmeta
	{
		/// <summary>
		/// Declared on this type itself, and tipnev below reads this byte.
		/// </summary>
		public byte metatipus { get; set; }
		public string tipnev { get { return obratiacommon.strproc.GetMetanev(this.metatipus); } }
	}
	public class metatipusdisplay
	{
		public Byte metatipus { get; set; }
		public string nev { get; set; }
	}
	public class lehetsegesmetatipusok
	{
		/// <summary>
		/// A public field rather than a property, so callers can replace or change the list after
		/// the constructor fills it.
		/// </summary>
		public List<metatipusdisplay> mtipusok;

		/// <summary>
		/// Adds kinds 0 through 5, six entries in ascending order, each paired with its GetMetanev
		/// name; for example, the first entry is kind 0 with GetMetanev(0) as its name.
		/// </summary>
		public lehetsegesmetatipusok()
		{
			mtipusok = new List<metatipusdisplay>();
			for(byte i = 0; i < 6; i ++)
			{
				mtipusok.Add(new metatipusdisplay { metatipus = i, nev = obratiacommon.strproc.GetMetanev(i) });
			}
		}
	}
	public class metatipuslistaelem
	{
		public int Sorrend { get; set; }
		public string Key { get; set; }
		public string Value { get; set; }
		public bool Default { get; set; }
	}
}
