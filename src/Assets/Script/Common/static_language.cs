/*
 * Converts a SystemLanguage member name to its value by exact, case-sensitive name match,
 * returning Unknown when no name matches.
 */
using UnityEngine;


namespace Util
{
	public static class Language
	{
		public static SystemLanguage StringToSystemLanguage( string lang )
		{
			foreach (SystemLanguage language in System.Enum.GetValues(typeof(SystemLanguage)) )
			{
				if( language.ToString() == lang ){
					return language;
				}
			}
			
			return SystemLanguage.Unknown;
		}
		
		
	}
}
