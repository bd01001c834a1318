/*
 * Reads a registration string made of letter pairs, checks it against a key and fills the
 * properties with year, codes, version flags and company name. regread_string is the entry point:
 * dekodol repeats the key, crc_check verifies two checksums and decodes the fields stored at
 * positions 60–67, and encrypt turns the first 60 letters into the company name. Each letter pair
 * becomes one byte through szamrvisz, and all scrambling runs through byte_rekodol, which is built
 * from nibble swap, one-bit rotation and bit counting. Callers learn the outcome from the return
 * value and Reg_hiba.
 */
using System;

namespace ixsabex
{
  /// <summary>
  /// Summary description for TregRead.
  /// </summary>
  // szám - betû

  public class regread
  {
    public regread()
    {
    }
    /// <summary>
    /// Base of the pair encoding: a pair is read as first*23+second, with letters counted from 'A'.
    /// </summary>
    public const byte KOKO = 23; // csak 23 kodolt es -1
    /// <summary>
    /// crc_check reads positions 60–67 and the last two characters, so shorter strings throw inside
    /// regread_string.
    /// </summary>
    public const int HOSSZ = 64 + 6; // + 2 CRC + 2 NULL  70

    // kiolvasott firma adatok
    private ushort reg_ev = 0;
    private ushort reg_hiba = 0;
    private string reg_kod = string.Empty;
    /// <summary>
    /// regread_string appends exception messages here.
    /// </summary>
    private string reg_dir = string.Empty;
    private ushort reg_pkod = 0;
    private ushort reg_ver = 0;
    /// <summary>
    /// encrypt appends to this field and does not clear it first.
    /// </summary>
    private string reg_ceg = string.Empty;

    private bool egyceges = false;
    private bool berelt = false;
    private bool eszamlaelerheto = false;

    public ushort Reg_ev
    {
      get
      {
        return reg_ev;
      }

      set
      {
        reg_ev = value;
      }

    }

    public ushort Reg_hiba
    {
      get
      {
        return reg_hiba;
      }

      set
      {
        reg_hiba = value;
      }

    }

    public string Reg_kod
    {
      get
      {
        return reg_kod;
      }

      set
      {
        reg_kod = value;
      }

    }

    public string Reg_dir
    {
      get
      {
        return reg_dir;
      }

      set
      {
        reg_dir = value;
      }

    }

    public ushort Reg_pkod
    {
      get
      {
        return reg_pkod;
      }

      set
      {
        reg_pkod = value;
      }

    }

    public ushort Reg_ver
    {
      get
      {
        return reg_ver;
      }

      set
      {
        reg_ver = value;
      }

    }

    public string Reg_ceg
    {
      get
      {
        return reg_ceg;
      }

      set
      {
        reg_ceg = value;
      }

    }

    public bool Egyceges
    {
      get
      {
        return egyceges;
      }

      set
      {
        egyceges = value;
      }

    }

    public bool Berelt
    {
      get
      {
        return berelt;
      }
      set
      {
        berelt = value;
      }

    }

    public bool Eszamlaelerheto
    {
      get
      {
        return eszamlaelerheto;
      }
      set
      {
        eszamlaelerheto = value;
      }

    }

    /// <summary>
    /// Returns true when mi equals any of the listed values, and false for an empty list. For
    /// example, Eleme_e(254, 255, 254) is true.
    /// </summary>
    public static bool Eleme_e(int mi, params int[] minek)
    {
      bool ret = false;
      foreach (int i in minek)
      {
        if (mi == i) ret = true;
      }
      return ret;

    }

    /// <summary>
    /// Returns true and leaves Reg_hiba at 0 only when both checksums match. Reg_hiba is 1 when a
    /// checksum differs and 2 when decoding throws.
    /// </summary>
    public bool regread_string(string s_, string REGKOD)
    {

      bool ret = true;
      Reg_hiba = 0;
      try
      {
        bool ok = dekodol(s_, REGKOD);
        if (ok)
        {
          // Version 254 sets both flags, 255 sets only Berelt, and 253 sets only Eszamlaelerheto.
          Berelt = Eleme_e(Reg_ver, 255, 254); // 255,254
          Eszamlaelerheto = Eleme_e(Reg_ver, 254, 253);
          Reg_ceg = Reg_ceg.Trim();
          Egyceges = false;
        }
        else
        {
          Reg_hiba = 1 /*dekodolas hiba*/ ;
          ret = false;
        }

      }
      catch (Exception err)
      {
        // Convert.ToByte overflows land here. For example, a pair starting at 'M' gives 12*23=276,
        // which does not fit in a byte.
        Reg_hiba = 2; /*dekodolas hiba*/
        Reg_dir += err.Message;
        ret = false;
      }
      return ret;
    }

