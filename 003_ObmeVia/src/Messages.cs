/*
 * Defines the common base of the status messages, each of which supplies a default log line, and a
 * debug text message whose log line can start a new section and end with a line break.
 */
using System;

namespace ObmeVia
{
    #region BwStatus

    public abstract class BwStatusBase
    {
        public abstract string DefaultLogRegel { get; }
    }

    public class BwStatusDebugRegel : BwStatusBase
    {
        public string Tekst { get; private set; }

        public bool IsNewSection { get; private set; }

        public bool HasNewLine { get; private set; }

        public BwStatusDebugRegel(string regel, bool addNewLine, bool newSection)
        {
            Tekst = regel == null ? String.Empty : regel;
            IsNewSection = newSection;
            HasNewLine = addNewLine;
        }

        /// <summary>
        /// Adds a dashed separator line before the text for a new section, and appends a newline
        /// when HasNewLine is set unless the text already ends with one. For example, "x" with both
        /// flags gives the separator, a newline, x and a newline.
        /// </summary>
        public string LogRegel
        {
            get
            {
                string ret = Tekst;

                if (IsNewSection)
                {
                    ret = " - - - - - - - - - - - - - -" + Environment.NewLine + ret;
                }

                if (HasNewLine)
                {
                    ret = Lib.ForceerEinde(ret, Environment.NewLine);
                }

                return ret;
            }
        }

        public override string DefaultLogRegel { get { return LogRegel; } }
    }

    #endregion
}
