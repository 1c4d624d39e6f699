/*
 * Snapshots the current packages and the installed update names into lists owned by this status
 * object, and flags whether online information was included. It contributes no log line of its
 * own.
 */
using Obraro;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeVia
{
    public class BwStatusCurrentPackages : BwStatusBase
    {
        public bool ContainsOnlineInfo { get; private set; }
        public List<PackageInfo> Packages { get; private set; }
        public List<string> InstalledUpdates { get; private set; }

        public BwStatusCurrentPackages( IEnumerable<PackageInfo> packages, IEnumerable<string> installedUpdates, bool containsOnlineInfo)
		{
            ContainsOnlineInfo = containsOnlineInfo;
            // Copying into new lists keeps later changes to the caller's sequences out of this
            // object; a null sequence makes AddRange throw.
            Packages = new List<PackageInfo>();
            Packages.AddRange(packages);
            InstalledUpdates = new List<string>();
            InstalledUpdates.AddRange(installedUpdates);
        }

        public string InstalledUpdatesString()
        {
            // Puts each update name on its own line; an empty list gives an empty string.
            return string.Join(Environment.NewLine, InstalledUpdates.ToArray());
        }

        public override string DefaultLogRegel
        {
            get { return string.Empty; }
        }
    }
}
