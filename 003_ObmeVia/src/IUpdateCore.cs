/*
 * Contract for the core object that exposes the service tag, root, config and executable paths,
 * the debug and user windows, the bug reporter and logger, and commands to show windows or exit;
 * it extends IWisbaar, so it also supports cleanup.
 */
using System.Security.Cryptography.X509Certificates;
using System.Windows;

namespace ObmeVia {
	public interface IUpdateCore : IWisbaar {
        string RootOnwijsDirectory { get; }
        string ServiceTag { get; }
		string MonitorConfigPad { get; }
		string IxnoDexExePad { get; }
        bool IsManual { get; }
        bool IsMonitorLogging { get; }
        IDebugWindowMain DebugWindow { get; }
		UpdateWindowMain UserWindow { get; }
		BugReportWrapper BugReporter { get; }
		UpdateLogger Logger { get; }
        void ShowExitWindow();
        void ShowDebugWindow(bool isZichtbaar);
		void ShowUpdateWindow(bool isZichtbaar, XmlLanguageFile languageFile);
		void Exit();
    }
}
