/*
 * Computes seals, which are version-prefixed hash strings of the form "1|hash". A seal covers one
 * of three inputs: the contributing files of a snapshot directory tree, a set of app keys, or a
 * set of submenu names or package keys. For a directory, CalcSeal walks the tree recursively and
 * collects relative path to file hash for each file that DoesContribute admits. DoesContribute
 * forwards to the rule in _curContributeFunc, which skips redundant config copies and audio files
 * inside packed apps and otherwise applies the seal-mask list. The collected hashes are joined in
 * path order, hashed with Utils.CalcHashFromString and prefixed by DoComposeSeal. GetSealMethodNum
 * and GetSimpleSeal split such a seal back into its parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ObmeVia
{
    public class SealCalculator
    {
        /// <summary>
        /// The signature of a contribution rule. It receives the file name, the file's hash and the
        /// directory node that holds the file.
        /// </summary>
        public delegate bool fDoesContribute(string fileName, string hashCode, XElement dirNode);

        /// <summary>
        /// Written before the "|" in every seal DoComposeSeal builds. GetSealMethodNum reads it
        /// back.
        /// </summary>
        public static readonly int SealCalcVersionNum = 1;

        /// <summary>
        /// The lazily built mask list. It stays null until the first call of GetSealMaskConditions
        /// and is reused afterwards.
        /// </summary>
        private static List<SealMaskCondition> _sealMaskConditions = null;
        /// <summary>
        /// Selects the rule DoesContribute applies, and with it every seal computed from a
        /// directory.
        /// </summary>
        private static fDoesContribute _curContributeFunc = ContributesV1;

        /// <summary>
        /// The same checks as ContributesV1 without the audio skip. An empty name, an empty hash or
        /// a null directory never contributes.
        /// </summary>
        private static bool ContributesV0(string fileName, string hashCode, XElement curDirNode)
        {
            bool retval = false;
            if (!string.IsNullOrEmpty(fileName)
                && !string.IsNullOrEmpty(hashCode)
                && curDirNode != null)
            {
                if (SkipConfig(fileName, hashCode, curDirNode))
                {
                    // config is de eerste config-file (na sortering) met de juiste hashcode
                    retval = false;
                }
                else if (CalcMaskResult(fileName) == enumSealMaskResult.inclusief)
                {
                    // the file is included by seal-mask
                    retval = true;
                }
            }
            return retval;
        }

        /// <summary>
        /// Only names in AppPars.baseConfigFileNames are checked. The method scans
        /// AppPars.configFileNames in order. For every entry other than fileName, it compares that
        /// file's hash in the same directory with hashCode and stops at the first match. A matching
        /// copy means this file's content is already represented, so it is skipped.
        /// </summary>
        public static bool SkipConfig(string fileName, string hashCode, XElement curDirNode)
        {
            bool skipThis = false;
            if (Lib.LijstBevatString(AppPars.baseConfigFileNames, fileName))
            {
                // config is de eerste config-file (na sortering) met de juiste hashcode
                int curIndex = -1;
                while (!skipThis && curIndex < AppPars.configFileNames.Length - 1)
                {
                    curIndex++;
                    string curFilename = AppPars.configFileNames[curIndex];
                    if (!Lib.IsGelijk(curFilename, fileName))
                    {
                        // if preceding file equals hashcode; skip this file
                        skipThis = GetHashCode(curFilename, curDirNode) == hashCode;
                    }
                }
            }
            return skipThis;
        }

        /// <summary>
        /// The rules are tried in order and the first that applies decides: a duplicated config
        /// copy is excluded, then audio inside a packed app, and only then the seal masks decide. A
        /// mask result other than inclusief, including none, leaves the file out.
        /// </summary>
        private static bool ContributesV1(string fileName, string hashCode, XElement curDirNode)
        {
            bool retval = false;
            if (!string.IsNullOrEmpty(fileName)
                && !string.IsNullOrEmpty(hashCode)
                && curDirNode != null)
            {
                if (SkipConfig(fileName, hashCode, curDirNode))
                {
                    // config is de eerste config-file (na sortering) met de juiste hashcode
                    retval = false;
                }
                else if (SkipAudio(fileName, curDirNode))
                {
                    // skip individual audio-files in (audio-)backbone
                    retval = false;
                }
                else if (CalcMaskResult(fileName) == enumSealMaskResult.inclusief)
                {
                    // the file is included by seal-mask
                    retval = true;
                }
            }
            return retval;
        }

        /// <summary>
        /// True only for an audio extension whose surrounding app is packed.
        /// SnapshotReader.IsIngepakt works that out from the nearest app root above curDirNode and
        /// caches it there.
        /// </summary>
        private static bool SkipAudio(string fileName, XElement curDirNode)
        {
            bool retval = false;
            if (IsAudio(fileName))
            {
                retval = SnapshotReader.IsIngepakt(curDirNode);
            }
            return retval;
        }

        public static bool IsAudio(string fileName)
        {
            bool retval = false;
            if (!string.IsNullOrEmpty(fileName))
            {
                // Path.GetExtension keeps the leading dot, as in ".wav", so AppPars.cSealAudioExts
                // is compared against dotted extensions.
                string ext = System.IO.Path.GetExtension(fileName);
                retval = Lib.LijstBevatString(AppPars.cSealAudioExts, ext);
            }
            return retval;
        }

        /// <summary>
        /// Evaluates the masks in list order and returns the first result other than geen. Earlier
        /// masks therefore take precedence over later, broader ones. If no mask answers, the result
        /// is geen.
        /// </summary>
        public static enumSealMaskResult CalcMaskResult(string fileName)
        {
            enumSealMaskResult retval = enumSealMaskResult.geen;
            int curIndex = -1;
            List<SealMaskCondition> lConds = GetSealMaskConditions();
            while (retval == enumSealMaskResult.geen && curIndex < lConds.Count() - 1)
            {
                curIndex++;
                SealMaskCondition curCond = lConds[curIndex];
                retval = curCond.Eval(fileName);
            }
            return retval;
        }

        private static List<SealMaskCondition> GetSealMaskConditions()
        {
            if (_sealMaskConditions == null)
            {
                _sealMaskConditions = new List<SealMaskCondition>();
                // The order of this list matters because CalcMaskResult stops at the first mask
                // that gives a result. Empty segments between separators are skipped.
                string strSealMasks = "*.exe|resources.dat|!icon*.png|*.png|*.pnx|*.jfif|*.jpg|*.jpeg|*.jpx|*.mp3|*.mp4|*.wav|*.wmv|*.ttf|*config*.xml|data.xml|list.txt";
                string[] aMasks = strSealMasks.Split(new[] { '|' });
                foreach (string exMask in aMasks)
                {
                    if (!string.IsNullOrEmpty(exMask))
                    {
                        SealMaskCondition aMask = new SealMaskCondition(exMask);
                        _sealMaskConditions.Add(aMask);
                    }
                }
            }
            return _sealMaskConditions;
        }

        /// <summary>
        /// Every seal rule goes through this method, so changing _curContributeFunc changes all
        /// directory seals.
        /// </summary>
        public static bool DoesContribute(string fileName, string hashCode, XElement dirNode)
        {
            bool retval = _curContributeFunc(fileName, hashCode, dirNode);
            return retval;
        }

        /// <summary>
        /// Returns an empty string for a null node. Otherwise it always returns a composed seal,
        /// even for a tree with no contributing files; in that case the seal is the hash of an
        /// empty string.
        /// </summary>
        public static string CalcSeal(XElement curDirNode)
        {
            string retval = string.Empty;
            if (curDirNode != null)
            {
                string strSealMasks = "*.exe|resources.dat|!icon*.png|*.png|*.pnx|*.jfif|*.jpg|*.jpeg|*.jpx|*.mp3|*.mp4|*.wav|*.wmv|*.ttf|*config*.xml|data.xml|list.txt";
                string[] aWhiteMasks = strSealMasks.Split(new[] { '|' });

                Dictionary<string, string> hashDict = new Dictionary<string, string>();
                string curPad = string.Empty;
                // The path starts empty, so the collected keys begin with the name of curDirNode
                // itself, as in "App\sub\file.exe".
                DoCollectHashCodes(hashDict, curDirNode, curPad, aWhiteMasks);
                retval = HashCodesToSeal(hashDict);
            }
            return retval;
        }

        /// <summary>
        /// Reads the number before the first "|". For example, "1|abc" gives 1. A seal without "|"
        /// gives 0, as does a null or empty seal. A non-numeric prefix is passed to
        /// Lib.ConvertToInt with 0 as the second argument.
        /// </summary>
        public static int GetSealMethodNum(string seal)
        {
            int retval = 0;
            if (!string.IsNullOrEmpty(seal))
            {
                string[] aSeal = seal.Split(new[] { '|' });
                if (aSeal.Count() <= 1)
                {
                    retval = 0;
                }
                else
                {
                    retval = Lib.ConvertToInt(aSeal[0], 0);
                }
            }
            return retval;
        }

        /// <summary>
        /// Returns the part after the first "|". For example, "1|abc" gives "abc" and "1|a|b" gives
        /// "a". A seal without "|", or a null or empty one, is returned unchanged.
        /// </summary>
        public static string GetSimpleSeal(string seal)
        {
            string retval = seal;
            if (!string.IsNullOrEmpty(seal))
            {
                string[] aSeal = seal.Split(new[] { '|' });
                if (aSeal.Count() <= 1)
                {
                }
                else
                {
                    retval = aSeal[1];
                }
            }
            return retval;
        }

        /// <summary>
        /// The keys are sorted before they are joined without a separator, so the seal does not
        /// depend on input order. A null or empty input gives an empty string rather than a seal.
        /// </summary>
        public static string CalcAppSumSeal(IEnumerable<AppReg> regFiles)
        {
            // alle apps in naam-volgorde, bepaal een seal over alle application-keys.
            string retval = string.Empty;
            if (regFiles != null)
            {
                if (regFiles.Count() > 0)
                {
                    var qKeys = regFiles.Select(s => s.ApplicationKey).OrderBy(o => o);
                    string[] aKeys = qKeys.ToArray();
                    string tmp = string.Join("", aKeys);

                    retval = Utils.CalcHashFromString(tmp);
                    retval = DoComposeSeal(retval);
                }
            }
            return retval;
        }

        /// <summary>
        /// Sorts the names and joins them without a separator before hashing, so input order does
        /// not matter. An empty sequence gives an empty string.
        /// </summary>
        public static string CalcSubMenuSeal(IEnumerable<string> submenus)
        {
            // alle namen van submenu's in volgorde; bepaal een seal van alle submenu's.
            string retval = String.Empty;
            if (submenus.Count() > 0)
            {
                var qSub = submenus.OrderBy(o => o);
                string[] aSub = qSub.ToArray();
                string tmp = string.Join("", aSub);

                retval = Utils.CalcHashFromString(tmp);
                retval = DoComposeSeal(retval);
            }
            return retval;
        }

        /// <summary>
        /// Builds each package key from menu ID, language and version, then sorts, joins, hashes
        /// and composes the seal. An empty sequence gives an empty string.
        /// </summary>
        public static string CalcSubMenuSeal(IEnumerable<DataTableMenu> menuItems)
        {
            // alle name&version-keys van submenu's in volgorde; bepaal een seal van alle submenu's.
            string retval = String.Empty;
            if (menuItems.Count() > 0)
            {
                var qPak = menuItems.Select(x => PackageInfo.GetPackageKey(x.MenuID, x.MenuLang, x.MenuVersion)).OrderBy(s => s);
                string[] aPak = qPak.ToArray();
                string tmp = string.Join("", aPak);

                retval = Utils.CalcHashFromString(tmp);
                retval = DoComposeSeal(retval);
            }
            return retval;
        }

        /// <summary>
        /// Only the file-name part of the input is checked. It counts as config if it is listed in
        /// AppPars.configFileNames or starts with "config_" or "configfile_". For example,
        /// "C:\a\config_nl.xml" qualifies through its prefix.
        /// </summary>
        public static bool FileNameTypeIsConfig(string filePadOrName)
        {
            bool retval = false;
            if (!string.IsNullOrEmpty(filePadOrName))
            {
                string fileName = System.IO.Path.GetFileName(filePadOrName);
                retval = Lib.LijstBevatString(AppPars.configFileNames, fileName)
                         || Lib.BegintMet(fileName, "config_")
                         || Lib.BegintMet(fileName, "configfile_");
            }
            return retval;
        }

        /// <summary>
        /// Recursive walk. Each level extends the path with its own directory name, adds
        /// contributing files under that path, and then descends into the child directories with
        /// the extended path.
        /// </summary>
        private static void DoCollectHashCodes(Dictionary<string, string> hashDict, XElement curDirNode, string curPad, IEnumerable<string> fileMasks)
        {
            string curRoot;
            curRoot = SnapshotReader.GetDirName(curDirNode);
            string newPad = System.IO.Path.Combine(curPad, curRoot);

            // verzamel alle file-hashcodes van alle files die "binnen de seal" vallen.
            var qFiles = SnapshotReader.GetFileNodes(curDirNode);
            foreach (var curFile in qFiles)
            {
                string fileName = SnapshotReader.GetFileName(curFile);        // need for seal-mask comparison
                string hashCode = SnapshotReader.GetFileHash(curFile);

                if (DoesContribute(fileName, hashCode, curDirNode))
                {
                    string pathFile = System.IO.Path.Combine(newPad, fileName);
                    // Dictionary.Add throws on a duplicate key, so two contributing files that
                    // resolve to the same combined path abort the seal.
                    hashDict.Add(pathFile, hashCode);
                }
            }

            // roep recursief aan voor alle onderliggende directories.
            var qDirs = XmlSnapshotCompareRequest.GetDirNodes(curDirNode);
            foreach (var curDir in qDirs)
            {
                DoCollectHashCodes(hashDict, curDir, newPad, fileMasks);
            }
        }

        /// <summary>
        /// Finds the named file among the files directly in curDirNode and returns its hash. The
        /// result is empty when the file is absent.
        /// </summary>
        private static string GetHashCode(string fileName, XElement curDirNode)
        {
            string retval = string.Empty;
            XElement fileNd = SnapshotReader.GetFileNodeFromName(curDirNode, fileName);
            if (fileNd != null)
            {
                retval = SnapshotReader.GetFileHash(fileNd);
            }
            return retval;
        }

        /// <summary>
        /// The keys are sorted by path before their hashes are concatenated, so the seal does not
        /// depend on insertion order. The concatenated string is hashed once more and then prefixed
        /// with the version.
        /// </summary>
        private static string HashCodesToSeal(Dictionary<string, string> codes)
        {
            string tmpHash = String.Empty;

            // concateneer alle gevonden hash-codes.
            var qryKeys = codes.Keys.OrderBy(x => x);
            string[] aKeys = qryKeys.ToArray();

            foreach (string curKey in aKeys)
            {
                tmpHash += codes[curKey];
            }
            return DoComposeSeal(Utils.CalcHashFromString(tmpHash));
        }

        /// <summary>
        /// For example, a hash "ab12" becomes "1|ab12".
        /// </summary>
        private static string DoComposeSeal(string simpleSeal)
        {
            return SealCalcVersionNum.ToString() + "|" + simpleSeal;
        }
    }

}
