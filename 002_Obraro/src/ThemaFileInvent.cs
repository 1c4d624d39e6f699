/*
 * Builds an HTML inventory report of a theme-file data pack as an XmlDocument and writes it into
 * the work directory. CreateDocument is the entry point: it builds the document, ensures the
 * directory exists, saves, and returns the file path. DoCreateDoc writes a header with the app
 * name, the current date and time, and the input directory, then four sections in fixed order:
 * readme contents, a missing-pack warning, a check of the pack's root directories against known
 * scenarios, and the themes found per scenario. A null pack is allowed; each section then prints a
 * notice or an empty table.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;

namespace Obraro
{
    /************************************************************************************************************************/
    /// <summary>
    /// 'Klasse beschrijft het documenteren van de themafile
    /// </summary>
    public class ThemaFileInvent
    {
        #region Constructors
        /// <summary>
        /// Maakt een themafile documenter object
        /// </summary>
        /// <param name="inputDir"></param>
        /// <param name="werkDir">werkDir Is work datamap. Dit is de root-map voor uitpakken van bestanden ENZ.</param>
        public ThemaFileInvent(string inputDir, string werkDir)
        {
            InputDir = inputDir;
            WerkDir = werkDir;
            // Field initializers run before the constructor body, so cHtmlFileName already holds
            // "ThemaFileHelp.html" here. Changing that public field later does not update
            // HtmlFilePad.
            HtmlFilePad = Path.Combine(werkDir, this.cHtmlFileName);
        }
        #endregion
        #region Properties
        /// <summary>
        /// Directory met datafiles.
        /// Datafiles zijn o.a. de themafile enof in.xml.
        /// </summary>
        public string InputDir { get; private set; }
        /// <summary>
        /// Werkdirectory. De map voor het gebruiken van tijdelijke bestanden.
        /// Door meerdere objecten gebruikt. Objecten maken juist subdirectories aan om conflicten te voorkomen.
        /// </summary>
        public string WerkDir { get; private set; }
        /// <summary>
        /// Het volldige pad waarin de html-file wordt gemaakt.
        /// </summary>
        public string HtmlFilePad { get; private set; }
        /// <summary>
        /// Naam van de html-file die via deze class wordt gecreeerd.
        /// </summary>
        public string cHtmlFileName = "ThemaFileHelp.html";
        #endregion
        public string CreateDocument(DataPack themaPack)
        {
            var filePad = this.HtmlFilePad;
            var info = MetaAppInfo.Create();
            var doc = this.DoCreateDoc(info, themaPack);
            // The directory is created only after the document has been built, and just before
            // saving, because XmlWriter.Create fails when the target folder does not exist.
            this.CreateDir();
            this.SaveDocument(doc, filePad);
            return filePad;

        }

        private void CreateDir()
        {
            if (!string.IsNullOrEmpty(this.WerkDir))
            {
                // The directory is created only when the Lib.IO.IsGelijkOfSubdir check of
                // StartupPars.ExeDir against WerkDir passes. Otherwise WerkDir must already exist
                // for the save to succeed.
                if (Lib.IO.IsGelijkOfSubdir(StartupPars.ExeDir, WerkDir))
                {
                    Directory.CreateDirectory(this.WerkDir);
                }
            }
        }
        private XmlDocument DoCreateDoc(MetaAppInfo appInfo, DataPack themaPack)
        {
            var doc = new XmlDocument();
            var html = doc.CreateElement("html");
            doc.AppendChild(html);
            var head = doc.CreateElement("head");
            HtmlHelper.AddStyleSheet(head);
            html.AppendChild(head);

            var body = doc.CreateElement("body");
            html.AppendChild(body);
            var div = HtmlHelper.AddDiv(body);
            HtmlHelper.AddHeaderTekst(div, "h1", appInfo.WerkNaam + " - thema file inventarisatie");
            // Date and time use the current culture's long formats, so the header text differs per
            // machine locale.
            HtmlHelper.AddTekst(div, DateTime.Now.ToLongDateString() + ",  " + DateTime.Now.ToLongTimeString(), true);
            HtmlHelper.AddTekst(div, this.InputDir, true);
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

            // The call order fixes the order of the sections in the report.
            this.SchrijfReadMe(div, themaPack, appInfo);
            this.SchrijfSamenvatting(div, themaPack);
            this.SchrijfScenarioControleTabel(div, themaPack, appInfo);
            this.SchrijfThemaTabel(div, themaPack, appInfo);

            return doc;
        }

        private XmlDocument SaveDocument(XmlDocument doc, string filePad)
        {
            var result = new XmlDocument();
            var info = MetaAppInfo.Create();

            // Output uses two-space indentation and CRLF line ends. NewLineHandling.Replace also
            // rewrites line breaks inside text, such as readme contents, to CRLF.
            var xmlSettings = new System.Xml.XmlWriterSettings
            {
                Indent = true,
                IndentChars = "  ",                     // two spaces
                NewLineChars = "\r\n",
                NewLineHandling = NewLineHandling.Replace,
            };
            using (var w = XmlWriter.Create(filePad, xmlSettings))
            {
                // WriteContentTo writes the document's children (the html element) to the writer,
                // and disposing the writer flushes and closes the file.
                doc.WriteContentTo(w);
            }
            return result;
        }
        private void SchrijfSamenvatting(XmlElement parent, DataPack themaPack)
        {
            var div = HtmlHelper.AddDiv(parent);
            // The section has content only when no pack could be read; otherwise it contributes
            // just the two line breaks.
            if (themaPack == null)
            {
                var wrs = HtmlHelper.WrsStart(div);
                HtmlHelper.AddTekst(wrs, "Geen themafile gevonden, of de themafile is onleesbaar.", true);
            }
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        private void SchrijfReadMe(XmlElement parent, DataPack themaPack, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parent);
            // Both a missing pack and a pack without readme.txt give the same "not found" line.
            if (themaPack == null || !themaPack.FileExists("readme.txt",true))
            {
                HtmlHelper.AddTekst(div, "Geen readme-file gevonden.", true);
            }
            else
            {
                HtmlHelper.AddTekst(div, "Inhoud readme-file:", true);
                var vb = HtmlHelper.VbStart(div);
                var s = themaPack.GetTekstFromRelPad("readme.txt");
                HtmlHelper.AddCode(vb, s);
            }
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }

        private void SchrijfThemaTabel(XmlElement parent, DataPack themaPack, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddHeaderTekst(div, "h3", "Gevonden thema's:");
            HtmlHelper.AddTekst(div, "Onderstaande tabel toont de gevonden thema's per scenario.", true);
            
            var tab = HtmlHelper.TabStart(div, "Scenario", "Thema's");
            // One row per scenario name known to the app, whether or not the pack contains it.
            // With a null pack, GetThemaList returns an empty list, so the theme column is empty.
            foreach (string scenarioNaam in appInfo.Scenarios.ScenarioNamen)
            {
                var sc = appInfo.Scenarios.GetScenario(scenarioNaam);
                var rij = HtmlHelper.TabRij(tab);
                HtmlHelper.TabCol(rij, scenarioNaam);
                // zoeken in themafile relatieve paden
                var themaLijst = ThemaFileManager.GetThemaList(themaPack, scenarioNaam);
                // Themes are joined with ", ". For example, the themes Water and Wegen give
                // "Water, Wegen".
                var th =  HtmlHelper.TabCol(rij, string.Join(", ", themaLijst));
            }
            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);

        }

        private void SchrijfScenarioControleTabel(XmlElement parent, DataPack themaPack, MetaAppInfo appInfo)
        {
            var div = HtmlHelper.AddDiv(parent);
            HtmlHelper.AddHeaderTekst(div, "h3", "Scenario controle:");
            HtmlHelper.AddTekst(div, "Onderstaande tabel toont de hoofd-directories in de thema-file.", true);
            HtmlHelper.AddTekst(div, "In de tweede kolom wordt aangegeven of de directories overeenkomen met een scenario.", true);

            var scenarios = appInfo.Scenarios.ScenarioNamen;

            var tab = HtmlHelper.TabStart(div, "Directory", "Is scenario");
            // With a null pack, only the header row of the table is written.
            if (themaPack != null)
            {
                foreach (string rootDir in themaPack.GetRootDirectories())
                {
                    var rij = HtmlHelper.TabRij(tab);
                    var col = HtmlHelper.TabCol(rij, rootDir);
                    // A root directory is marked "ok" when Lib.BevatString finds it among the
                    // scenario names; otherwise the second cell gets red "Geen scenario!" text.
                    if (Lib.BevatString(scenarios, rootDir))
                    {
                        col = HtmlHelper.TabCol(rij, "ok");
                    }
                    else
                    {
                        col = HtmlHelper.TabCol(rij);
                        HtmlHelper.AddColorTekst(col, "Geen scenario!", "red");
                    }
                }
            }

            HtmlHelper.AddLineBreak(div);
            HtmlHelper.AddLineBreak(div);
        }
    }
    /************************************************************************************************************************/
}
