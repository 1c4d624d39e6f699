/*
 * Describes one available online update of a package by id, version and size. Create turns an XML
 * answer into one entry per item reported by XmlQryOnlineUpdateInfo and tags each entry with the
 * given package id. GetOnlineUpdates filters a list to one package and sorts it by version.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObmeVia
{
    public class OnlineUpdateInfo
    {
        public string PackageID { get; private set; }

        public string Version { get; private set; }

        public long Size { get; private set; }

        public OnlineUpdateInfo(string packageID, string version, long size)
        {
            this.PackageID = packageID;
            this.Version = version;
            this.Size = size;
        }

        /// <summary>
        /// Returns an empty list, not null, when no query object can be built from the XML.
        /// </summary>
        static public List<OnlineUpdateInfo> Create(
            string xml, string packageID)
        {
            var ret = new List<OnlineUpdateInfo>(); 

            XmlQryOnlineUpdateInfo onlineUpdateInfo =
                XmlQryOnlineUpdateInfo.Create(xml);

            if (onlineUpdateInfo != null)
            {
                int index = -1;

                while (index < onlineUpdateInfo.Count - 1)
                {
                    index++;

                    var version = onlineUpdateInfo.Version(index);
                    var size = onlineUpdateInfo.Size(index);

                    var item = new OnlineUpdateInfo(packageID, version, size);
                    ret.Add(item);
                }
            }

            return ret;
        }

        static public List<OnlineUpdateInfo> GetOnlineUpdates(
            IEnumerable<OnlineUpdateInfo> lijst,
            string packageID)
        {
            var ret = new List<OnlineUpdateInfo>();

            if (lijst != null)
            {
                // Matches the package id case-insensitively and sorts by System.Version, so 1.10
                // comes after 1.9. The query runs at AddRange, where a version string that does
                // not parse throws.
                var tmp =
                    from t in lijst.Where(x => Lib.IsGelijk(packageID, x.PackageID))
                    orderby new Version(t.Version)
                    select t;

                ret.AddRange(tmp);
            }

            return ret;
        }
    }
}
