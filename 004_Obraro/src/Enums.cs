/*
 * Declares the three enumXmlType values and a set of delegate types that pass a VoorwerpMISANOR,
 * ScatterViewItem, FrameworkElement, IActionItem or object, or that return a Point or a double.
 */
using System.Windows;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
	#region Enumerations

	/// <summary>
	/// No values are given, so Config is 0, Settings 1 and Verrijker 2.
	/// </summary>
	public enum enumXmlType
	{
		Config,
		Settings,
		Verrijker
	}

	#endregion Enumerations

	#region delegates

	public delegate void fKnopIngedrukt(VoorwerpMISANOR sender, bool triggerIsTeller);
	public delegate void fProcessFunction(double value, ScatterViewItem misanor);
	public delegate void fProcessFunctionElement(double value, FrameworkElement element);
	public delegate Point fGetPunt();
	public delegate void fActieVoltooid(IActionItem item);
	public delegate void fSingleAction(object arg);
	public delegate double fInterneMaat(double tekenBreedte, double hw);

	#endregion delegates

}
