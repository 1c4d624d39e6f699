/*
 * Holds one template text together with the tokens declared for it. TemplateName is the file name
 * without folder or extension, so "docs/brief.txt" gives "brief". AddToken builds a ScenarioToken,
 * which normalises the key. HasToken matches either the full "_{key}_" text or the bare key
 * through Lib.IsGelijk.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;


namespace Obraro
{
    public class ScenarioTemp : IWisbaar
    {
        public string FileName { get; private set; }
        public string TemplateName { get; private set; }
        public string TemplateTekst { get; private set; }
        private List<ScenarioToken> _tokens = new List<ScenarioToken>(); 

        public ScenarioTemp(string fileName, string tekst)
        {
            FileName = fileName;
            TemplateName = System.IO.Path.GetFileNameWithoutExtension(fileName);
            TemplateTekst = tekst;
        }

        public void Vernietig()
        {
            return;
        }

        public IEnumerable<ScenarioToken> Tokens
        {
            // Wrapped in Select so callers cannot cast the result back to the List and change it.
            get { return _tokens.Select(x => x); }
        }

        public bool HasToken(string tokenTekst)
        {
            return _tokens.FirstOrDefault(x => Lib.IsGelijk(tokenTekst, x.TokenTekst) || Lib.IsGelijk(tokenTekst, x.TokenKey)) != null;
        }

        public List<string> TokenDescs { get; private set; }

        public ScenarioToken AddToken(string tokenKey, string tokenDesc, bool isVerrijkbaar)
        {
            ScenarioToken token = new ScenarioToken(tokenKey, tokenDesc, isVerrijkbaar);
            _tokens.Add(token);
            return token;
        }
    }
}
