
/*
 * Holds one application entry of a menu tree as fixed values and renders it as a single line of
 * the tree's description. The static Create factory wraps the private constructor, so instances
 * come from it, and DataTableMenu.AddApp uses it. The base class adds the indentation and calls
 * GetDescLine with the entry's position among its siblings. The line combines a key description,
 * the executable and a registration-file status text.
 */
namespace ObmeVia
{
    public class DataTableApp : DataTableBase
    {
        /// <summary>
        /// Registration-file state; it selects the text GetRegFileStatusDesc appends to the line,
        /// and UpToDate appends nothing.
        /// </summary>
        public enumRegFileStatus AppRegFileStatus { get; private set; }
        public string AppCode { get; private set; }
        public string LanguageCode { get; private set; }
        public string AppVersion { get; private set; }
        public string RegSealCode { get; private set; }
        public string RegInvalidDesc { get; private set; }
        public string AppName { get; private set; }
        public string AppDir { get; private set; }
        public string ExeFileName { get; private set; }
        public string ExeVersion { get; private set; }
        public string CalcSealCode { get; private set; }

        /// <summary>
        /// Passes enumDirType.app to the base so the node is typed as an app; every setter is
        /// private, so the values set here stay fixed for the object's life.
        /// </summary>
        private DataTableApp(enumRegFileStatus appRegFileStatus,
                              string appCode, string languageCode, string appVersion,
                                 string appName, string appDir, string exeFileName, string exeVersion,
                                   string regSealCode, string regInvalidDesc, string calcSealCode):
            base(enumDirType.app)
        {
            this.AppRegFileStatus=appRegFileStatus;
            this.AppCode = appCode;
            this.LanguageCode = languageCode;
            this.AppVersion = appVersion;

            this.AppName = appName;
            this.RegSealCode = regSealCode;
            this.RegInvalidDesc = regInvalidDesc;

            this.AppDir = appDir;

            this.ExeFileName = exeFileName;
            this.ExeVersion = exeVersion;

            this.CalcSealCode = calcSealCode;
        }

        protected override string GetDescLine(int index)
        {
            // Index is zero-based, so the first child prints as A01; PadLeft only fills to two
            // digits, so index 9 gives A10 and index 99 gives A100. Example: index 0, AppName
            // Calc, code X, language NL, version 2, exe calc.exe, ExeVersion 1.0 and status
            // UpToDate give "A01) Calc [X, NL, 2] exe=calc.exe, ver=1.0".
            string line = "A" + (index + 1).ToString().PadLeft(2, '0') + ") " + this.AppName;
            line += " [" + GetSleutelDesc() + "]";
            // A missing executable name shows as a question mark, while a missing ExeVersion drops
            // the whole ver part.
            line += " exe=" + ((string.IsNullOrEmpty(this.ExeFileName) ? "?" : this.ExeFileName));
            line += (string.IsNullOrEmpty(this.ExeVersion) ? string.Empty : ", ver=" + this.ExeVersion);
            line += GetRegFileStatusDesc(AppRegFileStatus);
            return line;
        }

        /// <summary>
        /// Built from the same three values GetSleutelDesc shows, but combined by Utils.GetAppKey.
        /// </summary>
        public string AppKey { get { return Utils.GetAppKey(this.AppCode, this.LanguageCode, this.AppVersion); } }

        /// <summary>
        /// Returns an empty string for UpToDate, so a healthy entry's line ends after the
        /// executable part. Any other status yields ", " followed by a text that starts with its
        /// own space; Corrupt and Changed also append RegInvalidDesc.
        /// </summary>
        public string GetRegFileStatusDesc(enumRegFileStatus status)
        {
            string txt = string.Empty;

            switch (status)
            {
                case enumRegFileStatus.UpToDate:
                    break;
                default:
                    txt += ", ";
                    if (status == enumRegFileStatus.Corrupt)
                    {
                        txt += " reg-file corrupt: " + this.RegInvalidDesc;
                    }
                    else if (status == enumRegFileStatus.UpToDate)
                    {
                        txt += " reg-file up-to-date";
                    }
                    else if (status == enumRegFileStatus.Changed)
                    {
                        txt += " reg-file gewijzigd: " + this.RegInvalidDesc;
                    }
                    else if (status == enumRegFileStatus.NotFound)
                    {
                        txt += " reg-file niet gevonden.";
                    }
                    else if (status == enumRegFileStatus.SealBroken)
                    {
                        txt += " zegel reg-file verbroken.";
                    }
                    else if (status == enumRegFileStatus.MissingSealInfo)
                    {
                        txt += " zegel in reg-file ontbreekt.";
                    }
                    else if (status == enumRegFileStatus.Merge)
                    {
                        txt += " reg-file is tijdelijke merge-file.";
                    }
                    break;
            }
            return txt;
        }

        /// <summary>
        /// Identifies the app by code, language and version when AppCode is set; without an AppCode
        /// the directory is shown instead, as dir=...
        /// </summary>
        private string GetSleutelDesc()
        {
            string key = string.Empty;
            if (!string.IsNullOrEmpty(this.AppCode))
            {
                key = this.AppCode + ", " + this.LanguageCode + ", " + this.AppVersion;
            }
            else
            {
                key = "dir=" + this.AppDir;
            }
            return key;
        }

        public static DataTableApp Create(enumRegFileStatus appRegFileStatus,
                              string appCode, string languageCode, string appVersion,
                                 string appName, string appDir, string exeFileName, string exeVersion,
                                   string regSealCode, string regInvalidDesc, string calcSealCode)
        {
            return new DataTableApp(appRegFileStatus,
                                           appCode, languageCode, appVersion
                                        , appName, appDir, exeFileName, exeVersion
                                        , regSealCode, regInvalidDesc, calcSealCode);
        }
    }
}
