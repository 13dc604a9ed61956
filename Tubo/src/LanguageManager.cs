/*
 * True only when the system language equals "ja-JP" exactly; anything else, including other
 * Japanese locale strings, returns false.
 */
using System;
using Sce.PlayStation.Core.Environment;

namespace Tubo
{
	public static class LanguageManager
	{
		public static bool IsJapanese() {
			if (SystemParameters.Language.Equals ("ja-JP")) {
				return true;
			} else {
				return false;
			}
		}
	}
}
