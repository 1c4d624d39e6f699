/*
 * Tears down collections of UI items. Each item that is a control is taken out through
 * Lib.Controls.Remove, each item that implements IWisbaar is told to Vernietig, and the collection
 * ends empty. The list and array versions return null, so a caller can write x = x.RuimopLijst()
 * to drop its own reference in the same step.
 */
using System.Collections.Generic;
using System.Windows;
using System.Linq;

namespace Obraro
{
	public static class Wisser
	{
		public static List<T> RuimopLijst<T>(this List<T> lijst)
		{
			if (lijst != null)
			{
				while (lijst.Count > 0)
				{
					T item = lijst[0];
					try
					{
						Lib.Controls.Remove(item as FrameworkElement);

						if (item is IWisbaar)
						{
							((IWisbaar)item).Vernietig();
						}
					}
					catch { }
					// The Contains check allows for the item having already left the list during
					// teardown; errors from that teardown are swallowed so the loop goes on.
					if (lijst.Contains(item))
					{
						lijst.Remove(item);
					}
				}
			}
			return null;
		}

		public static T[] RuimopLijst<T>(this T[] lijst)
		{
			if (lijst != null)
			{
				int i = lijst.Length;
				while (i > 0)
				{
					i = i - 1;
					T item = lijst[i];
					try
					{
						if (item is IWisbaar)
						{
							((IWisbaar)item).Vernietig();
						}
					}
					catch { }
					// The array keeps its length, with each slot set to the default value.
					lijst[i] = default(T);
				}
			}
			return null;
		}
		public static void RuimopDictionairy<Tkey, Tvalue>(Dictionary<Tkey, Tvalue> lijst) where Tvalue : class
		{
			while (lijst.Count > 0)
			{
				Tkey key = lijst.Keys.First();
				Tvalue item = lijst[key];
				// The entry leaves the dictionary before its teardown, and exceptions here are not
				// caught, so they stop the loop.
				lijst.Remove(key);
				FrameworkElement fw = item as FrameworkElement;
				if (fw != null)
				{
					Lib.Controls.Remove(fw);
				}
				IWisbaar wsbr = item as IWisbaar;
				if (wsbr != null)
				{
					wsbr.Vernietig();
				}
			}
		}
		public static List<T> WisControlLijst<T>(List<T> lijst) where T: FrameworkElement
		{
			if (lijst != null)
			{
				while (lijst.Count > 0)
				{
					T item = lijst[0];
					Lib.Controls.Remove(item);
					lijst.RemoveAt(0);
				}
			}
			return null;
		}

		public static T RuimOp<T>(this T item) where T: class, IWisbaar
		{
			if (item != null)
			{
				if (item != null)
				{
					item.Vernietig();
				}
			}
			return default(T);
		}


	}
}
