using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace Obraro
{
    /// <summary>
    /// The activation check of the menu on the licence server: the e-mail and key that the
    /// activation window took are sent with this machine's serial, and the server's reply is
    /// handed back; the window accepts a reply that names the menu.
    /// </summary>
    public static class ServerCheck
    {
        public static string Email = "";
        public static string Key = "";

        /// <summary>
        /// The licence server's activation script; the code does not name it.
        /// </summary>
        public static string Url = "https://www.menuregistry.example/script/php/db_activate.php";

        public static string CheckInput()
        {
            return Send("check");
        }

        public static void RegisterActivation()
        {
            Send("register");
        }

        private static string Send(string action)
        {
            try
            {
                using (var wc = new WebClient())
                {
                    var formData = new NameValueCollection
                    {
                        { "action", action },
                        { "email", Email },
                        { "key", Key },
                        { "serial", CodeReader.GetSerial() }
                    };
                    return Encoding.UTF8.GetString(wc.UploadValues(IxnoDex.Utils.ServerUrl(Url), "POST", formData));
                }
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(8, " (" + action + ")", ex);
                return "";
            }
        }
    }

    public enum LicenseErrors
    {
        InternetError,
        ServerError,
        WebExceptionError,
        OtherError
    }
}
