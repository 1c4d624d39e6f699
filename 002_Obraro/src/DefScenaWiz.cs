/*
 * Holds the wizard's settings as one XmlDocument, read from StartupPars.SettingsPad. Projects are
 * exposed as DefScenaProject objects built from the root element, and two remembered directory
 * paths are stored as root attributes. ReadOrCreate is the entry point: it loads the file, or
 * starts a fresh document with a Settings root when the file is absent or cannot be loaded, and it
 * removes any schema reference from the loaded document. Write saves the document back to the same
 * path, adding the schema reference only for the save and only when the loaded file had one. After
 * Vernietig, RootNode yields null.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Obraro
{
    public class DefScenaWiz : IWisbaar
    {
        private XmlDocument _doc;
        /// <summary>
        /// Records whether the loaded file carried a schema reference, so Write can put it back on
        /// save; a newly created document never has one.
        /// </summary>
        private bool _hasSchema = false;
        public List<DefScenaProject> Projecten { get; private set; }

        private DefScenaWiz(XmlDocument doc, bool hasSchema)
        {
            _doc = doc;
            _hasSchema = hasSchema;
            Projecten = DefScenaProject.CreateList(_doc.DocumentElement);
        }

        public void Vernietig()
        {
            _doc = null;
        }

        public XmlElement RootNode
        {
            get { return _doc != null ? _doc.DocumentElement : null; }
        }

        public DefScenaProject AddProject()
        {
            return DefScenaProject.AddProject(this);
        }

        /// <summary>
        /// Removes the project both from the XML via DefScenaProject.Remove and from Projecten, the
        /// list instance the UI binds to; a null project is ignored.
        /// </summary>
        public void RemoveProject(DefScenaProject proj)
        {
            if (proj != null)
            {
                DefScenaProject.Remove(proj);
                Projecten.Remove(proj);
            }
        }

        /// <summary>
        /// Collects the sequence numbers of projects whose code begins with stam and skips any code
        /// that yields -1, so codes Abc0003 and Xyz0001 with stam Abc give [3].
        /// </summary>
        public List<int> GetUsedCodeVolgnummers(string stam)
        {
            List<int> used = new List<int>();
            foreach (DefScenaProject proj in Projecten)
            {
                string pc = proj.ProjectCode;
                int volgnummer = ScenaWizMain.GetVolgnummerFromProjectCode(pc, stam);
                if (volgnummer > -1)
                {
                    used.Add(volgnummer);
                }
            }
            return used;
        }

        public string LastThemaFileInputDir
        {
            get { return XmlHelper.GetStringAttribute(RootNode, "LastThemaFileInputDir", string.Empty); }
            set { XmlHelper.SetAttribute(RootNode, "LastThemaFileInputDir", value); }
        }

        public string LastThemaFileOutputDir
        {
            // The attribute name must stay exactly as spelled here, or values saved in existing
            // settings files are no longer read back.
            get { return XmlHelper.GetStringAttribute(RootNode, "LastThemaFileOutputkDir", string.Empty); }
            set { XmlHelper.SetAttribute(RootNode, "LastThemaFileOutputkDir", value); }
        }

        public void Write()
        {
            string pad = StartupPars.SettingsPad;
            XmlDocument doc = _doc;
            Obraro.Lib.BeautifyXml(doc);
            if (_hasSchema)
            {
                string schemaLoc = Path.ChangeExtension(Path.GetFileName(pad), ".xsd");
                XmlElement el = XmlHelper.AddSchemaToXml(_doc.DocumentElement, schemaLoc);//el.OwnerDocument heeft dan namespaces!!
                doc = el.OwnerDocument;
            }
            if (doc != null)
            {
                doc.Save(pad);
            }
            // Removing the schema again after the save keeps the in-memory document in the
            // schema-free form that the rest of the code reads and edits.
            if (_hasSchema)
            {
                XmlElement el = XmlHelper.RemoveSchemaFromXml(doc.DocumentElement);//el.OwnerDocument is dan weer clean.
                doc = el.OwnerDocument;
            }
        }

        public static DefScenaWiz ReadOrCreate()
        {
            string pad = StartupPars.SettingsPad;
            bool hasSchema = false;
            XmlDocument doc = ReadDocument(pad);
            if (doc == null)
            {
                doc = new XmlDocument();
                XmlElement el = doc.CreateElement("Settings");
                doc.AppendChild(el);
            }
            else
            {
                hasSchema = XmlHelper.HasSchema(doc.DocumentElement);
                XmlElement el = XmlHelper.RemoveSchemaFromXml(doc.DocumentElement);
                doc = el.OwnerDocument;//el.OwnerDocument is dan weer clean.
            }
            return new DefScenaWiz(doc, hasSchema);
        }

        public static XmlDocument GetDocument(DefScenaWiz scenaWiz)
        {
            XmlDocument doc = null;
            if(scenaWiz != null)
            {
                doc = scenaWiz._doc;
            }
            return doc;
        }

        /// <summary>
        /// Returns null both when the file is missing and when Load throws, for example on
        /// malformed XML; ReadOrCreate treats both cases as a first run.
        /// </summary>
        private static XmlDocument ReadDocument(string pad)
        {
            XmlDocument doc = null;
            if (File.Exists(pad))
            {
                doc = new XmlDocument();
                try
                {
                    doc.Load(pad);
                }
                catch
                {
                    doc = null;
                }
            }
            return doc;
        }
    }
}
