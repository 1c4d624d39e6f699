/*
 * Parses query output made of item elements, each holding one row's fields as child elements, and
 * turns it into AppMergeCandidate objects. Each item's values go to AppMergeCandidate.Create
 * together with the shared result list. Once every item has been processed, each candidate's
 * options are pruned with RemoveUselessOptions and the list is returned. Create builds the
 * document from XML text rather than from a file.
 */
using System.Xml.Linq;
using System.Collections.Generic;

namespace ObmeVia
{
    /// <summary> 
    /// Parser voor de CA MediaSet source xml data (Monitor-resultaat van   qry.AppMergeCandidates)
    ///    vul method: AppMergeCandidate.Create(results, productAppStatusID, etc...)
    /// </summary>
	public class XmlQryAppMerge : XmlFileBase
	{
        /// <summary>
        /// The names below are child element names inside each item. Their values are read as
        /// element text, not as attributes.
        /// </summary>
        private const string ndItem = "item";

        private const string ndProductAppStatusID        = "product_app_status_id";
		private const string ndAppCode                   = "app_code";
		private const string ndAppCountryCode                = "country_code";
		private const string ndAppVersion                = "app_version";
		private const string ndFsPackageID               = "fs_package_id";
		private const string ndFsPackageCountryCode			 = "fs_package_country_code";
		private const string ndFsPackageVersion          = "fs_package_version";
		private const string ndUseOfApp                  = "use_of_app";
		private const string ndFsSealCode                = "fs_seal_code";
		private const string ndSealCode                  = "seal_code";
		private const string ndFSAppName                 = "fs_app_name";
		private const string ndAppName                   = "app_name";
		private const string ndFsAppExeName              = "fs_app_exe_name";
		private const string ndAppExeName                = "app_exe_name";
		private const string ndFsAppFolderName           = "fs_app_folder_name";
		private const string ndAppFolderName             = "app_folder_name";
		private const string ndReleaseKey                = "release_key";

		public XmlQryAppMerge(string filePath, XDocument doc)
			: base(filePath, doc)
		{}

        /// <summary>   stap 2 
        /// Genereert (via stap 1: AppMergeCandidate.Create) en retourneert       [   List&lt;AppMergeCandidate&gt; cx   ]</summary>
        public List<AppMergeCandidate> GetMergeCandidates()
        {
            List<AppMergeCandidate> cx = new List<AppMergeCandidate>();
            // A null RootNode yields an empty list, with no pruning pass.
            if (RootNode != null)
            {
                var nds = RootNode.Elements(ndItem);
                foreach (var nd in nds)
                {
                    // Create receives the list itself, so the results build up in cx. A missing
                    // product_app_status_id reads as -1, and every missing text field reads as an
                    // empty string.
                    AppMergeCandidate.Create(cx, GetLongElementValue(nd, ndProductAppStatusID, -1),
                                                          GetElementValue(nd, ndAppCode, string.Empty), GetElementValue(nd, ndAppCountryCode, string.Empty),
                                                          GetElementValue(nd, ndAppVersion, string.Empty),
                                                          GetElementValue(nd, ndFsPackageID, string.Empty), GetElementValue(nd, ndFsPackageCountryCode, string.Empty),
                                                          GetElementValue(nd, ndFsPackageVersion, string.Empty),
                                                          GetElementValue(nd, ndUseOfApp, string.Empty),
                                                          GetElementValue(nd, ndFsSealCode, string.Empty), GetElementValue(nd, ndSealCode, string.Empty), 
                                                          GetElementValue(nd, ndFSAppName, string.Empty), GetElementValue(nd, ndAppName, string.Empty),
                                                          GetElementValue(nd, ndFsAppExeName, string.Empty), GetElementValue(nd, ndAppExeName, string.Empty),
                                                          GetElementValue(nd, ndFsAppFolderName, string.Empty), GetElementValue(nd, ndAppFolderName, string.Empty),
                                                          GetElementValue(nd, ndReleaseKey, string.Empty)  );
                }
            }

            //  Verwijder de kandidaat-opties die naar verwachting tot issues/bugs zullen leiden.
            foreach(AppMergeCandidate kandidaat in cx)
            {
                // Pruning is a separate pass that runs after all items have gone through Create.
                kandidaat.RemoveUselessOptions();
            }
            return cx;
        }


		public static XmlQryAppMerge Create(string xml)
        {
            // Builds the document from XML text rather than from a file path.
            return DoCreateFromXml<XmlQryAppMerge>(xml, null);
		}
	}
}
