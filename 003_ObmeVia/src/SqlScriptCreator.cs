using System;
using System.Text;

namespace ObmeVia
{
    /// <summary>
    /// Writes the SQL scripts (MySQL) for the release database: the backbone of a snapshot, seal
    /// corrections, app restores and merges, and the closing and locking of a release. Values go
    /// into session variables first (SET @name = ...), so each statement reads them as parameters.
    /// </summary>
    public static class SqlScriptCreator
    {
        public static string BackBoneToSQL(XmlBackBoneFile backbone)
        {
            var root = backbone?.GetRootMenu();
            // With no backbone or no root menu the script is empty.
            if (root == null) return string.Empty;
            var sb = new StringBuilder();
            sb.AppendLine("# Backbone of snapshot " + backbone.FilePath);
            // service_tag and snapshot_date are set once and read by every INSERT that follows,
            // for menus and apps alike.
            sb.AppendLine(Set("service_tag", backbone.ServiceTag) + Set("snapshot_date", backbone.SnapShotDate));
            // The root menu gets an empty parent_menu_id.
            MenuToSQL(sb, root, string.Empty);
            return sb.ToString();
        }

        public static string SqlUpdateAppSealCode(long appID, string appCode)
        {
            // The long overload writes the number unquoted.
            return Set("app_id", appID) + Set("app_code", appCode) + "UPDATE sw_app SET app_code = @app_code WHERE app_id = @app_id;";
        }

        public static string SqlRestoreAppFromReg(string appCode, string countryCode, string appVersion, string appName, string sealCode, long releaseID)
        {
            return Set("app_code", appCode) + Set("country_code", countryCode) + Set("app_version", appVersion) + Set("app_name", appName)
                + Set("seal_code", sealCode) + Set("release_id", releaseID)
                + "INSERT INTO sw_app (app_code, country_code, app_version, app_name, seal_code, release_id) VALUES (@app_code, @country_code, @app_version, @app_name, @seal_code, @release_id);";
        }

        public static string SqlMergeApp(string appKey, string targetAppKey)
        {
            return Set("app_key", appKey) + Set("target_app_key", targetAppKey) + "CALL proc_sw_merge_app(@app_key, @target_app_key);";
        }

        /// <summary>
        /// Runs the body only while the release exists and is not locked yet.
        /// </summary>
        public static string SqlCheckReleaseForClosing(string body, string releaseKey)
        {
            // The body runs only when exactly one release with this key is still open
            // (date_release IS NULL). IF ... THEN is valid only inside a stored program, so this
            // goes into SqlSP.
            return Set("release_key", releaseKey) + Environment.NewLine
                + "IF (SELECT COUNT(*) FROM sw_release WHERE release_key = @release_key AND date_release IS NULL) = 1 THEN" + Environment.NewLine
                + body + Environment.NewLine
                + "END IF;";
        }

        public static string CreateHeaderLockRelease(string releaseKey)
        {
            return "# Complete and lock release " + releaseKey + " (" + Lib.GetDateTimeString() + ")" + Environment.NewLine;
        }

        /// <summary>
        /// Wraps the body in a stored procedure that is created, called once and dropped.
        /// </summary>
        public static string SqlSP(string name, string body)
        {
            var nl = Environment.NewLine;
            // DELIMITER // lets the semicolons inside the body end statements within the procedure
            // rather than end CREATE. DELIMITER is a command of the mysql client, not of the
            // server. Dropping first keeps a procedure left over from an earlier run from blocking
            // CREATE.
            return "DROP PROCEDURE IF EXISTS " + name + ";" + nl + "DELIMITER //" + nl
                + "CREATE PROCEDURE " + name + "()" + nl + "BEGIN" + nl + body + nl + "END //" + nl + "DELIMITER ;" + nl
                + "CALL " + name + "();" + nl + "DROP PROCEDURE " + name + ";";
        }

        public static string SqlUpdatePackageSealCode(string packageKey, string appSumSeal, string subMenuSeal)
        {
            return Set("package_key", packageKey) + Set("app_sum_seal", appSumSeal) + Set("sub_menu_seal", subMenuSeal)
                + "UPDATE sw_package SET app_sum_seal = @app_sum_seal, sub_menu_seal = @sub_menu_seal WHERE package_key = @package_key;";
        }

        public static string SqlCallUpdateCurApp(string releaseKey)
        {
            return Set("release_key", releaseKey) + "CALL proc_sw_update_cur_app(@release_key);" + Environment.NewLine;
        }

        public static string SqlCallLockRelease(string releaseKey)
        {
            return Set("release_key", releaseKey) + "CALL proc_sw_lock_release(@release_key);" + Environment.NewLine;
        }

        private static void MenuToSQL(StringBuilder sb, DataTableMenu menu, string parentMenuID)
        {
            // The variables are overwritten for every menu, so each INSERT must run right after
            // its own SETs, in script order.
            sb.AppendLine(Set("menu_id", menu.MenuID) + Set("parent_menu_id", parentMenuID) + Set("menu_name", menu.MenuName)
                + Set("language_code", menu.MenuLang) + Set("menu_version", menu.MenuVersion) + Set("sub_menu_seal", menu.GetSubMenuSeal()));
            sb.AppendLine("INSERT INTO sw_backbone_menu (service_tag, snapshot_date, menu_id, parent_menu_id, menu_name, language_code, menu_version, sub_menu_seal)"
                + " VALUES (@service_tag, @snapshot_date, @menu_id, @parent_menu_id, @menu_name, @language_code, @menu_version, @sub_menu_seal);");
            foreach (var app in menu.AppItems)
            {
                // The app's language_code overwrites the menu's; the next menu sets it again
                // before its own INSERT.
                sb.AppendLine(Set("app_code", app.AppCode) + Set("language_code", app.LanguageCode) + Set("app_version", app.AppVersion)
                    + Set("app_name", app.AppName) + Set("app_dir", app.AppDir) + Set("exe_file_name", app.ExeFileName) + Set("exe_version", app.ExeVersion)
                    + Set("reg_seal_code", app.RegSealCode) + Set("calc_seal_code", app.CalcSealCode) + Set("reg_file_status", app.AppRegFileStatus.ToString()));
                sb.AppendLine("INSERT INTO sw_backbone_app (service_tag, snapshot_date, menu_id, app_code, language_code, app_version, app_name, app_dir, exe_file_name, exe_version, reg_seal_code, calc_seal_code, reg_file_status)"
                    + " VALUES (@service_tag, @snapshot_date, @menu_id, @app_code, @language_code, @app_version, @app_name, @app_dir, @exe_file_name, @exe_version, @reg_seal_code, @calc_seal_code, @reg_file_status);");
            }
            // Sub menus come after the apps because each sub menu overwrites @menu_id; an app
            // written after them would get the sub menu's id.
            foreach (var sub in menu.MenuItems) MenuToSQL(sb, sub, menu.MenuID);
        }

        private static string Set(string name, long value)
        {
            return "SET @" + name + " = " + value + "; ";
        }

        /// <summary>
        /// A string value as a quoted MySQL literal: backslash and quote are escaped, null is NULL.
        /// </summary>
        private static string Set(string name, string value)
        {
            // Backslashes are doubled before quotes are escaped, otherwise the backslash added for
            // a quote would be doubled again. Example: it's gives 'it\'s', and a\b gives 'a\\b'.
            var literal = value == null ? "NULL" : "'" + value.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            return "SET @" + name + " = " + literal + "; ";
        }
    }
}
