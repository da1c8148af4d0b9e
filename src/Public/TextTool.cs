using System.Text;

namespace Public
{
	/// <summary>
	/// 文字輔助功能
	/// </summary>
	public static class TextTool
	{
	
		/// <summary>
		/// Gets the UTF16 string safely.
		///	For : remove illegal UTF-16 sequence.
		///	Fix : U2D-1546
		/// </summary>
		/// <returns>The UTF16 string.</returns>
		/// <param name="data">Data.</param>
		/// <param name="startIndex">Start index.</param>
		/// <param name="count">Count.</param>
		public static string safeGetUTF16String(byte[] data, int startIndex, int count)
		{
			//到Unity4發現該Exception已經修正(v1.20),但是仍然無法支援surrogate-pair所以仍然需要此三方法.
			string text = Encoding.Unicode.GetString(data, startIndex, count);
			// Encoding.Unicode decodes UTF-16 little-endian. The result is then filtered to one
			// char per code unit or pair.
			return	replaceInvalidChar(text, '?');		
		}
	
	
		/// <summary>
		///Replaces the invalid char.
		/// </summary>
		/// <returns>The invalid char.</returns>
		/// <param name="text">Text.</param>
		/// <param name="replacement">Replacement.</param>
		public static string replaceInvalidChar(string text, char replacement)
		{
			StringBuilder builder = new StringBuilder(text.Length);

			for (int i = 0; i < text.Length; i++)
			{
				// A valid surrogate pair consumes two chars and emits a single replacement. Lone
				// surrogates fall through to isValidChar and are replaced too.
				if (char.IsSurrogatePair(text, i))
				{
					i++;
					builder.Append(replacement);
					continue;
				}
				
				char ch = text[i];
				if (isValidChar(ch))
				{
					builder.Append(ch);
				}
				else
				{
					builder.Append(replacement);
				}
			}
			return builder.ToString();
		}
	
		/// <summary>
		/// 是否為合法字元
		/// </summary>
		/// <returns><c>true</c>, if valid char was ised, <c>false</c> otherwise.</returns>
		/// <param name="codePoint">Code point.</param>
		public static bool isValidChar(int codePoint)
		{
			// Below U+FDD0 only D800–DFFF is rejected. FDD0–FDEF is always rejected. Above that,
			// values ending in FFFE/FFFF fail, e.g. 0xFFFF or 0x1FFFE.
			if	(codePoint < 0xFDD0)
			{
				return ((codePoint < 0xD800) || (codePoint > 0xDFFF));
			}
			if	(codePoint >= 0xFDF0)
			{
				return ((codePoint & 0xFFFE) != 0xFFFE) && (codePoint < 0x10FFFF);
			}
			return false;
	   }

	}

}
