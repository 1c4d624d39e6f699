/*
 * Wraps one ScenarioStart element of the wizard XML so that its attributes can be read and written
 * as properties, and every change goes straight into the shared XmlDocument. CreateList builds one
 * wrapper per ScenarioStart child of a root, in document order. AddProject appends a new element
 * and registers its wrapper in the wizard's Projecten list, and Remove detaches an element from
 * its parent. On construction, an element without a ProjectName gets the first free "<nieuw N>"
 * name; GetVolgnummer and NaamBestaat find it by checking the ProjectName of sibling ScenarioStart
 * elements.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml;

namespace Obraro
{
    /// <summary>
    /// Beschrijft de definitie van 1 project in het wizard-bestand
    /// </summary>
    public class DefScenaProject: IWisbaar, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// The only state of the wrapper. All properties read and write this live element, so edits
        /// appear at once in the owning document.
        /// </summary>
        private XmlElement _element;
        #endregion
        #region Constructors
        public DefScenaProject(XmlElement element)
        {
            _element = element;
            // Naming runs in the constructor, so it matters whether the element is already
            // attached to its parent when the wrapper is created (see AddProject).
            SetDefaultProjectName();
        }
        #endregion
        #region Methods
        public void SetDefaultProjectName()
        {
            // An existing ProjectName attribute is kept even when its value is empty, because
            // HasAttribute is true for it.
            if (!this._element.HasAttribute("ProjectName"))
            {
                int volgnummer = GetVolgnummer(this._element);
                this.ProjectName = GetProjectName(volgnummer);
            }

        }
        public void Vernietig()
        {
            // After this, GetXmlElement returns null, Remove does nothing, and any property access
            // dereferences null.
            this._element = null;
        }
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public string GetPropValue(string attributeName, string defaultValue)
        {
            // An absent attribute yields defaultValue. A present attribute, even an empty one,
            // yields whatever GetStringAttribute reads.
            return this._element.HasAttribute(attributeName) ? XmlHelper.GetStringAttribute(this._element, attributeName) : defaultValue;
        }
        public void SetPropValue(string attributeName, string value)
        {
            XmlHelper.SetAttribute(this._element, attributeName, value);
        }
        public XmlElement GetXmlElement()
        {
            return this._element;
        }
        #endregion
        #region Properties
        public string ProjectName
        {
            get { return XmlHelper.GetStringAttribute(this._element, "ProjectName"); }
            set
            {
                 XmlHelper.SetAttribute(this._element, "ProjectName",value);
                // Only this setter raises PropertyChanged, and CallerMemberName supplies
                // "ProjectName". When the constructor assigns the default name there are no
                // subscribers yet, so the ?. call does nothing.
                NotifyPropertyChanged();
            }
        }
        public string ProjectCode
        {
            get { return XmlHelper.GetStringAttribute(this._element, "ProjectCode"); }
            set
            {
                XmlHelper.SetAttribute(this._element, "ProjectCode", value);
            }
        }
        public string ScenarioName
        {
            // The stored attribute is "Scenario", not "ScenarioName". ThemaName likewise maps to
            // "Thema".
            get { return XmlHelper.GetStringAttribute(this._element, "Scenario"); }
            set
            {
                XmlHelper.SetAttribute(this._element, "Scenario", value);
            }
        }
        public string ThemaName
        {
            get { return XmlHelper.GetStringAttribute(this._element, "Thema"); }
            set
            {
                XmlHelper.SetAttribute(this._element, "Thema", value);
            }
        }
        public string ParameterWaarden
        {
            get { return XmlHelper.GetStringAttribute(this._element, "ParameterWaarden"); }
            set
            {
                XmlHelper.SetAttribute(this._element, "ParameterWaarden", value);
            }
        }
        public string InputDir
        {
            // The attribute is spelled "InPutDir" (and "OutPutDir" below). XML attribute names are
            // case-sensitive, so other readers must use this exact spelling.
            get { return XmlHelper.GetStringAttribute(this._element, "InPutDir"); }
            set
            {
                XmlHelper.SetAttribute(this._element, "InPutDir", value);
            }
        }
        public string OutputDir
        {
            get { return XmlHelper.GetStringAttribute(this._element, "OutPutDir"); }
            set
            {
                XmlHelper.SetAttribute(this._element, "OutPutDir", value);
            }
        }
        #endregion
        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Create Code
        /// <summary>
        /// Ophalen alle projecten uit het wizard-bestand met de root-node
        /// </summary>
        /// <param name="rootNode"></param>
        /// <returns></returns>
        public static List<DefScenaProject> CreateList(XmlElement rootNode)
        {
            _unknownCounter = 0;
            var result = new List<DefScenaProject>();
            if (rootNode != null)
            {
                var projNodeList = rootNode.SelectNodes("ScenarioStart");
                // Each constructor may write a default name, so later elements in this loop see
                // the names given to earlier ones. For example, two unnamed elements become
                // "<nieuw 1>" and then "<nieuw 2>".
                foreach (XmlElement projNode in projNodeList)
                {
                    var proj = new DefScenaProject(projNode);
                    result.Add(proj);
                }
            }
            return result;
        }
        #endregion
        #region Interne methods
        private int GetVolgnummer(XmlElement element)
        {
            // Numbering starts at 1 and stops at the first number whose name is not taken. With
            // siblings named "<nieuw 1>" and "<nieuw 3>", the result is 2.
            int result = 1;
            if (element != null)
            {
                //moet een uniek naam zijn
                while (NaamBestaat(element, GetProjectName(result)))
                {
                    result++;
                }
            }
            return result;
        }
        /// <summary>
        /// Retourneert true als naam bestaat in lijst.
        /// Deze methode heeft geen betrekking op de lijst van DefProjecten maar op de complete waardes uit het wizardbestand.
        /// </summary>
        /// <param name="naam"></param>
        /// <returns></returns>
        private bool NaamBestaat(XmlElement element, string naam)
        {
            bool result = false;
            // Only ScenarioStart siblings under the same parent are checked. A detached element
            // has no parent element, so every name counts as free and it gets "<nieuw 1>".
            var row = element.ParentNode as XmlElement;
            if (row != null)
            {
                var projNodeList = row.SelectNodes("ScenarioStart");
                foreach (XmlNode curProjNode in projNodeList)
                {
                    //zichzelf niet meetellen
                    if ((object)element != (object)curProjNode)
                    {
                        string curNaam = XmlHelper.GetStringAttribute(curProjNode, "ProjectName");
                        // The loop does not break on a match; the flag simply stays true once
                        // Lib.IsGelijk has matched.
                        result = result || Lib.IsGelijk(naam, curNaam);
                    }
                }
            }
            return result;
        }
        private string GetProjectName(int nummer)
        {
            return "<nieuw " + nummer.ToString() + ">";
        }
        public static int _unknownCounter = 0;
        public static void Remove(DefScenaProject proj)
        {
            var el = proj._element;
            if (el != null)
            {
                var par = el.ParentNode;
                if (par != null)
                {
                    par.RemoveChild(el);
                }
            }

        }
        public static DefScenaProject AddProject(DefScenaWiz scenawiz)
        {
            DefScenaProject result = null;
            if (scenawiz != null)
            {
                var doc = DefScenaWiz.GetDocument(scenawiz);
                var el = doc.CreateElement("ScenarioStart");
                // The element is appended before the wrapper is built, so the constructor can see
                // its siblings and pick an unused "<nieuw N>" name.
                doc.DocumentElement.AppendChild(el);
                result = new DefScenaProject(el);
                // The wrapper is also added to the wizard's Projecten list. A null scenawiz
                // creates nothing and returns null.
                scenawiz.Projecten.Add(result);
            }
            return result;
        }
        #endregion
    }
}
