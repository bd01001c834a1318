/*
 * Spells out a whole number in Turkish words, mostly joined without spaces. MoneyToString resets
 * the shared static resultString and sep, then walks the digits from the units upward. Each
 * digit's place picks a group word, a tens word or a hundreds word, and AddNum prepends it.
 */
using System;

namespace NTSConverter
{
	public class Converter
	{
		static String[] CONES = new String[10]{ "", "bir", "iki", "üç", "dört", "beş", "altı", "yedi", "sekiz", "dokuz"
                                          };
		static String[] CTENS = new String[10]{ "", "on", "yirmi", "otuz", "kırk", "elli", "altmış", "yetmiş", "seksen", "doksan"
                                          };
		static String[] CUTAG = new String[3]{ "", "bin", "milyon"
                                          };
		static String sep = "";
		static String resultString = "";
		/// <summary>
		/// Prepending builds the text from right to left. Once the text is non-empty and money
		/// exceeds 2000, sep becomes "ve " and is appended after every later group word.
		/// </summary>
		static void AddNum(String ns, long money)
		{
			resultString = ns + resultString;
			if (resultString != "" && money > 2000L)
			{
				sep = "ve ";
			}
		}

		/// <summary>
		/// Takes the digit at 1-based position moneyStrLen; a '0' gives "".
		/// </summary>
		static String Ones(String moneyStr, int moneyStrLen)
		{
			return CONES[Convert.ToByte(moneyStr[moneyStrLen - 1]) - 48];
		}

		static String Tens(String moneyStr, int moneyStrLen)
		{
			String Tens = "";
			// For "on" and "yirmi", a trailing space is added only when the next digit to the
			// right is '0'.
			switch (moneyStr[moneyStrLen])
			{
				case '1':
					if (moneyStr[moneyStrLen + 1] == '0')
					{
						Tens = "on ";
					}
					else
					{
						Tens = "on";
					}
					break;
				case '2':
					if (moneyStr[moneyStrLen + 1] == '0')
					{
						Tens = "yirmi ";
					}
					else
					{
						Tens = "yirmi";
					}
					break;
				default:
					Tens = CTENS[Convert.ToByte(moneyStr[moneyStrLen]) - 48];
					break;
			}
			return Tens;
		}

		public static String MoneyToString(long money)
		{
			resultString = "";
			sep = "";

			String S = "";
			int moneyStrLen = 0;
			int i = 0;
			int k = 0;
			int cut = 0;
			if (money != 0L)
			{
				S = Convert.ToString(Math.Abs(money));
				moneyStrLen = S.Length;
				if (moneyStrLen <= 9)
				{
					for (; moneyStrLen > 0; moneyStrLen--)
					{
						// i is the 1-based place counted from the right: 1 for units, 2 for tens,
						// 3 for hundreds, 4 for thousands.
						i = S.Length - moneyStrLen + 1;

						if ((decimal.Remainder(i - 1, 3)) == decimal.Zero)
						{
							// k and cut are the start and length of this three-digit group. For
							// 1250 at i=4, k is -2, so the leading group becomes k=0, cut=1,
							// giving "1".
							k = S.Length - (Convert.ToInt32((decimal.Divide(i - 1, 3))) + 1) * 3;
							cut = 3;
							if (k < 0)
							{
								k = 0;
								cut = Convert.ToInt32(decimal.Remainder(S.Length, 3));
								if (cut == 0) cut = 3;
							}
							// A group that is all zeros gets no suffix. A thousands group of one is
							// "bin", not "birbin".
							if (Convert.ToInt32(S.Substring(k, cut)) > 0)
							{
								// For 1250 the words are built as "", then "elli", then
								// "ikiyüzelli", then "binikiyüzelli".
								AddNum((i == 4 && Convert.ToInt32(S.Substring(k, cut)) == 1 ? "" : Ones(S, moneyStrLen)) + CUTAG[Convert.ToInt32((decimal.Divide(i - 1, 3)))] + sep, money);
							}
						}
						if ((decimal.Remainder(i + 1, 3)) == decimal.Zero)
						{
							AddNum(Tens(S, moneyStrLen - 1), money);
						}
						// A hundred of one is "yüz", not "biryüz".
						if ((decimal.Remainder(i, 3)) == decimal.Zero && Ones(S, moneyStrLen) != "")
						{
							AddNum((S[moneyStrLen - 1] == '1' ? "" : Ones(S, moneyStrLen)) + "yüz", money);
						}
					}
					if (money < 0L)
					{
						resultString = "eksi " + resultString;
					}
				}
				else
				{
					// Numbers longer than nine digits get this message instead of words.
					resultString = "Desteklenen Aralık Dışında Değer Girildi.";
				}
			}
			else
			{
				resultString = "sıfır";
			}
			return resultString;
		}
	}
}
