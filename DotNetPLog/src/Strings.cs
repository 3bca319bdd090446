/*
 * Picks the active string table for the UI language, either from the Windows user default locale
 * via Initialize or from a two-letter code via Override, and GetString then reads entries from
 * whichever table was last chosen.
 */
using System;
using System.Runtime.InteropServices;

namespace DotNetPLog
{
	public partial class Strings
	{
		#region static members
				
		[DllImport("kernel32.dll")]
		private static extern uint GetUserDefaultLCID(); 

		#endregion

		public static void Initialize()
		{
			//Find out language
			uint lcid  = GetUserDefaultLCID();
			// The low word of the LCID is the language ID, and its low byte is kept as the primary
			// language; for example LCID 0x0409 gives 0x0409, then 9, which selects English.
			uint langId = lcid & 0xFFFF;
			uint primaryLangId = langId & 0xFF;
			if (primaryLangId == 9)
			{
				Table = LANG_en;
			}
			else if (primaryLangId == 17)
			{
				Table = LANG_jp;
			}
			else if (primaryLangId == 22)
			{
				Table = LANG_br;
			}
			else if (primaryLangId == 7)
			{
				Table = LANG_de;
			}
			else if (primaryLangId == 10)
			{
				Table = LANG_es;
			}
			else if (primaryLangId == 12)
			{
				Table = LANG_fr;
			}
			else if (primaryLangId == 16)
			{
				Table = LANG_it;
			}
			else if (primaryLangId == 4)
			{
				Table = LANG_zh;
			}
			else if (primaryLangId == 18)
			{
				Table = LANG_ko;
			}
			//Set default language in case the program languaage is not supported.
			if (Table == null)
			{
				// Reached only when Table is still null, so an unmatched language keeps any table
				// an earlier call already chose.
				Table = LANG_en;
			}
		}

		public static void Override(string lang)
		{
			if(lang == null){
				throw new System.ArgumentNullException("lang");
			}
			if(lang.CompareTo("en") == 0){
				Table = LANG_en;
				return;
			}
			if(lang.CompareTo("jp") == 0){
				Table = LANG_jp;
				return;
			}
			if(lang.CompareTo("br") == 0){
				Table = LANG_br;
				return;
			}
			if(lang.CompareTo("ot") == 0){
				Table = LANG_br;
				return;
			}
			if(lang.CompareTo("de") == 0){
				Table = LANG_de;
				return;
			}
			if(lang.CompareTo("es") == 0){
				Table = LANG_es;
				return;
			}
			if(lang.CompareTo("fr") == 0){
				Table = LANG_fr;
				return;
			}
			if(lang.CompareTo("it") == 0){
				Table = LANG_it;
				return;
			}
			if(lang.CompareTo("zh") == 0){
				Table = LANG_zh;
				return;
			}
			if(lang.CompareTo("ko") == 0){
				Table = LANG_ko;
				return;
			}
			// Unmatched codes throw before any assignment, leaving Table unchanged.
			throw new System.InvalidOperationException("Language is not supported.");
		}

		public static string GetString(StringIndex index)
		{
			// The enum value is used directly as the position in the table, so Initialize or
			// Override must have chosen Table before the first lookup.
			return Strings.Table[(int)index];
		}

	}
}