    private bool dekodol(string szoveg, string kod)
    {

      // The key is repeated to at least three times the text length, so crc and encrypt can index
      // it at any text position.
      kod = igazit(kod, 3 * szoveg.Length);
      reg_hiba = crc_check(szoveg, kod);
      szoveg = szoveg.Substring(0, 60); // crc levalogat
      // The name is decoded even when the checksum failed, so Reg_ceg is filled in either case.
      encrypt(szoveg, kod);
      return reg_hiba == 0;
    }

    private byte encrypt(string s1, string s2)
    {
      byte ret;
      byte[] b = new byte[30];
      int n, n2;

      byte c, c2, c1;
      string s11;
      string s3 = string.Empty;

      c = 0;
      n2 = 0;
      s11 = "";
      s3 = "";
      c1 = 0;

      for (n = 0; n < ((int)(s1.Length / 2)); n++) //  konvertal számra
      {
        // The 60 letters become 30 bytes.
        s11 += (char)szamrvisz(Convert.ToByte(s1[n2]), Convert.ToByte(s1[n2 + 1]));
        n2 = n2 + 2;
      }

      for (n = 0; n < s11.Length; n++) // kodol és betüvé konvertál
      {
        // Each byte is scrambled with its key byte, XORed with c1, and scrambled again. c1 is 0
        // for the first byte and afterwards holds the first undecoded byte, so every later byte
        // depends on it.
        c2 = Convert.ToByte(byte_rekodol(Convert.ToByte(s11[n]), Convert.ToByte(s2[n])) ^ c1);
        c2 = byte_rekodol(c2, Convert.ToByte(s2[n]));
        if (n == 0) c1 = Convert.ToByte(s11[n]);
        b[n] = c2;
        s3 += (char)c2;
      }

      for (n = 0; n < s3.Length; n++)
      {
        // Four byte values are replaced by the accented letters shown, and all others are kept as
        // they are.
        switch (Convert.ToByte(s3[n]))
        {
          case 213: reg_ceg += 'Ő'; break;
          case 245: reg_ceg += 'ő'; break;
          case 219: reg_ceg += 'Ű'; break;
          case 251: reg_ceg += 'ű'; break;
          default: reg_ceg += s3[n]; break;
        }
      }

      ret = c;
      return ret;
    }

    /// <summary>
    /// Runs once for each set bit of c2, so c2=0 returns c1 unchanged. Each round swaps nibbles,
    /// XORs with c2, rotates left when there are fewer than 5 set bits and right otherwise, then
    /// XORs with 2^(n-1).
    /// </summary>
    private byte byte_rekodol(byte c1, byte c2)
    {
      byte ret;
      byte n, z, x;
      n = dbbit(c2);
      for (z = 1; z <= n; z++)
      {
        c1 = tukor(c1);
        c1 = Convert.ToByte(c1 ^ c2);
        if (n < 5) { c1 = rol(c1); }
        else { c1 = ror(c1); }
        // n is at most 8, so twooand gets at most 7 and its result fits in a byte.
        x = Convert.ToByte(twooand(Convert.ToByte(n - 1)) ^ c1);
        c1 = x;
      }
      ret = c1;
      return ret;
    }

    /// <summary>
    /// Rotates left by one bit, so 0x81 becomes 0x03.
    /// </summary>
    private byte rol(byte c)
    {
      byte ret;
      byte i = Convert.ToByte(c & 128);
      byte x = Convert.ToByte(c << 1 & 255);
      if (i == 128) x = Convert.ToByte(x + 1);
      ret = x;
      return ret;
    }

    /// <summary>
    /// Rotates right by one bit, so 0x81 becomes 0xC0.
    /// </summary>
    private byte ror(byte c)
    {
      byte ret;
      byte i = Convert.ToByte(c & 1);
      byte x = Convert.ToByte(c >> 1);
      if (i == 1) x = Convert.ToByte(x + 128);
      ret = x;
      return ret;
    }

