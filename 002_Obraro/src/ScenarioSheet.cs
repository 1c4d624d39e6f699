/*
 * Writes a description sheet for one scenario as an HTML page built with XmlDocument. The name
 * overload creates a new ScenarioManager to resolve the name and passes the result on. The
 * scenario overload returns false without writing when the scenario is null, and uses the current
 * MetaAppInfo when none is given. CreateDoc builds the html element, a head with the style sheet,
 * and a body div holding a title, the application name, its version and the details from
 * DocumentCreator; WriteDoc then saves it indented.
 */
using System.Xml;
using System.IO;
namespace Obraro
{
    public class ScenarioSheet
    {
        public static bool CreateDocument(string sheetPath, string scenarioName, MetaAppInfo appInfo = null)
        {
            ScenarioManager manager = new ScenarioManager();
            ScenarioBase scenario = manager.GetScenario(scenarioName);
            return (CreateDocument(sheetPath, scenario, appInfo));
        }
        public static bool CreateDocument(string sheetPath, ScenarioBase scenario, MetaAppInfo appInfo = null)
        {
            bool resultaat = false;
            if (scenario != null)
            {
                if (appInfo == null)
                {
                    appInfo = MetaAppInfo.Create();
                }
                XmlDocument doc = CreateDoc(scenario, appInfo);
                resultaat = WriteDoc(sheetPath, doc);
            }
            return (resultaat);
        }

        private static XmlDocument CreateDoc(ScenarioBase scenario, MetaAppInfo appInfo)
        {
            XmlDocument doc = new XmlDocument();

            XmlElement html = doc.CreateElement("html");
            doc.AppendChild(html);

            XmlElement head = doc.CreateElement("head");
            HtmlHelper.AddStyleSheet(head);
            html.AppendChild(head);

            XmlElement body = doc.CreateElement("body");
            html.AppendChild(body);

            XmlElement contentDiv = HtmlHelper.AddDiv(body);

            HtmlHelper.AddHeaderTekst(contentDiv, "h1", $"Scenario: {scenario.ScenarioName}");
            HtmlHelper.AddBoldTekst(contentDiv, $"Applicatie: {appInfo.WerkNaam}", true);
            HtmlHelper.AddBoldTekst(contentDiv, $"Versie: {appInfo.FullVersionDesc}", true);

            DocumentCreator.WriteScenarioSheetDetails(contentDiv, scenario, false, appInfo);

            return (doc);
        }

        private static bool WriteDoc(string targetPath, XmlDocument doc)
        {
            bool resultaat = false;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings
                {
                    Indent = true,
                    IndentChars = "  ",
                    NewLineChars = "\r\n",
                    NewLineHandling = NewLineHandling.Replace
                };
                using (XmlWriter writer = XmlWriter.Create(targetPath, settings))
                {
                    doc.WriteContentTo(writer);
                    resultaat = true;
                }
            }
            catch
            {
                resultaat = false;
            }
            return (resultaat);
        }
    }
}
