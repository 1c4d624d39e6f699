using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Obraro
{
	/// <summary>
	/// One particle. It moves from the start radius to the end radius over its own duration, driven
	/// by the shared clock.
	/// </summary>
	public class BelItem : System.Windows.Controls.Image
	{
		//Private Variabelen
		//--------------------------------------------------------------------------
		private double _prevTick; //Mechanisme is niet gelijk aan dat van WachtTicker en/of AniItem!
		private double _verstrekenTijd=0;
		private double _duur=0;
		private double _startTijd=0;

		//Locatie
		//--------------------------------------------------------------------------
		private Point _startPunt;
		private double _startOrientatie;
		private double _centerX = 0;
		private double _centerY = 0;

		//Verplaatsing
		//--------------------------------------------------------------------------
		private Vector _verplaatsing;

		//Rotatie
		//--------------------------------------------------------------------------
		private double _rotatieHoek;
		private double _rotatieBeperking;

		//Breedte/Hoogte
		//--------------------------------------------------------------------------
		private double _curBreedte = 0;
		private double _curHoogte = 0;
		//
		private double _startBreedte = 0;
		private double _startHoogte = 0;
		//
		private double _groeiBreedte = 0;
		private double _groeiHoogte = 0;

		//=============================================================================================
		public BelItem(
			BelAnimatieKlok klok,
			double startTijd,
			double duur, //in sec
			Vector richting, //is genormaliseerd
			Canvas animatieLaag, //Wordt niet gebruikt in de bel, wel de parent
			BitmapImage img,
			Point startingPoint,
			double startingOrientation,
			double startBreedte,
			double startHoogte,
			double breedte,
			double hoogte,
			double startAfstand, //in Div
			double afstand, //in Div
			double rotatieHoek,
			double rotatieBeperking,
			double groeiBreedte, //in Div
			double groeiHoogte //in Div
			)
		{
			//Eerste als-niet regelen:
			if (startBreedte == 0 && startHoogte == 0)
				{
				startBreedte = breedte;
				startHoogte = hoogte;
				}

			//de '_start' waarden hiermee is vast 
			_startBreedte = startBreedte;
			_startHoogte = startHoogte;
			
			//Width en Height(image)
			//----------------------------------------
			InitDimension(breedte, hoogte);
			this.Visibility = Visibility.Hidden;
			this.Source = img;

			//Locatie
			//----------------------------------------
			this.Center = startingPoint;
			this.Orientation = startingOrientation;

			//Extra
			//----------------------------------------
			this.IsHitTestVisible = false;
			animatieLaag.Children.Add(this);
			klok.Tick += DoTick;
			_prevTick = klok.Voortgang;
			_duur = duur;
			_startTijd = startTijd;
			// Progress starts negative so that the particle waits out its start time. Example:
			// startTijd 0.5 and duur 2 give -0.25, and with clock time adding delta/duur the
			// particle appears 0.5 seconds later.
			_verstrekenTijd = -1 * startTijd / duur;

			//Locatie
			//----------------------------------------------
			_startPunt = Point.Add(startingPoint, Vector.Multiply(startAfstand, richting));
			_startOrientatie = startingOrientation;

			//Verplaatsing
			//----------------------------------------------
			_verplaatsing = Vector.Multiply(afstand - startAfstand, richting);

			//Rotatie
			//----------------------------------------------
			_rotatieHoek = rotatieHoek;
			_rotatieBeperking = rotatieBeperking;

			//Breedte/hoogte
			//----------------------------------------------
			_groeiBreedte = groeiBreedte;
			_groeiHoogte = groeiHoogte;

			//Start en Target verschil in Breedte en Hoogte
			//----------------------------------------------
			_groeiBreedte += breedte - startBreedte;
			_groeiHoogte += hoogte - startHoogte;

			//Fijnafwerking
			//----------------------------------------------
			Stretch = Stretch.UniformToFill;
		}

		public void DoTick(object sender, TickEventArgs e)
		{
			if (Double.IsNaN(e.CurTick))
			{
				Lib.Controls.Remove(this);
			}
			else
			{
				// The clock wraps from 1 back to 0 every second. A negative delta therefore means
				// one wrap, and adding 1 fixes it. Example: 0.9 then 0.1 gives -0.8, which becomes
				// 0.2. This assumes ticks are less than a second apart.
				double delta = e.CurTick -_prevTick;
				if (delta < 0)
				{
					//de klok is opnieuw bij 0 begonnen, dus 1 erbij optellen.
					delta++;
				}
				_prevTick = e.CurTick;
				//
				_verstrekenTijd += delta / _duur;
				// Still waiting for the start time, so the particle stays hidden.
				if (_verstrekenTijd < 0)
				{
				}
				else if (_verstrekenTijd < 1)
				{
					ProcessValue(_verstrekenTijd);
				}
				else
				{
					// Progress reached 1: the particle unhooks itself from the clock and leaves
					// the canvas.
					ReleaseBel(sender);
				}
			}
		}

		private void ProcessValue(double value)
		{
			this.Visibility = Visibility.Visible;

			//Widt/Height
			//---------------------------------------------
			this.Width = _startBreedte + (value * _groeiBreedte);
			this.Height = _startHoogte + (value * _groeiHoogte);

			//Locatie (verplaatsing t.o.v. begin, NIET padafhankelijk!)
			//-------------------------------------------------------------
			Center = Point.Add(_startPunt, Vector.Multiply(value * (2 - value), _verplaatsing));

			//Rotatie (padafhankelijk)
			//-------------------------------------------------------------
			double _tempRotatie = Math.Sin(0.5 * Math.PI * value);
			_tempRotatie = _rotatieHoek * _tempRotatie;
			
			//Beperken uw rotaties:
			//-------------------------------------------------------------
			if (_rotatieBeperking>0)
			{
				//afronden naar beneden-eenheid:
				double deelBeperking = Math.Floor((_tempRotatie / _rotatieBeperking));
				_tempRotatie -= deelBeperking * _rotatieBeperking;
				if (_tempRotatie < 0)
				{
					_tempRotatie += _rotatieBeperking;
				}
				//Demper:
				_tempRotatie -= 0.5 * _tempRotatie;
			}
			Orientation = _startOrientatie + _tempRotatie;

			//Alpha
			//-------------------------------------------------------------
			//De bel komt aan zien, en gaat aan het eind weer weg.
			if (value > 0.5) //vanaf hier weg dan
			{
				this.Opacity = 4.0 * value * (1.0 - value);//dus op 1(het startpunt waarnaar toe wordt gegaan) wordt opaciteit 0
			}
		}

		public void ReleaseBel(object klok)
		{
			//verwijderen uit event
			if ((klok != null) &&
				(klok.GetType() == typeof(BelAnimatieKlok)))
			{
				(klok as BelAnimatieKlok).Tick -= this.DoTick;
			}

			//verwijderen uit de tekenlaag
			if ((Parent!=null) &&
				(Parent.GetType() == typeof(Canvas)))
			{
				var parent = Parent as Canvas;
				parent.Children.Remove(this);
			}

			//verwijderd de image en memory reference van BitmapImage
			Source = null;
		}

		private void InitDimension(double breedte, double hoogte)
		{
			Width = breedte;
			_curBreedte = breedte;
			Height = hoogte;
			_curHoogte = hoogte;
			// Rotates around the middle of the image; OnRenderSizeChanged moves this pivot when
			// the size changes.
			RenderTransform = new RotateTransform(0, breedte / 2, hoogte / 2);
		}

		public double Orientation
		{
			get
			{
				return ((System.Windows.Media.RotateTransform)(this.RenderTransform)).Angle;
			}
			set
			{
				((System.Windows.Media.RotateTransform)(this.RenderTransform)).Angle = value;
			}
		}

		public Point Center
		{
			get
			{
				return new Point(_centerX, _centerY);
			}
			set
			{
				_centerX = value.X;
				_centerY = value.Y;
				Canvas.SetLeft(this, _centerX - _curBreedte / 2);
				Canvas.SetTop(this, _centerY - _curHoogte / 2);
			}
		}

		//De Size van een contentcontrol wordt bepaald door de maximale lengte of hoogte van zijn inhoud, 
		//en kan de Width en Height eigenschappen blijkbaar vroeggetijdig aanpassen indien de renderSize van de inhoud erom vraagt
		//-------------------------------------------------------------------
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			//When this method decides that the width or height are altered by the behaviour mentioned in the remark,
			//it sets the RenderTransform to the calculated center position.
			if (!sizeInfo.NewSize.Equals(new Size(_curBreedte, _curHoogte)))
			{
				_curBreedte = sizeInfo.NewSize.Width;
				_curHoogte = sizeInfo.NewSize.Height;
				((RotateTransform)RenderTransform).CenterX = _curBreedte / 2;
				((RotateTransform)RenderTransform).CenterY = _curHoogte / 2;
				Canvas.SetLeft(this, _centerX - _curBreedte / 2);
				Canvas.SetTop(this, _centerY - _curHoogte / 2);
			}
			base.OnRenderSizeChanged(sizeInfo);
		}
	}
}
