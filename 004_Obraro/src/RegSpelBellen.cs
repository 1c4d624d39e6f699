/*
 * Pairs a template SpelBelItem with required item keys and a start action. Each call to
 * CallStartFunction clones the template, attaches the callback and passes the clone to the action.
 */
namespace Obraro
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	public class RegSpelBellen : IWisbaar
	{
		public SpelBelItem Template
		{
			get;
			private set;
		}

		public string[] VereisteItemKeys { get; private set; }

		public Action<SpelBelItem> StartFunction { get; private set; }

		public RegSpelBellen(SpelBelItem template, string[] vereisteItemKeys, Action<SpelBelItem> function)
		{
			this.Template = template;
			this.VereisteItemKeys = vereisteItemKeys;
			this.StartFunction = function;
		}

		public void Vernietig()
		{
			Template = null;
			StartFunction = null;
		}

		public SpelBelItem CallStartFunction()
		{
			return CallStartFunction(null);
		}

		/// <summary>
		/// Returns null after Vernietig or when the template or function is missing. The clone gets
		/// its callback before the start function sees it.
		/// </summary>
		public SpelBelItem CallStartFunction(Action callBack)
		{
			SpelBelItem result = null;
			if (StartFunction != null)
			{
				if (Template != null)
				{
					result = Template.Clone();
					result.CallBackFunction = callBack;
					StartFunction(result);
				}
			}

			return result;
		}
	}
}
