/*
 * Static entry point for theme files: it packs an input directory into a data/index pair, unpacks
 * one, or produces and opens an HTML inventory. The two file names are built from the
 * application's WerkNaam, read from a MetaAppInfo that is created once on first use and then
 * cached. Start picks the work directory through GetThemaRootPad and dispatches on the requested
 * action; packing and unpacking are handed to FilePacker and FileUnPacker. GetThemaList derives
 * theme names from the relative paths of the pack's segments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obraro
{
    /************************************************************************************************************************/
    public static class ThemaFileManager
    {
        #region Constants
        /// <summary>
        /// Het mandatory bestand met de de themafile. Moet in de themafile aanwezig zijn.
        /// </summary>
        private const string cThemaFileName = "thema.dat";
        /// <summary>
        /// Het mandatory bestand met de indexfile.
        /// </summary>
        private const string cThemaIndexFileName = "themaindex.xml";
        public const string cReadMeFileName = "readme.txt";
        #endregion      
        #region Fields
        private static MetaAppInfo _appInfo;
        #endregion
        #region Properties
        public static string ThemaDataFileName
        {
            get
            {
                // MetaAppInfo is created lazily on first access and reused. For example, a
                // WerkNaam of "Obraro" gives "Obraro_thema.dat".
                if (_appInfo == null)
                {
                    _appInfo = MetaAppInfo.Create();
                }
                return _appInfo.WerkNaam + "_thema.dat";
            }
        }
        public static string ThemaIndexFileName
        {
            get
            {
                if (_appInfo == null)
                {
                    _appInfo = MetaAppInfo.Create();
                }
                return _appInfo.WerkNaam + "_themaindex.xml";
            }
        }
        #endregion
        #region Methods
        public static void Start(DefSettingThemaFile pars)
        {
            // The fallback work directory lies under StartupPars.OutPutDir, in a subfolder named
            // after the action, so each action uses its own folder.
            var werkDir = GetThemaRootPad(StartupPars.OutPutDir, pars.Actie);
            // An action value other than PakIn, PakUit or Documenteer does nothing.
            if (pars.Actie == enumThemaFileActie.PakIn)
            {
                CreateThemaFile(pars.InputDir, werkDir, pars.OverschrijfOutputDir, false);
            }
            else if (pars.Actie == enumThemaFileActie.PakUit)
            {
                UnpackThemaFile(pars.InputDir, werkDir, pars.OverschrijfOutputDir, true);
            }
            else if (pars.Actie == enumThemaFileActie.Documenteer)
            {
                var documenter = new ThemaFileInvent(pars.InputDir, werkDir);
                var dataPack = ThemaFileManager.CreateThemaDataPack(pars.InputDir);
                var docPad = documenter.CreateDocument(dataPack);
                // The generated HTML path goes to Process.Start so the report opens for the user.
                // A null data pack still produces a report made of notices.
                System.Diagnostics.Process.Start(docPad);
            }
        }
        public static string CreateThemaFile(string inputDir, string werkDir, bool overschrijfOutputDir, bool openLog)
        {
            string zipFile = string.Empty;
            // An empty work or input directory skips packing and returns an empty string, never
            // null.
            if (!string.IsNullOrEmpty(werkDir))
            {
                if (!string.IsNullOrEmpty(inputDir))
                {
                    //schrijf readme.txt naar temp-directory
                    var readMeFile = WriteReadMe();
                    // The readme file written to the temp folder is passed to FilePacker.Start, so
                    // each pack carries a note with the data file name and the time it was packed.
                    zipFile = FilePacker.Start(inputDir, werkDir, ThemaFileManager.ThemaDataFileName, ThemaFileManager.ThemaIndexFileName, false, readMeFile, overschrijfOutputDir, openLog);
                }
            }
            return zipFile;
        }
        public static string UnpackThemaFile(string inputDir, string werkDir, bool overschrijfOutputDir, bool openLog)
        {
            // Unlike CreateThemaFile, there are no empty-argument checks here; what happens with
            // empty input is up to FileUnPacker.Start.
            return FileUnPacker.Start(inputDir, werkDir, ThemaFileManager.ThemaDataFileName, ThemaFileManager.ThemaIndexFileName, false, overschrijfOutputDir, openLog);
        }
        private static string GetThemaRootPad(string outputDir, enumThemaFileActie actie)
        {
            string pad = outputDir;
            // The given outputDir is kept unless it is empty, does not exist, or equals the exe
            // directory. Each of these cases falls back to <OutPutDir>\themafile\<action>; for
            // example, action PakUit gives ...\themafile\PakUit, because an enum's ToString
            // returns its member name.
            if (string.IsNullOrEmpty(outputDir))
            {
                pad = Path.Combine(StartupPars.OutPutDir, "themafile", actie.ToString());
            }
            else if (!Directory.Exists(outputDir))
            {
                pad = Path.Combine(StartupPars.OutPutDir, "themafile", actie.ToString());
            }
            else if (Lib.IsGelijk(StartupPars.ExeDir, outputDir))
            {
                pad = Path.Combine(StartupPars.OutPutDir, "themafile", actie.ToString());
            }
            return pad;
        }
        public static DataPack CreateThemaDataPack(string inputDir)
        {
            DataPack result = null;
            if (!string.IsNullOrEmpty(inputDir))
            {
                result = DataPack.Create(inputDir, ThemaFileManager.ThemaDataFileName, ThemaFileManager.ThemaIndexFileName);
            }
            return result;
        }
        /// <summary>
        /// Returnt de lijst met thema's gegeven de themaPack en de scenarioNaam.
        /// </summary>
        /// <param name="themaFile"></param>
        /// <param name="scenarioName"></param>
        /// <returns></returns>
        public static List<string> GetThemaList(DataPack themaFile, string scenarioName)
        {
            //Retourneer lijst
            List<string> result = new List<string>();
            if(themaFile!=null)
            {
                // Relative paths are split on backslash only. For example, "Basis\Water\kaart.xml"
                // becomes ["Basis","Water","kaart.xml"].
                var a = themaFile.Segmenten.Select(x => x.RelPad).Select(p => p.Split('\\'));
                // At least three parts are required, so a file lying directly in a scenario
                // folder, such as "Basis\readme.txt", does not count as a theme.
                var b = a.Where(d => d.Length > 2);
                // When the first part matches scenarioName under Lib.IsGelijk, the second part is
                // the theme name. Distinct then collapses the many files of one theme into a
                // single entry.
                var c = b.Where(w => Lib.IsGelijk(w[0], scenarioName)).Select(x=>x[1]).Distinct();
                result.AddRange(c);
            }
            return result;
        }
        /// <summary>
        /// Returnt het relatieve bestandspad naar een thema.
        /// </summary>
        /// <param name="scenarioName"></param>
        /// <param name="themaName"></param>
        /// <param name="themaEindPad">Het relatieve pad binnen een thema.</param>
        /// <returns></returns>
        public static string GetRelThemaPad(string scenarioName, string themaName, string themaEindPad)
        {
            string relPad = string.Empty;
            // Returns an empty string if any part is empty. Otherwise the result is, for example,
            // "Basis\Water\kaart.xml".
            if(!string.IsNullOrEmpty(scenarioName) && !string.IsNullOrEmpty(themaName) && !string.IsNullOrEmpty(themaEindPad))
            {
                relPad = Path.Combine(scenarioName, themaName, themaEindPad);
            }
            return relPad;
        }
        /// <summary>
        /// Schrijf eenn readme.txt met een korte beschrijving van de inhoud van de themafile.
        /// </summary>
        /// <returns></returns>
        private static string WriteReadMe()
        {
            // Uses a fixed file name in the temp folder, so every call overwrites the previous
            // readme.
            var outputPad = Path.Combine(Path.GetTempPath(), ThemaFileManager.cReadMeFileName);
            var info = "Thema-file: " + ThemaFileManager.ThemaDataFileName + Environment.NewLine;
            info += "Ingepakt: " + DateTime.Now.ToShortDateString() + "  " + DateTime.Now.ToShortTimeString();
            File.WriteAllText(outputPad, info);
            return outputPad;
        }
        #endregion
    }
    /************************************************************************************************************************/
}
