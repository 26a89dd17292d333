/*
 * Parses date-time strings only in the exact form yyyy-MM-dd HH:mm:ss, with the invariant culture;
 * any other form throws FormatException.
 */
using System;
using System.Globalization;

namespace Util
{
	public static class CustomDateTime
	{
		// サーバーの日時文字列 ("yyyy-MM-dd HH:mm:ss")
		private const string FORMAT = "yyyy-MM-dd HH:mm:ss";

		public static DateTime StringToDate( string date )
		{
			return DateTime.ParseExact( date, FORMAT, CultureInfo.InvariantCulture );
		}
	}
}
