/*
 * Turns attribute text into an int, accepting hex after a "#x" or "0x" prefix, "true"/"false" as
 * 1/0, or plain decimal, using the invariant culture.
 */
using System;
using System.Globalization;

namespace ValueParsing
{
	internal class ValueParser
	{
		/// <summary>
		/// 解析十进制、十六进制(#x / 0x)或布尔文本为整数
		/// </summary>
		internal static bool TryParseInt(string text, out int value)
		{
			value = 0;
			if (string.IsNullOrWhiteSpace(text))
				return false;
			text = text.Trim();
			if (text.StartsWith("#x", StringComparison.OrdinalIgnoreCase) || text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
				return int.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
			bool boolValue;
			if (bool.TryParse(text, out boolValue))
			{
				value = boolValue ? 1 : 0;
				return true;
			}
			return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
		}
	}
}
