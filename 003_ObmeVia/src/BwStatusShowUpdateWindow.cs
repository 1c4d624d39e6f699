/*
 * Status message that asks to show or hide the update window. It carries whether the update comes
 * from USB and which language file to use, and its default log line is empty.
 */
using System;

namespace ObmeVia
{
    public class BwStatusShowUpdateWindow : BwStatusBase
    {
        public bool IsVisible { get; private set; }

        public bool IsUSBupdate { get; private set; }

        public XmlLanguageFile LanguageFile { get; private set; }

        public BwStatusShowUpdateWindow(XmlLanguageFile languageFile, bool isVisible, bool isUSBupdate)
        {
            IsVisible = isVisible;
            IsUSBupdate = isUSBupdate;
            LanguageFile = languageFile;
        }

        public override string DefaultLogRegel { get { return String.Empty; } }
    }
}
