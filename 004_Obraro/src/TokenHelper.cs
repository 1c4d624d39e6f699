/*
 * Fills placeholders of the form _{key}_ in text. Values are given either by bare key, which is
 * wrapped into a full token here, or by full token, and each pair is applied with String.Replace.
 * Null or empty text gives an empty string, never null. The helper can also list the keys in a
 * template and strip a full token back to its key.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obraro
{
	public static class TokenHelper
	{
		public const string cTokenStart = "_{";
		public const string cTokenEnd = "}_";

		public static string GetFullToken(string tokenKey)
		{
			// A null or empty key gives an empty string, never the bare "_{}_".
			return !string.IsNullOrEmpty(tokenKey) ? cTokenStart + tokenKey + cTokenEnd : string.Empty;
		}

		public static string ReplaceParNameValuePairs(string text, IEnumerable<IKVpair> parNameValuePairs)
		{
			string res = NullToEmpty(text);

			if (parNameValuePairs != null)
			{
				// Pairs with an empty key are dropped; e.g. key n with value v turns "a _{n}_"
				// into "a v".
				IEnumerable<KVpair> pairs = parNameValuePairs.Where(x => !string.IsNullOrEmpty(x.Key)).Select(p => new KVpair(GetFullToken(p.Key), p.Value));
				res = ReplaceTokenValuePairs(res, pairs);
			}

			return res;
		}

		public static string ReplaceTokenValuePairs(string text, IEnumerable<IKVpair> tokenValuePairs)
		{
			string res = NullToEmpty(text);

			if (tokenValuePairs != null)
			{
				// Pairs are applied in order, so a token inside an inserted value is replaced by a
				// later pair but not by an earlier one; a null value removes the token.
				foreach (IKVpair item in tokenValuePairs)
				{
					string token = item.Key;
					if (!string.IsNullOrEmpty(token))
					{
						string valueString = NullToEmpty(item.Value);
						res = res.Replace(token, valueString);
					}
				}
			}
			return res;
		}

		public static string ReplaceTokenByValue(string text, string token, string value)
		{
			string res = NullToEmpty(text);
			// Unlike ReplaceTokenValuePairs, the token is not checked here, so a null or empty
			// token makes String.Replace throw, while a null value removes the token.
			if (string.IsNullOrEmpty(text) == false)
			{
				res = res.Replace(token, value);
			}
			return res;
		}

		public static string ReplaceParByValue(string text, string parName, string value)
		{
			string fulltoken = GetFullToken(parName);
			return ReplaceTokenByValue(text, fulltoken, value);
		}

		/// <summary>
		/// The keys of all tokens "_{key}_" in the text, each once, in order of first appearance.
		/// </summary>
		public static List<string> GetTokenKeysFromTemplate(string text)
		{
			List<string> result = new List<string>();
			string res = NullToEmpty(text);
			int start = res.IndexOf(cTokenStart);
			while (start >= 0)
			{
				// For example, "_{x}_ _{x}_ _{y}_ _{}_" gives x and y; the empty key from "_{}_"
				// is skipped.
				int eind = res.IndexOf(cTokenEnd, start + cTokenStart.Length);
				if (eind < 0)
					break;
				string key = res.Substring(start + cTokenStart.Length, eind - start - cTokenStart.Length);
				if (key != string.Empty && !result.Contains(key))
					result.Add(key);
				start = res.IndexOf(cTokenStart, eind + cTokenEnd.Length);
			}
			return result;
		}

		/// <summary>
		/// A full token "_{key}_" gives its key; any other text is already a key.
		/// </summary>
		public static string TokenToKey(string token)
		{
			string res = NullToEmpty(token);
			if (res.Length >= cTokenStart.Length + cTokenEnd.Length && res.StartsWith(cTokenStart) && res.EndsWith(cTokenEnd))
				res = res.Substring(cTokenStart.Length, res.Length - cTokenStart.Length - cTokenEnd.Length);
			return res;
		}

		private static string NullToEmpty(string text)
		{
			return string.IsNullOrEmpty(text) ? string.Empty : text;
		}
	}
}
