using System;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace SimpleLogger
{
	/// <summary>
	/// Not synchronized: concurrent calls can collide on the same file and raise an IOException.
	/// </summary>
	public static class SimpleLogger

	{
		/// <summary>
        /// The level of log
        /// </summary>
        /// <remarks>https://en.wikipedia.org/wiki/Syslog#Severity_level</remarks>
        [Flags]
		private enum LogLevel
		{
			/// <summary>
			/// Values run from 0 upward, so TRACE is 0 and combining members as flags gives no
			/// distinct bits.
			/// </summary>
			TRACE,
			INFO,
			DEBUG,
			WARNING,
			ERROR,
			FATAL,
		}
		static string DatetimeFormat;
		static string Filename;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SimpleLoggerInit(bool append = false)
		{
			DatetimeFormat = "yyyy-MM-dd HH:mm:ss.fff";
			// The log sits in the current working directory, named after the assembly that holds
			// this logger, not the calling program.
			Filename = Assembly.GetExecutingAssembly().GetName().Name + ".log";
			string executabledesc = Filename + " is started on ";
			if (!File.Exists(Filename))
			{
				WriteLine(DateTime.Now.ToString(DatetimeFormat) + ": " + executabledesc, false);
			}
			else
			{
				// With append true an existing log is kept untouched and no start line is written;
				// otherwise the file is overwritten with a fresh start line.
				if (!append)
					WriteLine(DateTime.Now.ToString(DatetimeFormat) + ": " + executabledesc, false);
			}
		}

		/// <summary>
		/// Logs a message at debug level
		/// </summary>
		/// <param name="text"> The message that will be logged. </param> 
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Debug(string text)
		{
			WriteFormattedLog(LogLevel.DEBUG, text);
		}

		/// <summary>
		/// Logs a message at error level
		/// </summary>
		/// <param name="text"> The message that will be logged. </param> 
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Error(string text)
		{
			WriteFormattedLog(LogLevel.ERROR, text);
		}

		/// <summary>
		/// Logs a message at fatal level
		/// </summary>
		/// <param name="text"> The message that will be logged. </param> 
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Fatal(string text)
		{
			WriteFormattedLog(LogLevel.FATAL, text);
		}

		/// <summary>
		/// Logs a message at info level
		/// </summary>
		/// <param name="text"> The message that will be logged. </param> 
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Info(string text)
		{
			WriteFormattedLog(LogLevel.INFO, text);
		}

		/// <summary>
		/// Logs a message at trace level
		/// </summary>
		/// <param name="text"> The message that will be logged. </param> 
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Trace(string text)
		{
			WriteFormattedLog(LogLevel.TRACE, text);
		}

		/// <summary>
		/// Logs a message at warning level
		/// </summary>
		/// <param name="text"> The message that will be logged. </param> 
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Warning(string text)
		{
			WriteFormattedLog(LogLevel.WARNING, text);
		}

		/// <summary>
		/// Helper method for logging
		/// </summary>
		/// <param name="level">The level of message logged</param>
		/// <param name="text"> The message that will be formatted and logged. </param> 
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void WriteFormattedLog(LogLevel level, string text)
		{
			string _pretext;
			switch (level)
			{
				case LogLevel.TRACE:
					_pretext = DateTime.Now.ToString(DatetimeFormat) + ": TRACE : ";
					break;
				case LogLevel.INFO:
					_pretext = DateTime.Now.ToString(DatetimeFormat) + ": INFO : ";
					break;
				case LogLevel.DEBUG:
					_pretext = DateTime.Now.ToString(DatetimeFormat) + ": DEBUG : ";
					break;
				case LogLevel.WARNING:
					_pretext = DateTime.Now.ToString(DatetimeFormat) + ": WARNING : ";
					break;
				case LogLevel.ERROR:
					_pretext = DateTime.Now.ToString(DatetimeFormat) + ": ERROR : ";
					break;
				case LogLevel.FATAL:
					_pretext = DateTime.Now.ToString(DatetimeFormat) + ": FATAL : ";
					break;
				// Only reached for a value outside the six members, giving a line with neither
				// time stamp nor level.
				default:
					_pretext = "";
					break;
			}
			WriteLine(_pretext + text, true);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void WriteLine(string text, bool append = true)
		{
			try
			{
				// The writer is opened and disposed on every call, so each message is flushed at
				// once and no handle stays open between calls; Filename must already be set by
				// SimpleLoggerInit or the constructor throws.
				using (StreamWriter writer = new StreamWriter(Filename, append, Encoding.UTF8))
				{
					// An empty text still opens the file, so with append false this truncates it
					// without writing a line.
					if (text != "")
						writer.WriteLine(text);
				}
			}
			catch
			{
				throw;
			}
		}
	}
}
