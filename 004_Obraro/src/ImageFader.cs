using System;
using System.Windows;
using Microsoft.Surface.Presentation.Controls;
using System.Windows.Media;
using System.Windows.Controls;

namespace Obraro
	{
	/// <summary>
	/// Cross-fades an Image to a new source: a copy holding the old picture fades out above the
	/// original while the original fades in with the new source.
	/// </summary>
	public class ImageFader : AniItemBase, IWisbaar
		{
		/// <summary> Target opaciteit aan het einde van de animatie</summary>
		private double _targetOpacity;
		/// <summary> Start opaciteit vooraf aan de animatie</summary>
		private double _startOpacity;

		/// <summary> De bron van de nieuwe source.</summary>
		private ImageSource _src;

		/// <summary> Image waarvan we de opacity meeverhogen</summary>
		private Image _imgOverlay;
		/// <summary> De originele source</summary>
		private Image _imgOrg;

		private ImageFader(Image ctrl, ImageSource newSource, double newOpacity)
			{
			_imgOrg = ctrl;
			_imgOverlay = new Image();
			_src = newSource;
			_targetOpacity = newOpacity;
			}

		public override void Vernietig()
			{
			base.Vernietig();
			Lib.Controls.Remove(_imgOverlay);
			_imgOrg = null;
			_src = null;
			}

		public void Start(double duurInSec, Action callBack)
			{
			Start(0, duurInSec, callBack);
			}

		public void Start(double startTijd, double duurInSec, Action callBack)
			{
			// Read before the swap, because the overlay starts at this opacity.
			_startOpacity = _imgOrg.Opacity;

			Panel p = _imgOrg.Parent as Panel;
			if (p != null)
				{
				_imgOverlay.IsHitTestVisible = false;
				_imgOverlay.Stretch = _imgOrg.Stretch;
				_imgOverlay.Width = _imgOrg.Width;
				_imgOverlay.Height = _imgOrg.Height;
				int orgIndex = Panel.GetZIndex(_imgOrg);
				Panel.SetZIndex(_imgOrg, orgIndex);

				double ori = Lib.Controls.GetOrientation(_imgOrg);
				Point cntr = Lib.Controls.GetCenter(_imgOrg);
				Lib.Controls.SetOrientation(_imgOverlay, ori);
				Lib.Controls.SetCenter(_imgOverlay, cntr);
				_imgOverlay.Opacity = _startOpacity;

				// Without a Panel parent no overlay is added, and the picture simply fades in from
				// 0.
				p.Children.Add(_imgOverlay);
				}
			_imgOverlay.Source = _imgOrg.Source;
			_imgOrg.Source = _src;
			// The original starts invisible and is raised to the target opacity by Tick.
			_imgOrg.Opacity = 0;

			DoStart(startTijd, duurInSec, callBack);
			}

		protected override void PostTick(bool naturalEnd)
			{
			if (_imgOrg != null)
				{
				// Setting the final value here guarantees the exact target opacity even when the
				// last tick fell short of 1.
				_imgOrg.Opacity = _targetOpacity;
				}
			Lib.Controls.Remove(this._imgOverlay);
			}

		/// <summary> Methode die uitgevoerd wordt bij elke tik tijdens de animatie</summary>
		/// <param name="voortgang">Het aandeel in de gehele geplande tijd van de animatie die reeds is verstreken</param>
		/// <returns>uitkomst oproep stopanimatieevent. True = doorgaan met animatie, False = stop animatie</returns>
		public override bool Tick(double voortgang, double verstrekenTijd, bool laatsteTik)
			{
			if (_imgOverlay != null)
				{
				_imgOverlay.Opacity = _startOpacity * (1 - voortgang);
				// Both fade linearly, with no easing; at 0.5 each has half its own opacity.
				_imgOrg.Opacity = _targetOpacity * voortgang;
				}

			return base.Tick(voortgang, verstrekenTijd, laatsteTik);
			}

		#region static functions
		public static ImageFader Create(Image ctrl
						, ImageSource src
						, double newOpacity)
			{
			ImageFader imgFade = null;

			if (ctrl != null)
				{
				imgFade = new ImageFader(ctrl, src, newOpacity);
				}

			return imgFade;
			}

		public static ImageFader Start(Image ctrl
										, ImageSource src
										, double newOpacity
										, double startTijd
										, double tijdInSec)
			{
			ImageFader imgFade = null;

			if (ctrl != null)
				{
				imgFade = new ImageFader(ctrl, src, newOpacity);
				imgFade.Start(startTijd, tijdInSec, null);
				}

			return imgFade;
			}
		}
		#endregion static functions
	}
