/*
 * Represents a placeholder written as "_{key}_" in template text. The constructor strips any
 * markers from the key, so "naam" and "_{naam}_" both give key "naam" and text "_{naam}_".
 * CorrectToken brings any input to the full marked form.
 */
namespace Obraro
{
    public class ScenarioToken
    {
        public const string cTokenStart = "_{";
        public const string cTokenEinde = "}_";


        public string TokenKey { get; private set; }
        public string TokenTekst { get; private set; }
        public string Omschrijving { get; private set; }
        public bool IsVerrijkbaar { get; private set; }

        public ScenarioToken(string key, string desc, bool isVerrijkbaar)
        {
            TokenKey = TokenToKey(key);
            TokenTekst = cTokenStart + TokenKey + cTokenEinde ;
            Omschrijving = desc;
            IsVerrijkbaar = isVerrijkbaar;
        }

        /// <summary>
        /// Null or empty input is returned unchanged; otherwise "_{naam" becomes "_{naam}_" and
        /// "naam" becomes "_{naam}_".
        /// </summary>
        public static string CorrectToken(string token)
        {
            string result = token;
            if (!string.IsNullOrEmpty(token))
            {
                result = TokenToKey(result);
                result = cTokenStart + result + cTokenEinde;
            }
            return result;
        }

        public static string TokenToKey(string token)
        {
            string result = string.Empty;
            // Null input gives an empty key, and "_{}_" yields "". Each marker is stripped
            // separately: "_{naam" gives "naam".
            if (token != null)
            {   
                result = token;
                // Ordinal comparison keeps the current culture from affecting whether the markers
                // are recognised.
                if (token.StartsWith(cTokenStart, System.StringComparison.Ordinal))
                {
                    result = result.Substring(cTokenStart.Length);
                }
                if (result.EndsWith(cTokenEinde, System.StringComparison.Ordinal))
                {
                    result = result.Substring(0, result.Length - cTokenEinde.Length);
                }
            }
            return result;
        }
    }
}
