/*
 * Builds the query info from the monitor config's credentials, host and upload URL. Without a
 * config it falls back to the default credentials of the current security context, a fixed host
 * and the default upload path. GetHttpsUrl joins a host and a URL path into an https address,
 * either directly or through a WebQueryInfo's host.
 */
using System.Net;

namespace ObmeVia {
    /// <summary>
    /// Holds the credentials, host and upload address used to build query URLs; Vernietig drops the
    /// credentials but keeps the host.
    /// </summary>
    public class WebQueryInfo : IWisbaar {
        private WebQueryInfo(ICredentials credentials, string lanvaTorHost, string uploadUpdateFileUrl) {
            Credentials = credentials;
            LanvaTorHost = lanvaTorHost;
            UploadUpdateFileUrl = uploadUpdateFileUrl;
        }

        public void Vernietig() {
            Credentials = null;
        }

        public ICredentials Credentials { get; private set; }

        public string LanvaTorHost { get; private set; }

        public string UploadUpdateFileUrl { get; private set; }

        public enumLanvaTorDb LanvaTorDB() {
            enumLanvaTorDb result = enumLanvaTorDb.Production;
            if (Lib.IsGelijk(LanvaTorHost, "www.statsserver.example")) {
                result = enumLanvaTorDb.Production;
            }
            return result;
        }

        //==================================== static ============================


        public static WebQueryInfo Create(XmlMonitorConfig config) {
            WebQueryInfo result = null;

            if (config != null) {
                result = new WebQueryInfo(config.GetNetworkCredentials(), config.HostLanvaTor, config.UploadUpdateFileUrl);
            }
            else {
                // A null config never gives null; the default query info is used instead.
                result = WebQueryInfo.CreateDefault();
            }

            return result;
        }

        public static WebQueryInfo CreateDefault() {
            return new WebQueryInfo(CredentialCache.DefaultCredentials, "www.statsserver.example", AppPars.Web.UrlPathUploadUpdateFile);
        }

        public static string GetHttpsUrl(string host, string urlPath) {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(host)) {
                if (!string.IsNullOrEmpty(urlPath)) {
                    result = host;

                    result = Lib.StripBegin(result, "/");
                    result = Lib.StripEnd(result, "/");

                    result = "https://" + result + "/" + Lib.StripBegin(urlPath, "/");
                }
            }
            return result;
        }

        public static string GetHttpsUrl(WebQueryInfo queryInfo, string urlPath) {
            string result = string.Empty;
            if (queryInfo != null) {
                // A null query info gives an empty URL rather than an exception.
                result = WebQueryInfo.GetHttpsUrl(queryInfo.LanvaTorHost, urlPath);
            }
            return result;
        }
    }
}
