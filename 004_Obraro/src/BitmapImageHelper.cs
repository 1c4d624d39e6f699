/*
 * Registers two attached properties that let a bitmap carry extra data, with extension methods to
 * set and read them: a string OrgPad that defaults to empty and a bool IsPlaceHolder that defaults
 * to false.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace Obraro
{
	public static class BitmapImageHelper
	{
		/// <summary>
		/// OrgPad is registered with BitmapImage as owner, and its setter only accepts a
		/// BitmapImage, while its getter reads from any BitmapSource.
		/// </summary>
		public static readonly DependencyProperty OrgPadProperty = DependencyProperty.RegisterAttached("OrgPad", typeof(string), typeof(BitmapImage), new FrameworkPropertyMetadata(""));

		public static void SetOrgPad(this BitmapImage element, string value)
		{
			element.SetValue(OrgPadProperty, value);
		}
		public static string GetOrgPad(this BitmapSource element)
		{
			return (string)element.GetValue(OrgPadProperty);
		}

		//-------------------IsPlaceHolder---------------------
		public static readonly DependencyProperty IsPlaceHolderProperty = DependencyProperty.RegisterAttached("IsPlaceHolder", typeof(bool), typeof(BitmapSource), new FrameworkPropertyMetadata(false));

		public static void SetIsPlaceHolder(this BitmapSource element, bool value)
		{
			element.SetValue(IsPlaceHolderProperty, value);
		}
		public static bool GetIsPlaceHolder(this BitmapSource element)
		{
			return (bool)element.GetValue(IsPlaceHolderProperty);
		}

	}
}
