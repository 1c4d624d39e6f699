/*
 * Reads and writes a MergeInstructions XML document in which each Application element, keyed by
 * ProductAppStatusID, may carry one MergeInstruction. That instruction holds the app code, country
 * code, version, name and target path. GetMergeInstructions turns these into AppMergeInstruction
 * objects. When a file is built, AddFileHeader and AddCatHeaderComment add explanatory comments
 * and AddApplication adds an Application node once per ID. AddOption then lists the candidate
 * options under that node and writes the MergeInstruction as a live element only when the match is
 * unambiguous, otherwise as a comment.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

namespace ObmeVia
{
	public class XmlAppMergeInstruction : XmlFileBase
	{
		#region Tags, Attributen en Waarden
		public const string ndRoot           = "MergeInstructions";

		public const string ndApplication    = "Application";
		public const string attFsAppName     = "Name";      //  String
        public const string attFsPackageID   = "PackageID"; //  String
		public const string attProductAppStatusID = "ProductAppStatusID";   //  Int

		public const string ndOption         = "Option";

		public const string ndMergeInstruction  = "MergeInstruction";
		public const string attOption        = "Option";    //  String
		public const string attAppCode       = "AppCode";   //  String
		public const string attAppCountryCode= "AppCountryCode";   //  String
		public const string attAppVersion    = "AppVersion"; //  String
		public const string attName          = "AppName";    //  String
		public const string attTargetPath = "TargetPath"; //  String

		#endregion Tags, Attributen en Waarden

        /// <summary>
        /// IDs of Application nodes added through this instance. IsNewID fills it, so it does not
        /// include Application nodes already present in a file that was read.
        /// </summary>
        private List<long> _productAppIDs = new List<long>();

		public XmlAppMergeInstruction(string filePath, XDocument doc)
			: base(filePath, doc)
		{ }


		public List<AppMergeInstruction> GetMergeInstructions()
		{
			List<AppMergeInstruction> instructionList = new List<AppMergeInstruction>();

			var appNodes = RootNode.Elements(ndApplication);
			foreach (var appNode in appNodes)
			{
				// An Application without a ProductAppStatusID attribute gets -1.
				int productAppStatusID = GetIntAttribute(appNode, attProductAppStatusID, -1);

				//  er is, hoogstens, een MergeInstruction
				XElement mergeInstructionNode = appNode.Element( ndMergeInstruction );
				// Element returns only the first MergeInstruction. Applications without one are
				// skipped, including those whose instruction AddOption wrote as a comment, because
				// comments are not elements.
				if (mergeInstructionNode != null)
				{
					string appCode     = GetStringAttribute(mergeInstructionNode, attAppCode, string.Empty);
					string countryCode = GetStringAttribute(mergeInstructionNode, attAppCountryCode, string.Empty);
					string appVersion  = GetStringAttribute(mergeInstructionNode, attAppVersion, string.Empty);
					string appName     = GetStringAttribute(mergeInstructionNode, attName, string.Empty);
					string targetPath  = GetStringAttribute(mergeInstructionNode, attTargetPath, string.Empty);

					AppMergeInstruction instruction = new AppMergeInstruction(productAppStatusID, appCode, countryCode, appVersion, appName, targetPath);
					instructionList.Add(instruction);
				}
			}

			return instructionList;
		}

        public int AppCount
        {
            // Counts distinct IDs registered by AddApplication in this instance. This includes an
            // ID for which the AppReg overload added no node because MergeInfo was null.
            get { return _productAppIDs.Count(); }
        }

        public void AddFileHeader(string releaseKey, int aantal)
        {
            if (this.RootNode != null)
            {
                // AddFirst puts the header comment before every existing child, so it stays at the
                // top even when called after applications were added.
                RootNode.AddFirst(new XComment(System.Environment.NewLine + GetMergeHeader(releaseKey, aantal) + System.Environment.NewLine));
            }
        }

        public void AddCatHeaderComment(string oms)
        {
            if (this.RootNode != null)
            {
                // Appended at the current end, so the comment separates the applications added
                // after it from those added before.
                RootNode.Add(new XComment(System.Environment.NewLine + oms + System.Environment.NewLine));
            }
        }

        /// <summary>
        /// Returns null when RootNode is null or the ID was already added. AddOption does nothing
        /// with a null node, so options passed with that result are dropped.
        /// </summary>
        public XElement AddApplication(AppMergeCandidate kandidaat)
        {
            XElement node = null;
            if (this.RootNode != null)
            {
                long prodAppID = kandidaat.ProductAppStatusID;
                if (IsNewID(prodAppID))
                {
                    node = new XElement(ndApplication);
                    SetStringAttribute(node, attFsPackageID, kandidaat.FsPackageID);
                    SetStringAttribute(node, attFsAppName, kandidaat.FsAppName);
                    SetStringAttribute(node, attProductAppStatusID, prodAppID.ToString());
                    RootNode.Add(node);
                }
            }
            return node;
        }

        public XElement AddApplication(AppReg appReg, IEnumerable<PackageInfo> packages)
        {
            XElement node = null;
            if (this.RootNode != null)
            {
                long prodAppID = appReg.ProductAppStatusID;

                // IsNewID runs first and records the ID even when MergeInfo is null, so a later
                // call with the same ID adds nothing.
                if (IsNewID(prodAppID) && appReg.MergeInfo != null)
                {
                    node = new XElement(ndApplication);
                    SetStringAttribute(node, attFsPackageID, appReg.FsPackageID);
                    SetStringAttribute(node, attFsAppName, appReg.FsAppName);
                    SetStringAttribute(node, attProductAppStatusID, prodAppID.ToString());
                    RootNode.Add(node);

                    // Unlike the candidate overload, this one writes the MergeInstruction directly
                    // as a live element. Its values come from MergeInfo, and its target path is
                    // resolved from packages.
                    string targetPath = appReg.GetRegFileTargetPath(packages);
                    MergedAppInfo mergedInfo = appReg.MergeInfo;
                    XElement mergeInstructieNode = new XElement(ndMergeInstruction);
                    SetStringAttribute(mergeInstructieNode, attAppCode, mergedInfo.AppCodeKeep);
                    SetStringAttribute(mergeInstructieNode, attAppCountryCode, mergedInfo.AppCountryCodeKeep);
                    SetStringAttribute(mergeInstructieNode, attAppVersion, mergedInfo.CurVersion);
                    SetStringAttribute(mergeInstructieNode, attName, mergedInfo.CurAppName);
                    SetStringAttribute(mergeInstructieNode, attTargetPath, targetPath);
                    node.Add(mergeInstructieNode);
                }
            }
            return node;
        }

        public void AddOption(XElement appNode, AppMergeCandidate kandidaat, AppMergeOption option, int nr, string targetPath)
        {
            if (appNode != null)
            {
                string matchDesc = AppMergeCandidate.GetMatchDesc(kandidaat, option);
                // Options are numbered only when there are several. With nr 2 the text starts " 2:
                // ", and with a single option it starts with two spaces.
                string pre = kandidaat.MergeOptions.Count() > 1 ? nr.ToString() + ": " : " ";

                string option100 = " " + pre + Lib.Kootjes(option.AppName) + " uit release " + option.ReleaseKey + ", " + matchDesc
                                      + ", Package(s): " + option.UseOfApp;

                XElement optionNode = new XElement(ndOption);
                optionNode.Value = option100;
                appNode.Add(optionNode);

                //  De MergeInstruction-uitsluiting vind plaats m.b.v de volgende criteria:
                //  1) er is een kandidaat, welke één Option heeft.
                //  2) de seal van beide, de option en kandidaat, is IDENTIEK.
                //  3) de GEVONDEN lokale naam is IDENTIEK met de naam van de exe,
                bool wordenIdentiek = (kandidaat.MergeOptions.Count() == 1) && AppMergeCandidate.IsSealMatch(kandidaat, option)
                                                && AppMergeCandidate.IsNameAndExeMatch(kandidaat, option);


                XElement node = new XElement(ndMergeInstruction);
                SetStringAttribute(node, attAppCode, option.AppCode);
                SetStringAttribute(node, attAppCountryCode, option.AppCountryCode);
                SetStringAttribute(node, attAppVersion, option.AppVersion);
                SetStringAttribute(node, attName, option.AppName);
                SetStringAttribute(node, attTargetPath, targetPath);
                // The markup is captured as text before the decision, so a commented instruction
                // holds exactly what a live element would.
                string nodeText = node.ToString();

                // The instruction becomes live only with exactly one option whose seal and
                // name/exe both match; GetMergeInstructions reads only such elements. Any other
                // case is stored as a comment, which the reader ignores until someone uncomments
                // it.
                if (wordenIdentiek)
                {
                    appNode.Add(node);
                }
                else
                {
                    appNode.Add(new XComment(nodeText));
                }
            }
        }

        #region IsNewID

        /// <summary>
        /// Registers the ID as a side effect, so it returns true only once per ID for the lifetime
        /// of this instance.
        /// </summary>
        private bool IsNewID(long id)
        {
            bool isnew = false;
            if (!_productAppIDs.Contains(id))
            {
                _productAppIDs.Add(id);
                isnew = true;
            }
            return isnew;
        }

        #endregion IsNewID


        private static string GetMergeHeader(string releaseKey, int aantal)
        {
            // Each line is indented by 11 spaces and its label padded to 16 characters, so the
            // values line up in the header comment.
            string txt = "           ";
            int pad = 16;
            string text100 = txt + "Release: ".PadRight(pad) + releaseKey;
            text100 = text100 + Environment.NewLine + txt + "Monitorversie:".PadRight(pad) + "5.5.7.5";
            text100 = text100 + Environment.NewLine + txt + "Datum:  ".PadRight(pad) + Lib.GetDateTimeString();
            text100 = text100 + Environment.NewLine + txt + "Aantal apps: ".PadRight(pad) + aantal.ToString();
            return text100;
        }

		public static XmlAppMergeInstruction Read(string path, IBugUnit bugUnit = null)
		{
			return DoRead<XmlAppMergeInstruction>(path, bugUnit); 
		}  
		public static XmlAppMergeInstruction Create(string filePath)
		{
			return DoCreateEmpty<XmlAppMergeInstruction>(ndRoot, filePath);
		}
	}
}
