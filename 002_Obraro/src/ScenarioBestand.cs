/*
 * Describes one resource file that a test scenario needs, and tracks where that file will actually
 * be taken from. The constructor you call makes the entry either a coloured placeholder or an
 * embedded resource, and that choice fixes BestandType. Source starts at PlaceHolder or Geen, and
 * the Set methods move it later, when a real source turns up in the input directory, a theme file
 * or the embedded resources. Each Set method except SetPlaceHolder also gives FileName the
 * extension of that source, while OrgFileName is kept, so the change can be detected and both
 * relative paths can be built. ScenarioDir holds a similar record for a whole directory.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.IO;

namespace Obraro
{
    public class ScenarioBestand
    {
        /// <summary>
        /// Set once by the constructor you call and never changed afterwards; GetEmbeddedDesc reads
        /// this, not Source.
        /// </summary>
        public enumScenarioBestandType BestandType { get; private set; }

        // De oorspronkelijke naam
        public string OrgFileName { get; private set; }
        // De huidige naam
        public string FileName { get; private set; }
        // De directory in de Resources directory van het testscenario
        public string DirName { get; private set; }
        // De eindpad in het themabestand
        public string ThemaEindPad { get; private set; }
        // De embedded resource path
        public string EmbeddedPad { get; private set; }
        // De omschrijving
        public string Omschrijving { get; private set; }
        // De kleur
        public System.Windows.Media.Color PlaceHolderColor { get; private set; }
        // De templates waar de externe bron persé gebruikt dienen te worden
        public List<string> TemplatesMetBestand { get; private set; }
        // De bron van het bestand
        public enumScenarioBestandSource Source { get; private set; }

        // Ligt het bestand in een themazip; Directory : ThemaNaam : Themabestand
        public string ThemaNaam { get; private set; }

        public ScenarioBestand(
            string fileName,
            string dirName,
            string themaPad,
            string oms,
            IEnumerable<string> templates,
            System.Windows.Media.Color placeHolderColor)
        {
            // In the placeholder variant there is no embedded path, and Source already points at
            // the placeholder, so IsPlaceHolder is true until a real source is set.
            this.BestandType = enumScenarioBestandType.PlaceHolder;
            this.OrgFileName = fileName;
            this.FileName = fileName;
            this.DirName = dirName;
            this.ThemaEindPad = themaPad;
            this.EmbeddedPad = string.Empty;
            this.Omschrijving = oms;
            this.PlaceHolderColor = placeHolderColor;
            // The templates are copied into a new list, so later changes to the caller's sequence
            // do not show here; a null templates argument makes AddRange throw.
            this.TemplatesMetBestand = new List<string>();
            this.TemplatesMetBestand.AddRange(templates);
            this.Source = enumScenarioBestandSource.PlaceHolder;
        }

        public ScenarioBestand(
           string fileName,
           string dirName,
           string themaPad,
           string embeddedPad,
           string oms,
           IEnumerable<string> templates)
        {
            this.BestandType = enumScenarioBestandType.EmbeddedResource;
            this.OrgFileName = fileName;
            this.FileName = fileName;
            this.DirName = dirName;
            this.ThemaEindPad = themaPad;
            this.EmbeddedPad = embeddedPad;
            this.Omschrijving = oms;
            // The embedded variant gets red as its placeholder colour and Source Geen, so none of
            // the Is* flags is true until a Set method runs.
            this.PlaceHolderColor = System.Windows.Media.Colors.Red;
            this.TemplatesMetBestand = new List<string>();
            this.TemplatesMetBestand.AddRange(templates);
            this.Source = enumScenarioBestandSource.Geen;
        }

        public bool IsInInputDir => (this.Source == enumScenarioBestandSource.InputDir);
        public bool IsInThemaFile => (this.Source == enumScenarioBestandSource.ThemaFile);
        public bool IsEmbeddedResource => (this.Source == enumScenarioBestandSource.EmbeddedResource);
        public bool IsPlaceHolder => (this.Source == enumScenarioBestandSource.PlaceHolder);
        public string RelFilePad=> Path.Combine(DirName, FileName);
        public string RelOrgFilePad => Path.Combine(DirName, OrgFileName);
        /// <summary>
        /// Based on BestandType rather than Source, so calling SetPlaceHolder on an embedded entry
        /// still gives the embedded text. A placeholder in red gives "Placeholder: #FFFF0000", and
        /// an embedded entry without a path gives "&lt;GEEN&gt;".
        /// </summary>
        public string GetEmbeddedDesc
        {
            get
            {
                var msg = string.Empty;
                if (BestandType == enumScenarioBestandType.PlaceHolder)
                {
                    msg = $"Placeholder: {PlaceHolderColor.ToString()}";
                }
                else if (BestandType == enumScenarioBestandType.EmbeddedResource)
                {
                    if (string.IsNullOrEmpty(EmbeddedPad))
                    {
                        msg = "<GEEN>";
                    }
                    else
                    {
                        msg = $"Embedded: {EmbeddedPad}";
                    }
                }

                return msg;
            }
        }

        public void SetInInputDir(string bronPad)
        {
            // An empty bronPad leaves both Source and FileName untouched.
            if (!string.IsNullOrEmpty(bronPad))
            {
                Source = enumScenarioBestandSource.InputDir;
                // Example: FileName "logo.png" with bronPad "C:\in\logo.jpg" becomes "logo.jpg",
                // while OrgFileName stays "logo.png".
                FileName = Path.ChangeExtension(FileName, Path.GetExtension(bronPad));
            }
        }

        public void SetInThemaFile(string themaPad, string themaNaam)
        {
            Source = enumScenarioBestandSource.ThemaFile;
            // ThemaNaam is set only here; for the other sources it keeps whatever it held before,
            // which is null if this method never ran.
            ThemaNaam = themaNaam;
            FileName = Path.ChangeExtension(FileName, Path.GetExtension(themaPad));
        }

        public void SetGebruikEmbeddedResource(string internalFileName)
        {
            Source = enumScenarioBestandSource.EmbeddedResource;
            FileName = Path.ChangeExtension(FileName, Path.GetExtension(internalFileName));
        }

        public void SetPlaceHolder()
        {
            // Only Source changes; FileName keeps any extension an earlier Set method gave it.
            Source = enumScenarioBestandSource.PlaceHolder;
        }

        public bool IsExtensieGewijzigd
        {
            get
            {
                var foundExt = Path.GetExtension(FileName);
                var orgExt = Path.GetExtension(OrgFileName);
                // True once a Set method has brought in a different extension, such as ".jpg"
                // against the original ".png", as judged by Lib.IsGelijk.
                return (!Lib.IsGelijk(foundExt, orgExt));
            }
        }
    }

    public class ScenarioDir
    {
        public string Naam { get; private set; }
        public string ThemaFileEindPad { get; private set; }
        public string InputDirEindPad { get; private set; }
        public List<string> InternalNames { get; set; }
        public List<System.Windows.Media.Color> PlaceHolderColors { get; set; }
        public enumScenarioBestandSource Source { get; set; }

        public ScenarioDir(
            string naam,
            string inputDirRelPad,
            string themaFileEindPad,
            IEnumerable<string> internalNames,
            IEnumerable<System.Windows.Media.Color> placeHolderKleuren)
        {
            Naam = naam;
            InputDirEindPad = inputDirRelPad;
            ThemaFileEindPad = themaFileEindPad;
            InternalNames = new List<string>();
            // A null sequence leaves its list empty instead of failing.
            if (internalNames!=null)
            {
                InternalNames.AddRange(internalNames);
            }
            PlaceHolderColors = new List<Color>();
            if  (placeHolderKleuren != null)
            {
                PlaceHolderColors.AddRange(placeHolderKleuren);
            }
            Source = enumScenarioBestandSource.Geen;
        }
    }
}
