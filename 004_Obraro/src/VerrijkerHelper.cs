namespace Obraro
{
    using System;
    using System.IO;
    using System.Xml;

    public static class VerrijkerHelper
    {
        public const string cActionStringVerrijkingNodeFilter = "VerrijkingNodeFilter";
        public const string cActionStringVerrijkingWaardeFunctie = "VerrijkingWaardeFunctie";
        public const string cVerrijkerSuffix = "verrijker";

        public static string VerrijkerFileDir
        {
            get
            {
                return StartupPars.ExeDir;
            }
        }

        public static string GetVerrijkerXmlFile(string tokenKey)
        {
            // The file name is the token key plus "_verrijker.xml", placed next to the executable;
            // an empty key gives just "_verrijker.xml".
            string vName = tokenKey  + "_verrijker.xml";
            return Path.Combine(VerrijkerFileDir, vName);
        }

        /// <summary>
        /// Returns null for an empty key, a missing file or a file that fails to load or parse, so
        /// callers must check for null.
        /// </summary>
        public static DefVerrijker GetDefinition(string tokenKey)
        {
            DefVerrijker vDef = null;
            if (!string.IsNullOrEmpty(tokenKey))
            {
                string vFileName = GetVerrijkerXmlFile(tokenKey);
                var vBasisNode = ReadVerrijkerRoot(vFileName);
                if (vBasisNode != null)
                {
                    vDef = new DefVerrijker(vBasisNode);
                }
            }

            return vDef;
        }

        /// <summary>
        /// Per template wordt gekeken naar alle tokens die verrijkbaar zijn.
        /// Deze krijgen allemaal een xml file met het token + xxx_verrijker.xml 
        /// </summary>
        public static void MaakVerrijkerFiles()
        {
            DefSettingVerrijkerFiles vDefSetting = StartupPars.Settings.ParsVerrijkerFiles;
            if (vDefSetting != null)
            {
                ScenarioManager vManager = new ScenarioManager();

                string vScenarioNaam = vDefSetting.ScenarioNaam;
                ScenarioBase vScenario = vManager.GetScenario(vScenarioNaam);

                if (vScenario!= null)
                {
                    foreach (ScenarioTemp vTemp in vScenario.Templates)
                    {
                        foreach (ScenarioToken vToken in vTemp.Tokens)
                        {
                            if (vToken.IsVerrijkbaar)
                            {
                                // A token key that appears in several templates is processed again
                                // each time, which rewrites the same files.
                                MaakXmlAndSchema(vToken.TokenKey);
                            }
                        }
                    }
                }
            }
        }

        private static void MaakXmlAndSchema(string templateName)
        {
            string vXmlFilename = GetVerrijkerXmlFile(templateName);
            // The schema sits beside the xml with the same base name, so the xml can point to it
            // by file name alone.
            string vSchemaFilename = Path.ChangeExtension(vXmlFilename, ".xsd");

            // Schema wordt altijd gemaakt.
            SchemaCreator.CreateSchema(enumXmlType.Verrijker, vSchemaFilename, XmlHelper.DefaultNameSpace, string.Empty);

            // An existing file is re-read and its content kept. Only its schema reference is
            // replaced before the file is saved again.
            XmlElement vBasisNode = ReadOrCreateVerrijkerRoot(vXmlFilename);
            if (vBasisNode != null)
            {
                vBasisNode = XmlHelper.AddSchemaToXml(vBasisNode, Path.GetFileName(vSchemaFilename));
                XmlHelper.SaveDocument(vXmlFilename, vBasisNode);
            }
        }


        /// <summary>
        /// Creates the minimal template only when no file exists. If a file exists but cannot be
        /// read, null is returned and that file is left as it is.
        /// </summary>
        private static XmlElement ReadOrCreateVerrijkerRoot(string xmlPad) 
        {
            XmlElement vBasisNode = ReadVerrijkerRoot(xmlPad);

            // Niet gelukt om bestand te lezen of het was niet gevuld.
            if (vBasisNode == null && !ObraroFile.Exists(xmlPad))
            {
                // Maak XmlDocument met daarin minimaal volgende structuur:
                // <Verrijker>
                //    <AttribuutVulling AttribuutNaam="" AttribuutWaarde="" NodeFilter="" />
                // </Verrijker>
                try
                {
                    // The document is written before any schema reference is added. The caller
                    // then saves it a second time with that reference.
                    XmlDocument vXmlDoc = new XmlDocument();
                    vBasisNode = vXmlDoc.CreateElement(enumXmlType.Verrijker.ToString());
                    XmlElement vNode = vXmlDoc.CreateElement("AttribuutVulling");
                    vNode.SetAttribute("AttribuutNaam", string.Empty);
                    vNode.SetAttribute("AttribuutWaarde", string.Empty);
                    vNode.SetAttribute("NodeFilter", string.Empty);
                    vBasisNode.AppendChild(vNode);
                    vXmlDoc.AppendChild(vBasisNode);
                    Lib.WriteXml(xmlPad, vXmlDoc);
                }
                catch (Exception)
                {
                    // in geval van elk probleem, dan dan maar leeglaatn
                    XmlDocument vSettingsDoc = new XmlDocument();
                    // On a write failure, an empty Settings element is returned instead of a
                    // Verrijker root. The caller still adds a schema reference to it and tries to
                    // save it.
                    vBasisNode = vSettingsDoc.CreateElement(enumXmlType.Settings.ToString());
                }
            }

            return vBasisNode;
        }


        /// <summary>
        /// Variabelen in XML file lezen. Met Root.
        /// </summary>
        /// <param name="xmlPad">Volledige bestandsnaam</param>
        /// <returns>Root node met de plugin verrijker instellingen</returns>
        private static XmlElement ReadVerrijkerRoot(string xmlPad)
        {
            XmlElement vBasisNode = null;

            // Het bestaan van de file wordt controlleerd, want het maken van een XmlDocument op een niet bestaand bestand
            // gaat een exception opleveren. 
            if (ObraroFile.Exists(xmlPad))
            {
                try
                {
                    // Laad de XmlDoc
                    XmlDocument vXmlDoc = new XmlDocument();
                    // Load throws on malformed xml. That case falls into the catch below and
                    // counts as "no definition".
                    vXmlDoc.Load(xmlPad);

                    // Lees het root element.
                    XmlElement vRootElement = vXmlDoc.DocumentElement;

                    // verwijder parameter van schema locatie.
                    vBasisNode = XmlHelper.RemoveSchemaFromXml(vRootElement);
                }
                catch
                {
                    // Any load or parse error is treated the same as a missing file.
                    vBasisNode = null;
                }
            }

            return vBasisNode;
        }


    }
}