    /// <summary>
    /// Swaps the nibbles, so 0xAB becomes 0xBA.
    /// </summary>
    private byte tukor(byte c)
    {
      byte ret;
      byte c1 = Convert.ToByte(c << 4 & 255);
      byte c2 = Convert.ToByte(c >> 4 & 255);
      ret = Convert.ToByte(c1 | c2);
      return ret;
    }

    /// <summary>
    /// Returns 2^c for c from 1 to 8 and 1 otherwise.
    /// </summary>
    private byte twooand(byte c)
    {
      byte x; byte n;
      if (c <= 0 || c > 8) { x = 1; }
      else
      {
        x = 1;
        for (n = 0; n < c; n++)
        {
          x = Convert.ToByte(x * 2);
        }
      }
      return x;
    }

    /// <summary>
    /// Counts set bits, so 11 (binary 1011) gives 3.
    /// </summary>
    private byte dbbit(byte c)
    {
      byte x, n;
      x = 0;
      for (n = c; n > 0; n = Convert.ToByte(n / 2))
      {
        x = Convert.ToByte(x + n % 2);
      }
      return x;
    }

    /// <summary>
    /// Repeats s until it is at least hossz long. For example, "abc" with 7 gives "abcabcabc".
    /// </summary>
    private string igazit(string s, int hossz)
    {
      string ret;
      string s1 = s;
      while (s.Length < hossz)
      { s += s1; }
      ret = s;
      return ret;
    }
    /// <summary>
    /// Example: 'C','B' gives 2*23+1=47.
    /// </summary>
    private byte szamrvisz(byte c1, byte c2)
    {
      byte abc;
      byte n1 = Convert.ToByte(c1 - Convert.ToByte('A'));
      byte n2 = Convert.ToByte(c2 - Convert.ToByte('A'));
      abc = Convert.ToByte(n1 * KOKO + n2);
      return abc;
    }

    /// <summary>
    /// Sums the values and set-bit counts of the characters in s1 and of the key character at the
    /// same position, then maps the total to 65–243 with %179+'A'.
    /// </summary>
    private byte crc(string s1, string s2) // crc- ellenorzo szamolo
    {
      byte ret;
      int n;
      int x = 0;
      for (n = 0; n < s1.Length; n++)
      {
        x = x + dbbit(Convert.ToByte(s1[n])) + dbbit(Convert.ToByte(s2[n])) + Convert.ToByte(s1[n]) + Convert.ToByte(s2[n]);
      }
      ret = Convert.ToByte((x % 179) + Convert.ToByte('A'));
      return ret;
    }

    /// <summary>
    /// The first check covers everything except the last two characters. The second covers letters
    /// 0–59 and is compared with pair 64–65. That second checksum is the key for unscrambling pkod
    /// (60–61), version (62–63) and year (66–67).
    /// </summary>
    private byte crc_check(string s, string kod)
    {
      byte ret, c1, c2;
      string s1;
      s1 = s.Substring(0, s.Length - 2);
      ret = 0;
      c1 = crc(s1, kod);
      c2 = szamrvisz(Convert.ToByte(s[s.Length - 2]), Convert.ToByte(s[s.Length - 1]));
      if (c1 != c2) { ret = 1; }
      s1 = s.Substring(0, 60);
      c1 = crc(s1, kod);
      c2 = szamrvisz(Convert.ToByte(s[64]), Convert.ToByte(s[65]));
      if (c1 != c2) { ret = 1; }
      c2 = szamrvisz(Convert.ToByte(s[66]), Convert.ToByte(s[67]));
      c2 = byte_rekodol(c2, c1);
      c2 = byte_rekodol(c2, c1);
      // The stored year is an offset from 1964.
      reg_ev = Convert.ToUInt16(c2 + 1964);
      c2 = szamrvisz(Convert.ToByte(s[60]), Convert.ToByte(s[61]));
      c2 = byte_rekodol(c2, c1);
      c2 = byte_rekodol(c2, c1);
      reg_pkod = c2;
      c2 = szamrvisz(Convert.ToByte(s[62]), Convert.ToByte(s[63]));
      c2 = byte_rekodol(c2, c1);
      c2 = byte_rekodol(c2, c1);
      reg_ver = c2;
      return ret;
    }
  }
}
