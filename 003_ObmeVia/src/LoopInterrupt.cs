namespace ObmeVia
{
    // class LoopInterrupt created 2021-02-21

    /// <summary>
    /// This is supposed to detect a fast loop resulting in start stop cycles without a real start of IxnoDex or app install
    /// </summary>
    public class LoopInterrupt
    {
        // StartValues
        public bool StartValueIsResponsive { get; private set; }
        public bool StartValueDidRestartItself { get; private set; }
        public string StartValueVersionMenu { get; private set; }
        public string StartVersionRootPackage { get; private set; }

        private LoopInterrupt(bool isResponsive, bool didRestartItself, string versionMenu, string versionRootPackage)
        {
            StartValueIsResponsive = isResponsive;
            StartValueDidRestartItself = didRestartItself;
            StartValueVersionMenu = versionMenu;
            StartVersionRootPackage = versionRootPackage;
        }

        /// <summary>
        ///  When restart optimizer detects that the app has restarted, it checks
        /// </summary>
        public bool IsInterrupt(string rootOnwijsDir, string menuExePath, bool isResponsive, bool didRestartItself)
        {
            // Both the first start and this restart must have been responsive and self-restarted;
            // only then are the versions compared.
            bool value = isResponsive & didRestartItself && StartValueIsResponsive && StartValueDidRestartItself;
            if (value)
            {
                string curMenuVersion = VersionHelper.GetFileVersion(menuExePath);
                // A different menu version or root package version means real progress was made,
                // so it is not treated as a loop.
                value = Lib.IsGelijk(StartValueVersionMenu, curMenuVersion);
                if (value)
                {
                    string curPackageVersion = XmlVersionFile.GetPackageVersion(rootOnwijsDir);
                    value = Lib.IsGelijk(StartVersionRootPackage, curPackageVersion);
                }
            }
            return value;
        }

        public static LoopInterrupt Create(string rootOnwijsDir, string menuExePath, bool isResponsive, bool didRestartItself)
        {
            string versionMenu = VersionHelper.GetFileVersion(menuExePath);
            string versionRootPackage = XmlVersionFile.GetPackageVersion(rootOnwijsDir);
            LoopInterrupt result = new LoopInterrupt(isResponsive, didRestartItself, versionMenu, versionRootPackage);
            return result;
        }

    }// class
}// ns
