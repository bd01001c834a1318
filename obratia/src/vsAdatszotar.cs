/*
 * Declares three plain data classes whose public get/set properties hold integer ids, strings and
 * a nullable decimal, with no logic or validation of their own.
 */
using System;
using System.Data.SqlClient;
using System.Windows;

namespace obratia
{
	public class termkep
		{
		public int termekid { get; set; }

		public int termkepid { get; set; }

		public String kepnev { get; set; }

		}

	public class tetelcsopfej
		{
		public int tetelcsopid { get; set; }

		public string tetelcsopnev { get; set; }

		}

	public class tetelcsoport
		{
		public int tetelcsopid { get; set; }

		public int termekid { get; set; }

		public int kegysegid { get; set; }

		/// <summary>
		/// Nullable, so an instance can hold no value here, which stays distinct from zero.
		/// </summary>
		public decimal? mennyiseg { get; set; }

		}

	}
