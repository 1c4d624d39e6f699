/*
 * Builds plain-text reports that compare a standard app snapshot tree with a reference one, using
 * a list of per-path snapshot differences. The analysis report joins four parts in a fixed order:
 * a header with one summary block per app, a count of seal breaches, a table of config-file hash
 * letters, and a block per changed file. A file counts as a breach only when it contributes to the
 * seal in its directory node and its two hashes differ. The smart-compare report summarises many
 * app pairs by match type instead. Each report is written to disk only while the shared flag's
 * CanContinue is true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
    public class AppCompare
    {
        /// <summary>
        /// Two-space indent before each label in the header lines; cW1 below is the width the
        /// labels are padded to, so the values line up in one column.
        /// </summary>
        private const string cM1 = "  ";
        private const int cW1 = 20;

        /// <summary>
        /// Does nothing unless both trees and the diff list are non-null. The flag must be
        /// non-null, since CanContinue is read after all text is built, and it decides whether the
        /// file is written at all.
        /// </summary>
        public static void CreateAnalyseFile(string rootAppPath, string releaseKeyRef, XElement rootNodeStd, XElement rootNodeRef, IEnumerable<SnapshotDiff> diffLijst, string onwijsRootDirectory, string resultPath, FlagBase flag)
        {
            if ((rootNodeStd != null) &&
                (rootNodeRef != null) &&
                (diffLijst != null))
            {
                string stdHeader = GetStandardHeader(rootNodeStd, rootNodeRef, onwijsRootDirectory);
                int aantalSealBreaches = CountSealBreaches(rootNodeStd, rootNodeRef, diffLijst, flag);
                string aantalSealBreachesLine = BreachCountLine(aantalSealBreaches);
                string summaryConfig = GetConfigAnlyseTekst(diffLijst);
                string summaryFiles = GetFileAnalyseTekst(rootNodeStd, rootNodeRef, diffLijst);
                string txt = (stdHeader +
                    Environment.NewLine +
                    Environment.NewLine +
                    aantalSealBreachesLine +
                    Environment.NewLine +
                    Environment.NewLine +
                    summaryConfig +
                    Environment.NewLine +
                    Environment.NewLine +
                    summaryFiles);
                if (flag.CanContinue)
                {
                    File.WriteAllText(resultPath, txt);
                }
            }
        }

        /// <summary>
        /// Returns the number of seal breaches found
        /// </summary>
        public static int CreateAnalyseFile(XElement rootNodeStd, XElement rootNodeRef, IEnumerable<SnapshotDiff> diffLijst, string onwijsRootDirectory, string resultPath, FlagBase flag)
        {
            int aantalSealBreaches = 0;
            if ((rootNodeStd != null) &&
                (rootNodeRef != null) &&
                (diffLijst != null))
            {
                string stdHeader = GetStandardHeader(rootNodeStd, rootNodeRef, onwijsRootDirectory);
                int sb = CountSealBreaches(rootNodeStd, rootNodeRef, diffLijst, flag);
                aantalSealBreaches = sb;
                string aantalSealBreachesLine = BreachCountLine(sb);
                string summaryConfig = GetConfigAnlyseTekst(diffLijst);
                string summaryFiles = GetFileAnalyseTekst(rootNodeStd, rootNodeRef, diffLijst);
                string txt = (stdHeader +
                    Environment.NewLine +
                    Environment.NewLine +
                    aantalSealBreachesLine +
                    Environment.NewLine +
                    Environment.NewLine +
                    summaryConfig +
                    Environment.NewLine +
                    Environment.NewLine +
                    summaryFiles);
                if (flag.CanContinue)
                {
                    File.WriteAllText(resultPath, txt);
                }
            }

            return aantalSealBreaches;
        }

        /// <summary>
        /// Compares the hashes as plain strings, so two null hashes count as equal and raise no
        /// conflict.
        /// </summary>
        private static bool ContainsSealConflict(SnapshotDiff diff)
        {
            bool result = false;
            if (diff != null)
            {
                result = (diff.StdHash != diff.RefHash);
            }
            return result;
        }

        /// <summary>
        /// For an ExpectedFileNotFound result, the lookup uses the reference tree and RefHash;
        /// every other result uses the standard tree and StdHash. SealCalculator then decides from
        /// the file name, the hash and the nearest directory node.
        /// </summary>
        private static bool ContributesToSeal(XElement appRootNodeStd, XElement appRootNodeRef, SnapshotDiff diff)
        {
            bool result = false;
            if (diff != null)
            {
                bool isRefOnly = (diff.CompareResult == enumSnapShotCompareResult.ExpectedFileNotFound);
                XElement appRootNode = (isRefOnly ? appRootNodeRef : appRootNodeStd);
                XElement dirNode = GetDirNodeFromFilePad(appRootNode, diff.Path);

                string fileHash = (isRefOnly ? diff.RefHash : diff.StdHash);
                string fileName = Path.GetFileName(diff.Path);

                result = SealCalculator.DoesContribute(fileName, fileHash, dirNode);

            }
            return result;
        }

        /// <summary>
        /// Example of "relFilePad": "Configuratie/whatsnew.txt"
        /// </summary>
        private static XElement GetDirNodeFromFilePad(XElement appRootNode, string relFilePad)
        {
            XElement result = null;
            if ((appRootNode != null) &&
                (!string.IsNullOrEmpty(relFilePad)))
            {
                XElement deepestDirElement = appRootNode;
                if (deepestDirElement != null)
                {
                    result = deepestDirElement;
                    // Segments are split on both '/' and '\'.
                    List<string> subDirList = Path.GetDirectoryName(relFilePad).Split('/', '\\').ToList();
                    while ((subDirList.Count() > 0) &&
                        (deepestDirElement != null))
                    {
                        string dirName = subDirList[0];
                        if (!string.IsNullOrEmpty(dirName))
                        {
                            string elementName = "Directory";
                            string attName = "Name";
                            deepestDirElement = deepestDirElement.Elements(elementName).FirstOrDefault(e => (string)e.Attribute(attName) == dirName);
                            if (deepestDirElement != null)
                            {
                                result = deepestDirElement;
                            }
                        }
                        else
                        {
                            // Setting the cursor to null ends the loop while keeping the last
                            // match in result.
                            deepestDirElement = null;
                        }
                        subDirList.RemoveAt(0);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each distinct file path is checked once, and only the first diff for that path is looked
        /// at, even if the list holds several diffs for it. AppReg.xml is left out, as matched by
        /// Lib.IsGelijk. The flag is not consulted here.
        /// </summary>
        private static int CountSealBreaches(XElement appRootNodeStd, XElement appRootNodeRef, IEnumerable<SnapshotDiff> diffLijst, FlagBase flag)
        {
            int aantal = 0;
            // Ordering by a constant key keeps the source order, because OrderBy is a stable sort;
            // the query is lazily re-run by the foreach below.
            IOrderedEnumerable<string> filePadLijst = diffLijst.Where(t => t.IsFile).Where(p => !Lib.IsGelijk(p.Path, "AppReg.xml")).Select(x => x.Path).Distinct().OrderBy(o => 0);

            foreach (string relPad in filePadLijst)
            {
                SnapshotDiff diff = diffLijst.FirstOrDefault(t => Lib.IsGelijk(t.Path, relPad));
                if (diff != null)
                {
                    if (ContributesToSeal(appRootNodeStd, appRootNodeRef, diff))
                    {
                        if (ContainsSealConflict(diff))
                        {
                            aantal += 1;
                        }
                    }
                }
            }

            return aantal;
        }

        /// <summary>
        /// The header is the tool line, the date line and the root-dir line, then the standard
        /// app's summary, then the reference app's summary, separated by blank lines.
        /// </summary>
        private static string GetStandardHeader(XElement rootAppNodeStd, XElement rootAppNodeRef, string rootOnwijsDirectory)
        {
            XElement snapShotNodeStd = SnapshotReader.GetSnapshotNode(rootAppNodeStd);
            XElement snapShotNodeRef = SnapshotReader.GetSnapshotNode(rootAppNodeRef);

            string clm1 = cM1;
            int clW1 = cW1;
            string text = ("App vergelijking." + Environment.NewLine);
            text += Environment.NewLine;
            text += (clm1 + "ObmeVia".PadRight(clW1) + "5.5.7.5" + Environment.NewLine);
            text += (clm1 + "Datum".PadRight(clW1) + Lib.GetDateTimeString() + Environment.NewLine);
            text += (clm1 + "RootOnwijsDir".PadRight(clW1) + rootOnwijsDirectory + Environment.NewLine);


            text += Environment.NewLine;
            text += GetAppSumText(rootAppNodeStd, rootOnwijsDirectory, false);
            text += Environment.NewLine;
            text += GetAppSumText(rootAppNodeRef, rootOnwijsDirectory, true);

            return text;
        }

        /// <summary>
        /// Returns an empty string when no app table can be built from the node. The registered
        /// seal code and the freshly calculated seal are printed on adjacent lines so they can be
        /// compared by eye.
        /// </summary>
        private static string GetAppSumText(XElement rootAppNode, string rootOnwijsDirectory, bool isRef)
        {
            string strResult = string.Empty;
            DataTableApp appInfo = SnapshotReader.CreateTableApp(rootAppNode);
            if (appInfo != null)
            {
                strResult += (isRef ? "Referentie:       " : "Applicatie:       ") + Lib.Kootjes(appInfo.AppName) + (string.IsNullOrEmpty(appInfo.AppKey) ? "" : " (" + appInfo.AppKey + ")") + Environment.NewLine;
                strResult += "Directory:        " + SnapshotReader.GetPathToDir(rootAppNode) + Environment.NewLine;
                strResult += "RegFile Seal:     " + appInfo.RegSealCode + Environment.NewLine;
                strResult += "Berekende Seal:   " + SealCalculator.CalcSeal(rootAppNode) + Environment.NewLine;
                strResult += "Ingepakt:         " + (SnapshotReader.IsIngepakt(rootAppNode) ? "ja" : "nee") + Environment.NewLine;
            }

            return strResult;
        }

        private static string BreachCountLine(int aantal)
        {
            string text = ("Aantal inbreuken op seal: " + aantal.ToString() + Environment.NewLine);
            return text;
        }

        /// <summary>
        /// Gives every distinct config-file hash a letter, so that equal contents show the same
        /// letter. The list takes reference hashes first, then standard hashes, without duplicates.
        /// For example, with ref hashes h1, h2 and std hashes h1, h3 the list is [h1, h2, h3]. The
        /// first file then shows "A A" (ref, std) and the second shows "B C".
        /// </summary>
        private static string GetConfigAnlyseTekst(IEnumerable<SnapshotDiff> diffLijst)
        {
            string result = string.Empty;
            if (diffLijst != null)
            {
                var configLijst = diffLijst.Select(x => x.Path).Where(t => SealCalculator.FileNameTypeIsConfig(t)).Distinct().OrderBy(o => 0);
                // The whole section, heading included, is left out when no path is a config type.
                if (configLijst.Count() > 0)
                {
                    result += "Config files: " + Environment.NewLine;
                    int maxConfigLen = configLijst.Max(t => t.Length);
                    IEnumerable<string> referenceHashes = diffLijst.Where(x => SealCalculator.FileNameTypeIsConfig(x.Path)).Select(t => t.RefHash);
                    IEnumerable<string> stdHashes = diffLijst.Where(x => SealCalculator.FileNameTypeIsConfig(x.Path)).Select(t => t.StdHash);

                    List<string> hashLijst = referenceHashes.Concat(stdHashes).Distinct().ToList();
                    foreach (string relPad in configLijst)
                    {
                        SnapshotDiff diff = diffLijst.FirstOrDefault(t => Lib.IsGelijk(t.Path, relPad));
                        if (diff != null)
                        {
                            string letterRef = GetHashLetter(hashLijst, diff.RefHash);
                            string letterStd = GetHashLetter(hashLijst, diff.StdHash);
                            // Paths are padded to the longest config path plus 3, and each letter
                            // sits in a 4-wide column, reference before standard. A missing hash
                            // prints as blank.
                            result += " " + relPad.PadRight(maxConfigLen + 3) + letterRef.PadRight(4) + letterStd.PadRight(4) + Environment.NewLine;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes one block per distinct file path, in source order and without AppReg.xml. The
        /// Codes line lists the compare result of every diff with that path. The Size, Hash and
        /// seal lines use only the first of those diffs, with the reference value before the
        /// standard value.
        /// </summary>
        private static string GetFileAnalyseTekst(XElement appRootNodeStd, XElement appRootNodeRef, IEnumerable<SnapshotDiff> diffLijst)
        {
            string result = string.Empty;
            IOrderedEnumerable<string> filePadLijst = diffLijst.Where(t => t.IsFile).Where(p => !Lib.IsGelijk(p.Path, "AppReg.xml")).Select(x => x.Path).Distinct().OrderBy(o => 0);

            foreach (string relPad in filePadLijst)
            {
                result += relPad + Environment.NewLine;
                IEnumerable<SnapshotDiff> diffList = diffLijst.Where(x => Lib.IsGelijk(x.Path, relPad));
                if (diffList.Count() > 0)
                {
                    result += "Codes: " + string.Join(",  ", diffList.Select(x => x.CompareResult.ToString())) + Environment.NewLine;
                }

                SnapshotDiff diff = diffLijst.FirstOrDefault(t => Lib.IsGelijk(t.Path, relPad));
                if (diff != null)
                {
                    result += "Size: " + Lib.Kootjes(diff.RefSize.ToString()) + ", " + Lib.Kootjes(diff.StdSize.ToString()) + Environment.NewLine;
                    result += "Hash: " + Lib.Kootjes(diff.RefHash) + ", " + Lib.Kootjes(diff.StdHash) + Environment.NewLine;
                    result += GetSealImpactText(appRootNodeStd, appRootNodeRef, diff) + Environment.NewLine;


                }
                result += Environment.NewLine;
            }

            return result;

        }

        /// <summary>
        /// Maps a list position to a capital letter starting at 'A' (char 65): index 0 is A, index
        /// 2 is C. Null, empty or unlisted hashes give an empty string.
        /// </summary>
        private static string GetHashLetter(List<string> hashLijst, string hash)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(hash))
            {
                int index = hashLijst.IndexOf(hash);
                if (index >= 0)
                {
                    result = ((char)(65 + index)).ToString();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns an empty string when the standard tree or the diff is null. The reference tree
        /// is passed through unchecked, because it is used only for ExpectedFileNotFound diffs.
        /// </summary>
        private static string GetSealImpactText(XElement appRootNodeStd, XElement appRootNodeRef, SnapshotDiff diff)
        {
            string result = string.Empty;
            if ((appRootNodeStd != null) && (diff != null))
            {
                bool sealContributes = ContributesToSeal(appRootNodeStd, appRootNodeRef, diff);
                if (sealContributes)
                {
                    result = "seal => draagt bij, " + (ContainsSealConflict(diff) ? "!CONFLICT!" : "ok");
                }
                else
                {
                    result = "seal => geen bijdrage";
                }
            }
            return result;
        }

        /// <summary>
        /// Writes nothing when the app list is null or empty. The request, both of its nodes as
        /// read by SnapshotReader, and the flag are dereferenced without checks. The sections
        /// follow in this order: header, source descriptions, counts, a count per match type, and a
        /// per-type listing of apps.
        /// </summary>
        public static void CreateSmartCompareFile(XmlSnapshotCompareRequest request, List<SnapshotAppDiff> appLijst, string onwijsRootDirectory, string resultPath, FlagBase flag)
        {
            if ((appLijst != null) &&
                (appLijst.Count() > 0))
            {
                string header = GetSmartCompareHeader(onwijsRootDirectory);

                string tellingen = string.Empty;
                tellingen += ("Tellingen: " + Environment.NewLine);
                // Distinct uses SnapshotAppDiff's own equality, so the snapshot and reference
                // counts can differ from the raw number of entries.
                tellingen += TellingRegel("Aantal applicaties in snapshot", appLijst.Where(x => (x.StdAppNode != null)).Distinct().Count());
                tellingen += TellingRegel("Aantal applicaties in referentie", appLijst.Where(x => (x.RefAppNode != null)).Distinct().Count());

                // An app counts as different when its BreachCount is above zero.
                tellingen += TellingRegel("Aantal applicaties met verschillen", appLijst.Where(x => (x.BreachCount > 0)).Count());

                string bronGegevens = string.Empty;
                bronGegevens += ("Bron gegevens:" + Environment.NewLine);
                bronGegevens += ("  Snapshot:   " + SnapshotReader.GetSourceDesc(request.SnapshotNode) + Environment.NewLine);
                bronGegevens += ("  Reference:  " + SnapshotReader.GetSourceDesc(request.ReferenceNode) + Environment.NewLine);

                string matchInfo = string.Empty;
                matchInfo += ("Matchen van applicaties:" + Environment.NewLine);


                string txtSoortOverzicht = string.Empty;

                // Every match type is listed in the count table, even those with zero apps. A
                // listing section is added only for types with at least one app.
                foreach (enumSmartCompareMatchType matchType in Enum.GetValues(typeof(enumSmartCompareMatchType)))
                {
                    IEnumerable<SnapshotAppDiff> matchLijst = appLijst.Where(x => (x.MatchType == matchType));
                    int aantal = matchLijst.Count();

                    matchInfo += (cM1 + matchType.ToString().PadRight(cW1) + aantal.ToString().PadLeft(4) + Environment.NewLine);

                    if (aantal > 0)
                    {
                        txtSoortOverzicht += (Environment.NewLine + matchType.ToString() + ":" + Environment.NewLine);
                        foreach (SnapshotAppDiff app in matchLijst)
                        {
                            string naam = app.Name;
                            string exe = app.ExeName;
                            // A zero breach count prints as four spaces, so only apps with
                            // breaches show a number in that column.
                            string aantalBreaches = (app.BreachCount == 0) ? "".PadLeft(4) : app.BreachCount.ToString().PadLeft(4);
                            // ExeName must be non-null here, because PadRight is called on it
                            // directly.
                            txtSoortOverzicht += (" " + app.AppDiffNum + "      " + (aantalBreaches) + "    " + exe.PadRight(cW1) + Lib.Kootjes(naam) + Environment.NewLine);
                        }
                    }
                }

                string txt = (header + Environment.NewLine +
                    bronGegevens + Environment.NewLine +
                    tellingen + Environment.NewLine +
                    matchInfo + Environment.NewLine +
                    txtSoortOverzicht
                    );

                if (flag.CanContinue)
                {
                    File.WriteAllText(resultPath, txt);
                }
            }
        }

        /// <summary>
        /// Pads the label to 35 characters and right-aligns the count in 4. For example, label
        /// "Aantal applicaties in snapshot" with 12 gives " Aantal applicaties in snapshot     :
        /// 12".
        /// </summary>
        private static string TellingRegel(string label, int aantal)
        {
            return (" " + label.PadRight(35) + ":" + aantal.ToString().PadLeft(4) + Environment.NewLine);
        }

        /// <summary>
        /// Uses the same label layout as the analysis header, with a different title and a trailing
        /// blank line.
        /// </summary>
        private static string GetSmartCompareHeader(string rootOnwijsDirectory)
        {
            string text = ("Smart Compare resultaat." + Environment.NewLine);
            text += Environment.NewLine;
            text += (cM1 + "ObmeVia".PadRight(cW1) + "5.5.7.5" + Environment.NewLine);
            text += (cM1 + "Datum".PadRight(cW1) + Lib.GetDateTimeString() + Environment.NewLine);
            text += (cM1 + "RootOnwijsDir".PadRight(cW1) + rootOnwijsDirectory + Environment.NewLine);
            text += Environment.NewLine;
            return text;
        }


    }
}
