/*
 * Runs a full-screen app launcher window. ShowFiles clears the previous item canvases and counts
 * the visible apps. On its first call it sorts or shuffles the apps and prepares the screen
 * widgets; on every call it picks a layout (grid, circle, random points, fixed layout or scroller)
 * that sizes AppBox and AppCanvas, then starts item creation. GetAniType and FindNewItem drive
 * idle animations by moving a random on-screen item onto the animation canvas. A configured
 * background app can be brought up behind a fade of BlockCanvas, and a timer returns to the menu
 * once none of its windows is normal or maximized. Shared fields such as iconSize, numRow,
 * _itemcount and the three parallel app lists tie these methods together, so _itemcount must be
 * set before any layout method runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Obraro;
using IxnoDex.Properties;

namespace IxnoDex;

public partial class Main : Window, IDisposable, IComponentConnector
{
	private void SetApplicationsDeactivated(string val = "1")
	{
		var directoryName = Path.GetDirectoryName(Utils.ConfigFilePath);
		WriteRegKey(directoryName, val);
	}

	public void ReCheckLicense()
	{
		var today = DateTime.Today;
		// Both sides are cut to whole days, so num is positive only when DateLastChecked lies
		// after today; for example, a date one day ahead gives 1 and triggers the send, while
		// today or any past date gives 0 or less and does nothing.
		var num = (DateLastChecked.Date - today.Date).Days;
		if (num > 0)
		{
			SendPackageData(null);
		}
	}

	private void ShowLicenseDate(string date, int ErrorType)
	{
		try
		{
			grdMessage.Visibility = Visibility.Collapsed;
			// Dates equal to strInfinite or ending in "99" leave the label unchanged, but the
			// message grid is collapsed in every case.
			if (date != strInfinite && !date.EndsWith("99"))
			{
				lblLicense.Content = lReader.GetTranslation("LicenseMessage") + date;
				// An ErrorType of 0 or above appends an asterisk to the shown date; -1 and below
				// show it plain.
				if (ErrorType > -1)
				{
					var content = lblLicense;
					content.Content += "*";
				}
			}
		}
		catch (Exception e)
		{
			BugReporter.ReportBug(994, e);
		}
	}

	/// <summary>
	/// Appends one line per call to ActivationLog.dat in the configuration directory, which
	/// File.AppendText creates if it is absent; failures are reported together with the path and
	/// are not thrown.
	/// </summary>
	private static void WriteActivationLog(string line)
	{
		var directoryName = Path.GetDirectoryName(Utils.ConfigFilePath);
		var text = Path.Combine(directoryName, "ActivationLog.dat");
		try
		{
			using var streamWriter = File.AppendText(text);
			streamWriter.WriteLine(line);
		}
		catch (Exception ex)
		{
			BugReporter.ReportBug(27, " (" + text + ")", ex);
		}
	}

	private void RemovePreLicenseContent()
	{
		if (config.SkipRemovePreLicenseContent)
		{
			return;
		}

		// Matches subdirectory names case-insensitively, so "PLC_x" and "plcData" are both
		// deleted; a failed delete is reported and the loop moves on to the next one.
		var directories = Directory.GetDirectories(Path.GetDirectoryName(Utils.ConfigFilePath));
		foreach (var text in directories)
		{
			var fileName = Path.GetFileName(text);
			if (fileName.ToLower().StartsWith("plc"))
			{
				try
				{
					Directory.Delete(text, true);
					Utils.menuChanged = true;
				}
				catch (Exception ex)
				{
					BugReporter.ReportBug(999, fileName, ex);
				}
			}
		}

		// menuChanged is a shared flag and may already be true from elsewhere; in either case the
		// app records IsRestarting, launches its own assembly again and shuts this instance down.
		if (Utils.menuChanged)
		{
			Properties.Settings.Default.IsRestarting = true;
			Properties.Settings.Default.Save();
			Process.Start(Application.ResourceAssembly.Location);
			Application.Current.Shutdown();
		}
	}

	private void SetMessageMargin()
	{
		var height = StopLogo1.ActualHeight;
		// The bars sit below the stop logo by its height, its bottom margin and StopLogoMargin;
		// for example 100 + 10 + 20 gives 130. A nonzero MessageMargin replaces that sum entirely.
		height += StopLogo1.Margin.Bottom + config.StopLogoMargin;
		if (config.MessageMargin != 0)
		{
			height = config.MessageMargin;
		}

		brdMessage1.Margin = brdMessage2.Margin = new Thickness(0.0, height, 0.0, height);
	}

	private void SetMessageWindow(Brush col)
	{
		try
		{
			if (Utils.CheckLocal())
			{
				brdMessage1.Opacity = brdMessage2.Opacity = 0.5;
			}

			// Every size is derived from screenWidth; for example, at 1920 each bar is 768 by 96
			// with corner radius 48 (fully rounded ends), the fonts are about 21.8 and 14.5, and
			// the close icons are 32.
			brdMessage1.Width = brdMessage2.Width = screenWidth / 2.5;
			brdMessage1.Height = brdMessage2.Height = screenWidth / 20.0;
			var halfHeight = brdMessage1.Height / 2.0;
			var radius = new CornerRadius(halfHeight, halfHeight, halfHeight, halfHeight);
			brdMessage1.CornerRadius = brdMessage2.CornerRadius = radius;
			brdMessage1.Background = brdMessage2.Background = col;
			SetMessageMargin();
			brdMessage1.VerticalAlignment = VerticalAlignment.Top;
			brdMessage2.VerticalAlignment = VerticalAlignment.Bottom;
			lblMessage1.VerticalAlignment = lblMessage2.VerticalAlignment = VerticalAlignment.Center;
			lblMessage1.Margin = lblMessage2.Margin = new Thickness(16.0, -8.0, brdMessage1.Height / 2.0, 8.0);
			lblMessage1b.Margin = lblMessage2b.Margin = new Thickness(16.0, 4.0, brdMessage1.Height / 2.0, 8.0);
			lblMessage1.FontSize = lblMessage2.FontSize = screenWidth / 88.0;
			lblMessage1b.FontSize = lblMessage2b.FontSize = screenWidth / 132.0;
			imgCloseMessage1.Height = imgCloseMessage1.Width = imgCloseMessage2.Width =
				imgCloseMessage2.Height = brdMessage1.Height / 3.0;
			if (config.AppModeIsUp)
			{
				brdMessage2.Visibility = Visibility.Collapsed;
			}

			grdMessage.Visibility = Visibility.Visible;
		}
		catch (Exception e)
		{
			BugReporter.ReportBug(994, e);
		}

		// Invoking an empty delegate at ContextIdle priority waits until pending layout and
		// rendering are done, so the bars are drawn before the caller continues.
		Dispatcher.Invoke((Action)delegate { }, DispatcherPriority.ContextIdle);
	}

	private void ImgCloseMessage_TouchDown(object sender, TouchEventArgs e)
	{
		grdMessage.Visibility = Visibility.Collapsed;
	}

	private void CreateGrid()
	{
		AppGrid.Background = Brushes.Transparent;
		numRow = config.NumRow;
		if (numRow == 0.0)
		{
			// Rows are chosen so the grid follows the screen's aspect ratio; for example, 12 items
			// on 1920x1080 give floor(sqrt(6.75)) = 2 rows, and the next line gives ceil(12/2) = 6
			// columns.
			numRow = Math.Floor(Math.Sqrt(_itemcount * screenHeight / screenWidth));
			if (numRow == 0.0)
			{
				numRow = 1.0;
			}
		}

		numCol = (int)Math.Ceiling(_itemcount / numRow);
		// Icons shrink only when the grid overflows relSize of the screen; for example, with
		// relSize 0.8, 2 rows and 6 columns of 300, the width 1800 exceeds 1536, so iconSize
		// becomes min(432, 256) = 256.
		if (iconSize * numRow > screenHeight * relSize || iconSize * numCol > screenWidth * relSize)
		{
			iconSize = Math.Min(screenHeight * relSize / numRow, screenWidth * relSize / numCol);
		}

		// These fixed sizes for one or two items are replaced at the end of the method by the
		// canvas size.
		if (_itemcount < 3)
		{
			AppBox.Width = 400 * _itemcount;
			AppBox.Height = 300 * _itemcount;
		}
		else
		{
			AppBox.Width = iconSize * Math.Ceiling(_itemcount / numRow);
			AppBox.Height = iconSize * Math.Ceiling(numRow);
		}

		AppCanvas.Height = numRow * iconSize + 2.0 * config.AppAreaPadding;
		AppCanvas.Width = Math.Ceiling(_itemcount / numRow) * iconSize + 2.0 * config.AppAreaPadding;
		// For rounded corners or icon shadows, a separate Border carries the background. It is
		// larger than AppCanvas by the corner radius and offset by half of it on each side, so the
		// rounding stays outside the icon area, and AppCanvas becomes transparent.
		if (config.AppAreaCornerRadius > 0.0 || config.IconShadow)
		{
			BorderCanvas.Children.Clear();
			AppBorder = new Border
			{
				Width = AppCanvas.Width + config.AppAreaCornerRadius,
				Height = AppCanvas.Height + config.AppAreaCornerRadius,
				Background = new SolidColorBrush(Utils.HexToColor(config.BackgroundColor)),
				BorderThickness = new Thickness(0.0),
				CornerRadius = new CornerRadius(config.AppAreaCornerRadius),
				Margin = new Thickness(-config.AppAreaCornerRadius / 2.0)
			};
			BorderCanvas.Children.Add(AppBorder);
			BorderCanvas.Visibility = Visibility.Visible;
			AppCanvas.Background = Brushes.Transparent;
		}

		AppBox.Width = AppCanvas.Width;
		AppBox.Height = AppCanvas.Height;
	}

	private void CreateEllipseGrid()
	{
		AppGrid.Background = Brushes.Transparent;
		// The circle canvas is a square CircleRelSize times the shorter screen side. Its
		// RotateTransform pivots on the centre, and it is kept in circleRotator so the whole
		// circle can be turned later.
		circleSize = Math.Min(screenWidth, screenHeight) * config.CircleRelSize;
		CircleCanvas.Width = circleSize;
		CircleCanvas.Height = circleSize;
		AppCanvas.Background = Brushes.Transparent;
		circleRotator = new RotateTransform
		{
			CenterX = circleSize / 2.0,
			CenterY = circleSize / 2.0,
			Angle = 0.0
		};
		CircleCanvas.RenderTransform = circleRotator;
	}

	private void CreateRandomPoints()
	{
		var areaWidth = screenWidth * config.RelAppAreaSize + config.AppAreaPadding * 2.0;
		var areaHeight = screenHeight * config.RelAppAreaSize + config.AppAreaPadding * 2.0;
		AppBox.Width = areaWidth;
		AppBox.Height = areaHeight;
		AppCanvas.Width = areaWidth;
		AppCanvas.Height = areaHeight;
		// The starting size is capped so that sqrt(count) icons fit across the area width.
		iconSize = Math.Min(config.IconSize, areaWidth / Math.Sqrt(_itemcount));
		var allPlaced = false;
		var failedPasses = 0;
		while (!allPlaced)
		{
			allPlaced = true;
			randomPoints = new List<Point>();
			// Half the icon diagonal is used as the edge margin, so an icon centred on the point
			// stays inside the area even when rotated.
			var edgeMargin = (int)(iconSize * Math.Sqrt(2.0) / 2.0);
			for (var i = 0; i < _itemcount; i++)
			{
				randomPoints.Add(new Point(0.0, 0.0));
				var placed = false;
				var tries = 0;
				// Each point gets up to 1000 random tries to keep at least iconSize times
				// RelIconDistance from every earlier point; a single point that fails restarts the
				// whole pass.
				while (!placed && tries < 1000)
				{
					placed = true;
					var x = randGen.Next(edgeMargin, (int)areaWidth - edgeMargin) + config.AppAreaPadding;
					var y = randGen.Next(edgeMargin, (int)areaHeight - edgeMargin) + config.AppAreaPadding;
					randomPoints[i] = new Point(x, y);
					for (var k = 0; k < i; k++)
					{
						if (Utils.GetDistance(randomPoints[k], randomPoints[i]) < iconSize * config.RelIconDistance)
						{
							placed = false;
						}
					}

					tries++;
				}

				if (!placed)
				{
					allPlaced = false;
					break;
				}
			}

			if (!allPlaced)
			{
				// Every second failed pass shrinks iconSize by 10 percent, so the loop ends only
				// once all points fit.
				failedPasses++;
				if (failedPasses > 1)
				{
					iconSize *= 0.9;
					failedPasses = 0;
				}
			}
		}

		// The final icon size is 1.5 times the size the spacing was checked against.
		iconSize *= 1.5;
		var centroidX = 0.0;
		var centroidY = 0.0;
		foreach (var point in randomPoints)
		{
			centroidX += point.X;
			centroidY += point.Y;
		}

		// The points are shifted so their centroid lands at the area centre, then moved by half an
		// icon so centres become top-left corners; for example, with width 1000, centroid x 450
		// and icon 100, x 450 becomes 450 + 500 - 450 - 50 = 450.
		centroidX /= randomPoints.Count;
		centroidY /= randomPoints.Count;
		for (var j = 0; j < randomPoints.Count; j++)
		{
			var left = randomPoints[j].X + areaWidth / 2.0 - centroidX - iconSize / 2.0;
			var top = randomPoints[j].Y + areaHeight / 2.0 - centroidY - iconSize / 2.0;
			randomPoints[j] = new Point(left, top);
		}
	}

	private void CreateLayout()
	{
		AppCanvas.Width = config.LayoutWidth;
		AppCanvas.Height = config.LayoutHeight;
		// Scales the fixed layout into relSize of the screen along its tighter dimension, keeping
		// its aspect ratio; for example, a 1000x1000 layout on 1920x1080 has 0.52 < 0.93, so it is
		// height-bound, and relSize 0.8 gives 864 by 864.
		if (AppCanvas.Width / screenWidth < AppCanvas.Height / screenHeight)
		{
			AppBox.Height = screenHeight * relSize;
			AppBox.Width = AppCanvas.Width * AppBox.Height / AppCanvas.Height;
		}
		else
		{
			AppBox.Width = screenWidth * relSize;
			AppBox.Height = AppCanvas.Height * AppBox.Width / AppCanvas.Width;
		}
	}

	private void ShowFiles()
	{
		// step records how far each guarded block got, and its value is included in the bug
		// reports.
		var step = 0;
		try
		{
			doAnimate = false;
			// Clears every running animation on the animated item before removing it;
			// AnimationCount never drops below zero.
			if (AnimationCount > 0)
			{
				AnimatedItem.BeginAnimation(RotateTransform.AngleProperty, null);
				AnimatedItem.BeginAnimation(FrameworkElement.WidthProperty, null);
				AnimatedItem.BeginAnimation(FrameworkElement.HeightProperty, null);
				AnimatedItem.img.BeginAnimation(FrameworkElement.WidthProperty, null);
				AnimatedItem.img.BeginAnimation(FrameworkElement.HeightProperty, null);
				AnimatedItem.BeginAnimation(Canvas.LeftProperty, null);
				AnimatedItem.BeginAnimation(Canvas.TopProperty, null);
				AnimatedItem.rT.BeginAnimation(RotateTransform.CenterXProperty, null);
				AnimatedItem.rT.BeginAnimation(RotateTransform.CenterYProperty, null);
				AnimatedItem.rT.BeginAnimation(RotateTransform.AngleProperty, null);
				step = 1;
				AppAniCanvas.Children.Clear();
				AppCanvas.Children.Remove(AnimatedItem);
				AnimationCount = Math.Max(AnimationCount - 1, 0);
			}
		}
		catch (Exception ex)
		{
			BugReporter.ReportBug(321, " [Step: " + step + "]", ex);
		}

		try
		{
			AppCanvas.Children.Clear();
			step = 2;
			if (itemList != null)
			{
				foreach (var menuItem in itemList)
				{
					menuItem.Children.Clear();
				}
			}

			step = 3;
			// This lets the cleared canvases render before the new items are built.
			Dispatcher.Invoke((Action)delegate { }, DispatcherPriority.ContextIdle);
		}
		catch (Exception ex2)
		{
			BugReporter.ReportBug(322, " [Step: " + step + "]", ex2);
		}

		try
		{
			// Hidden names are subtracted from the path count, so _itemcount can be smaller than
			// appPathList.Count, which is the value checked further down.
			_itemcount = appPathList.Count;
			foreach (var appName in appNameList)
			{
				if (config.IsAppHidden(appName))
				{
					_itemcount--;
				}
			}
		}
		catch (Exception ex3)
		{
			BugReporter.ReportBug(323, " [Step: " + step + "]", ex3);
		}

		try
		{
			// Sorting, shuffling and PrepareScreen happen only once, because PrepareScreen sets
			// screenPrepared; sorting takes precedence over shuffling.
			if (!screenPrepared)
			{
				if (config.SortItems)
				{
					SortApps();
				}
				else if (config.ShuffleItems)
				{
					ShuffleApps();
				}

				PrepareScreen();
			}
		}
		catch (Exception e)
		{
			BugReporter.ReportBug(325, e);
		}

		try
		{
			iconSize = config.IconSize;
			if (iconSize < 1.0)
			{
				iconSize = 300.0;
			}

			relSize = config.RelAppAreaSize;
			// "Empty" is resolved once and written back to config: a defined layout comes first,
			// then CircleLayout, then RandomPlaces, and otherwise "None", which falls to the grid.
			if (config.ScreenLayout == "Empty")
			{
				if (config.HasLayout())
				{
					config.ScreenLayout = "Layout";
				}
				else
				{
					if (config.ScreenLayout == "Layout")
					{
						config.ScreenLayout = "None";
					}

					if (config.CircleLayout)
					{
						config.ScreenLayout = "Circle";
					}
					else
					{
						config.ScreenLayout = config.RandomPlaces ? "Random" : "None";
					}
				}
			}

			// Any name not listed here, including "None", uses the grid; both scroller modes share
			// CreateScroller.
			switch (config.ScreenLayout)
			{
				case "Circle":
				{
					CreateEllipseGrid();
					break;
				}
				case "Layout":
				{
					CreateLayout();
					break;
				}
				case "Random":
				{
					CreateRandomPoints();
					break;
				}
				case "Scroller":
				{
					CreateScroller();
					break;
				}
				case "PageScroller":
				{
					CreateScroller();
					break;
				}
				default:
				{
					CreateGrid();
					break;
				}
			}
		}
		catch (Exception e2)
		{
			BugReporter.ReportBug(326, e2);
		}

		itemList = new List<MenuItem>();
		pIndex = 0;
		try
		{
			if (config.ScreenLayout == "Layout")
			{
				config.GetLayoutImages();
			}
		}
		catch (Exception e3)
		{
			BugReporter.ReportBug(327, e3);
		}

		// With no app paths, a read-only text box that ignores input shows the "NoApps"
		// translation; otherwise item creation starts at index 0.
		if (appPathList.Count == 0)
		{
			HideWait();
			var child = new TextBox
			{
				Background = new SolidColorBrush(Color.FromArgb((byte)SWP_SHOWWINDOW, 0, 0, 0)),
				Foreground = new SolidColorBrush(Color.FromArgb(192, byte.MaxValue, byte.MaxValue, byte.MaxValue)),
				FontFamily = new FontFamily("Segoe UI"),
				FontSize = 40.0,
				FontWeight = FontWeights.Bold,
				HorizontalContentAlignment = HorizontalAlignment.Center,
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Center,
				BorderBrush = Brushes.Transparent,
				IsReadOnly = true,
				IsHitTestVisible = false,
				Padding = new Thickness(40.0, 40.0, 40.0, 40.0),
				Text = Translate("NoApps")
			};
			grdMenuVersion.Children.Add(child);
			grdMenuVersion.Visibility = Visibility.Visible;
		}
		else
		{
			CreateItem(0);
		}
	}

	private void ShuffleApps()
	{
		var first = -1;
		var second = -1;
		try
		{
			// Makes Count times 10 random swaps and applies each swap to the name, path and icon
			// lists alike so their entries stay aligned; a pair with equal indexes changes
			// nothing.
			for (var i = 0; i < appNameList.Count * 10; i++)
			{
				first = randGen.Next(appNameList.Count);
				second = randGen.Next(appNameList.Count);
				var swap = appNameList[first];
				appNameList[first] = appNameList[second];
				appNameList[second] = swap;
				swap = appPathList[first];
				appPathList[first] = appPathList[second];
				appPathList[second] = swap;
				swap = appIconList[first];
				appIconList[first] = appIconList[second];
				appIconList[second] = swap;
			}
		}
		catch (Exception e)
		{
			BugReporter.ReportBug(324, first + " - " + second + " - " + appNameList.Count, e);
		}
	}

	private void SortApps()
	{
		var list = new List<string>();
		for (var i = 0; i < appNameList.Count; i++)
		{
			var displayName = Utils.GetDisplayName(appNameList[i]);
			// Each app becomes one '|'-joined string that starts with its display name, so sorting
			// the strings orders apps by display name; splitting them afterwards writes the three
			// lists back in that order.
			list.Add(displayName + "|" + appNameList[i] + "|" + appPathList[i] + "|" + appIconList[i]);
		}

		list.Sort();
		for (var j = 0; j < appNameList.Count; j++)
		{
			var array = list[j].Split('|');
			Console.WriteLine(array[0]);
			appNameList[j] = array[1];
			appPathList[j] = array[2];
			appIconList[j] = array[3];
		}
	}

	private void PrepareScreen()
	{
		// The flag is set first, so a failure in a later step does not make ShowFiles run the
		// preparation again.
		screenPrepared = true;
		if (config.ShowStopLogo)
		{
			AddStopLogo();
		}

		if (config.HasLayout())
		{
			PlaceLayoutItems();
		}

		if (config.VolumeVisible && AudioEnabled)
		{
			InitVolume();
		}

		if (config.WebEnabled)
		{
			InitWeb();
		}

		if (config.ModeVisible)
		{
			InitMode();
		}

		if (config.ShutDownVisible)
		{
			InitShutDown();
		}

		if (config.SwitchBackVisible)
		{
			InitBack();
		}

		if (config.InfoVisible)
		{
			InitInfo();
		}

		ShowVersionInfo();
		ShowDateInfo();
		ShowMenuName();
		ShowLogos();
		MirrorImages();
	}

	private void ShowVersionInfo()
	{
		try
		{
			var version = config.PackageVersion;
			// Missing parts are prefixed country first and ID second; for example, version "1.2"
			// with country "CC" and ID "ID" becomes "ID-CC-1.2".
			if (!version.Contains(config.PackageCountry))
			{
				version = config.PackageCountry + "-" + version;
			}

			if (!version.StartsWith(config.PackageID))
			{
				version = config.PackageID + "-" + version;
			}

			lblMenuVersion2.Content = lblMenuVersion1.Content = lblMenuVersion.Content = version;
			if (config.ThreeSixtyInterface)
			{
				lblMenuVersion2.Visibility = lblMessage2.Visibility = Visibility.Visible;
			}

			grdDate.Visibility = Visibility.Visible;
		}
		catch (Exception e)
		{
			BugReporter.ReportBug(334, e);
		}
	}

	private void ShowDateInfo()
	{
		var text = "";
		try
		{
			// The margin starts at 320 and loses 80 for each hidden mode, shutdown or switch-back
			// button, so it ends between 80 and 320.
			var dateMargin = 320;
			if (!config.ModeVisible)
			{
				dateMargin -= 80;
			}

			if (!config.ShutDownVisible)
			{
				dateMargin -= 80;
			}

			if (!config.SwitchBackVisible)
			{
				dateMargin -= 80;
			}

			lblDate1.Margin = lblDate2.Margin = new Thickness(dateMargin, 32.0, dateMargin, 32.0);
			if (config.ThreeSixtyInterface)
			{
				lblDate2.Visibility = Visibility.Visible;
			}

			FillDateInfo();
		}
		catch (Exception e)
		{
			BugReporter.ReportBug(337, text, e);
		}
	}

	public void FillDateInfo()
	{
		// When shown, the time comes before the date, separated by "  -  "; with ShowDate off,
		// both labels are blanked regardless of ShowTime.
		if (config.ShowDate)
		{
			var dateText = Utils.ParseDate(DateTime.Now);
			if (config.ShowTime)
			{
				dateText = Utils.ParseTime(DateTime.Now, false, config.ShowSeconds) + "  -  " + dateText;
			}

			lblDate2.Content = lblDate1.Content = dateText;
		}
		else
		{
			lblDate2.Content = lblDate1.Content = "";
		}
	}

	private void ShowCloseButtons()
	{
		// Without a config, the whole window becomes fully transparent.
		if (config == null)
		{
			Opacity = 0.0;
			return;
		}

		if (!config.CloseButtons)
		{
			return;
		}

		CloseButtonsLayer.Size = config.CloseButtonSize;
		var path = Path.Combine(Utils.GetCurrentPath(), "resources");
		var pathA = Path.Combine(path, "Sluit.png");
		var pathB = Path.Combine(path, "Sluit2.png");
		// Custom close images are applied only when both files exist in the resources folder;
		// otherwise the layer keeps its current images.
		if (File.Exists(pathA) && File.Exists(pathB))
		{
			var imgA = new BitmapImage(new Uri(pathA));
			var imgB = new BitmapImage(new Uri(pathB));
			CloseButtonsLayer.ImageSources(imgA, imgB);
		}

		CloseButtonsLayer.Visibility = Visibility.Visible;
	}

	public void RedrawScreen()
	{
		ShowDateInfo();
		ShowMenuName();
		InitShutDown();
		InitMode();
		InitInfo();
		InitVolume();
	}

	private void InitNewMenu()
	{
		appNameList = new List<string>();
		DoShowAppInstall();
	}

	private void ExportDefaultBackground()
	{
		ExportFile("background_default.jpg", "", false);
	}

	private void InitBackgroundApp()
	{
		// A named app without a path is looked up in the uninstall registry. The button then
		// appears if a name exists, or if only a path is set and that file exists.
		if (!string.IsNullOrWhiteSpace(config.BackgroundApp) && string.IsNullOrWhiteSpace(config.BackgroundAppPath))
		{
			config.BackgroundAppPath = GetInstallPath(config.BackgroundApp);
		}

		if (string.IsNullOrWhiteSpace(config.BackgroundAppPath) && string.IsNullOrWhiteSpace(config.BackgroundApp))
		{
			return;
		}

		if (string.IsNullOrWhiteSpace(config.BackgroundApp) && !File.Exists(config.BackgroundAppPath))
		{
			return;
		}

		imgBackApp.Visibility = Visibility.Visible;
	}

	private void ImgBackApp_PreviewTouchUp(object sender, TouchEventArgs e)
	{
		StartBackgroundApp();
	}

	private void ImgBackApp_PreviewMouseUp(object sender, MouseButtonEventArgs e)
	{
		StartBackgroundApp();
	}

	private void StartBackgroundApp()
	{
		try
		{
			// Fades BlockCanvas to 0.9 over 0.25 seconds and calls BGAppShow when the fade ends.
			Utils.FadeTo(BlockCanvas, 0.9, 0.25, BGAppShow);
		}
		catch (Exception e)
		{
			BugReporter.ReportBug(897, e);
		}
	}

	public void BGAppShow()
	{
		// Gives up topmost and hit testing so the other app can take input. A set path starts a
		// new process, and without one an already running process named BackgroundApp is brought
		// forward; either way the watch timer starts.
		mWindow.Topmost = false;
		IsHitTestVisible = false;
		doAnimate = false;
		var backgroundAppPath = config.BackgroundAppPath;
		if (!string.IsNullOrWhiteSpace(backgroundAppPath))
		{
			BGAppName = Path.GetFileNameWithoutExtension(backgroundAppPath);
			try
			{
				AppProc = Process.Start(backgroundAppPath);
			}
			catch (Exception ex)
			{
				BugReporter.ReportBug(985, backgroundAppPath, ex);
				// If the start fails, any running process with the file's base name is shown
				// instead.
				ShowBackgroundAppWindow();
			}
		}
		else
		{
			BGAppName = config.BackgroundApp;
			ShowBackgroundAppWindow();
		}

		appTicker = new DispatcherTimer
		{
			Interval = TimeSpan.FromSeconds(0.25)
		};
		appTicker.Tick += AppTicker_Tick;
		appTicker.Start();
	}

	private void ShowBackgroundAppWindow()
	{
		var processesByName = Process.GetProcessesByName(BGAppName);
		if (processesByName.Length != 0)
		{
			try
			{
				var index = 0;
				while (index < processesByName.Length)
				{
					var handle = processesByName[index].MainWindowHandle;
					var placement = GetPlacement(handle);
					var showState = placement.showCmd.ToString();
					// Only windows whose placement state is normal, maximized or minimized are
					// shown and brought to the foreground; without any matching process, a
					// translated warning names the app.
					if (showState is "Normal" or "Maximized" or "Minimized")
					{
						ShowWindow(handle, 1);
						SetForegroundWindow(handle);
					}

					index++;
					continue;
				}

				return;
			}
			catch (Exception e)
			{
				BugReporter.ReportBug(986, BGAppName, e);
				return;
			}
		}

		var translation = lReader.GetTranslation("BackgroundAppWarning");
		translation = translation.Replace("$$$", BGAppName);
		MessageBox.Show(translation);
	}

	/// <summary>
	/// Runs every 0.25 seconds. It keeps the app's normal or maximized windows in front and returns
	/// to the menu once none is, or once no process remains. Exceptions are ignored so the check
	/// simply repeats on the next tick.
	/// </summary>
	private void AppTicker_Tick(object sender, EventArgs e)
	{
		var processesByName = Process.GetProcessesByName(BGAppName);
		if (processesByName.Length != 0)
		{
			try
			{
				var noneShown = true;
				for (var i = 0; i < processesByName.Length; i++)
				{
					var handle = processesByName[i].MainWindowHandle;
					var placement = GetPlacement(handle);
					var showState = placement.showCmd.ToString();
					if (showState is "Normal" or "Maximized")
					{
						SetForegroundWindow(handle);
						noneShown = false;
					}
				}

				if (noneShown)
				{
					BGAppReturn();
					return;
				}

				return;
			}
			catch (Exception)
			{
				return;
			}
		}

		BGAppReturn();
	}

	private void StopBackgroundApp()
	{
		// Kills every process whose name matches BGAppName; a blank name kills nothing.
		if (string.IsNullOrWhiteSpace(BGAppName))
		{
			return;
		}

		var processesByName = Process.GetProcessesByName(BGAppName);
		for (var i = 0; i < processesByName.Length; i++)
		{
			processesByName[i].Kill();
		}
	}

	public void BGAppReturn()
	{
		Utils.FadeTo(BlockCanvas, 0.0, 0.25, BGAppHide);
	}

	public void BGAppHide()
	{
		// Undoes BGAppShow and restarts the idle animation; appTicker is created only in
		// BGAppShow, so this must follow it.
		appTicker.Stop();
		mWindow.Topmost = true;
		IsHitTestVisible = true;
		Activate();
		doAnimate = true;
		StartAnimation();
	}

	private static WINDOWPLACEMENT GetPlacement(IntPtr hwnd)
	{
		var result = default(WINDOWPLACEMENT);
		// GetWindowPlacement requires length to be set to the structure size before the call.
		result.length = Marshal.SizeOf(result);
		GetWindowPlacement(hwnd, ref result);
		return result;
	}

	public string GetInstallPath(string applicationName)
	{
		var keyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
		// Searches the native uninstall key first and then the WOW6432Node view; the result is the
		// InstallLocation of the first entry whose DisplayName matches exactly, or null.
		return FindApplicationPath(keyPath, applicationName) ??
		       FindApplicationPath(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall", applicationName);
	}

	private string FindApplicationPath(string keyPath, string applicationName)
	{
		var localMachine = Microsoft.Win32.Registry.LocalMachine;
		var registryKey = localMachine.OpenSubKey(keyPath);
		if (registryKey == null)
		{
			return null;
		}

		foreach (var subKeyName in registryKey.GetSubKeyNames())
		{
			var subKey = registryKey.OpenSubKey(subKeyName);
			var value = subKey.GetValue("DisplayName");
			if (value != null && value.ToString() == applicationName)
			{
				// A matching entry without an InstallLocation value gives null.
				return subKey.GetValue("InstallLocation")?.ToString();
			}
		}

		return null;
	}

	public void StartAnimation()
	{
		// Without apps nothing is animated, so no item is ever picked from an empty list.
		if (appPathList.Count == 0)
		{
			return;
		}

		var charmBar = FindWindowByCaption(IntPtr.Zero, "Charm Bar");
		SetWindowPos(charmBar, -1, 0, 0, 0, 0, 3U);
		NextAnimation();
	}

	public void NextAnimation()
	{
		switch (GetAniType())
		{
			case "Grow":
			case "Tilt":
			case "Jump":
				StartGrowAnimation();
				break;
			case "Video":
				StartVideoAnimation();
				break;
			case "Circle":
				StartCircleAnimation();
				break;
			case "Rotate":
				StartRotateAnimation();
				break;
		}

		// StartEmptyAnimation runs after every type, and it is the only start for a type not
		// listed.
		StartEmptyAnimation();
	}

	public string GetAniType()
	{
		var aniType = config.AnimationType;
		// CircleLayout forces "Circle"; "Rotate" becomes "Grow" when AppModeIsUp is set.
		if (config.CircleLayout)
		{
			aniType = "Circle";
		}

		if (aniType == "Rotate")
		{
			if (config.AppModeIsUp)
			{
				if (aniType != "Video")
				{
					aniType = "Grow";
				}
			}
			else if (aniType == "Grow")
			{
				aniType = "Rotate";
			}
		}

		return aniType;
	}

	public MenuItem FindNewItem()
	{
		Utils.StartupStatus = "Finding new idle item";
		var menuItem = curItem;
		try
		{
			var tries = 0;
			// Random picks repeat until one differs from curItem and is on screen, up to 1000
			// tries; after that curItem is returned again. The previous item goes back to
			// AppCanvas and the chosen one moves to AppAniCanvas.
			while (menuItem == curItem && tries < 1000)
			{
				var index = Utils.RandRange(0, itemList.Count);
				menuItem = itemList[index];
				if (!menuItem.OnScreen)
				{
					menuItem = curItem;
				}

				tries++;
			}

			try
			{
				if (curItem != null)
				{
					AppAniCanvas.Children.Remove(curItem);
					AppCanvas.Children.Add(curItem);
				}
			}
			catch (Exception e)
			{
				BugReporter.ReportBug(971, e);
			}

			try
			{
				AppCanvas.Children.Remove(menuItem);
				AppAniCanvas.Children.Add(menuItem);
			}
			catch (Exception e2)
			{
				BugReporter.ReportBug(972, e2);
			}

			curItem = menuItem;
		}
		catch (Exception e3)
		{
			BugReporter.ReportBug(974, "CurItem: " + curItem.img.Source + " - result: " + menuItem.img.Source, e3);
		}

		return menuItem;
	}
}
