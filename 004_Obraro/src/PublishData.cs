/*
 * Collects the report of one publish run: the check result, whether it counted no errors, the app
 * info for the log header, and the lines WriteLog writes. The constructor turns the check result
 * into a first status line, and Publish adds lines as it copies.
 */
using System.Collections.Generic;
using System.Windows;

namespace Obraro
{
    public class PublishData : IWisbaar
    {
        public CheckData CheckResults
        {
            get;
            private set;
        }

        /// <summary>
        /// True only when the check counted no Error-severity entries; stays false when no check
        /// ran.
        /// </summary>
        public bool CheckResultIsOk
        {
            get;
            private set;
        }

        public bool CheckResultIsMigreer
        {
            get;
            private set;
        }

        public MetaAppInfo AppInfo
        {
            get;
            private set;
        }

        public List<string> InfoLines = new List<string>();

        // CONSTRUCTOR
        public PublishData(CheckData data)
        {
            this.CheckResults = data;
            if (data == null)
            {
                this.AppInfo = MetaAppInfo.Create();
            }
            else
            {
                int telErrors = data.TelErrors(enumSeverity.Error.ToString());
                this.CheckResultIsOk = telErrors == 0;

                // Migration need takes priority: with both a migration need and errors, only the
                // migration line is written.
                if (data.MigratieNodig)
                {
                    this.InfoLines.Add("Versie van de config is niet compatible. Er moet een migratie uitgevoerd worden.");
                }
                else if (telErrors > 0)
                {
                    this.InfoLines.Add("Kan niet publiceren i.v.m. gevonden errors. Zie log-directory.");
                }
                else
                {
                    this.InfoLines.Add("Controle heeft geen errors opgeleverd.");
                }

                this.AppInfo = data.AppInfo;
            }
        }

        public bool IsChecked
        {
            get
            {
                return this.CheckResults != null;
            }
        }

        public bool HasCheckErrors
        {
            get
            {
                // False when no check ran, so WriteLog never passes a null result on for error
                // writing.
                return this.IsChecked && !this.CheckResultIsOk;
            }
        }

        public void Vernietig()
        {
            // Clears the app info; WriteLog reads AppInfo, so it should not run after this.
            this.AppInfo = null;
        }

        public void RegisterCopyingResources(string pad)
        {
            this.InfoLines.Add(string.Empty);
            this.InfoLines.Add("Copy resources from: " + pad);
        }

        public void RegisterInfoLine(string msg)
        {
            this.InfoLines.Add(msg);
        }
    }
}
