using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Surface;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Surface.Presentation.Generic;
using System.Windows.Media.Animation;

namespace Obraro
	{
	/// <summary> Class waarmee herhaaldelijk een actie wordt uitgevoerd. Dit is handig als er een reeks acties is die gemapped moeten worden op een tijd.
	/// - De class laat een herhalende animatie van 0 naar 1 lopen in een seconde.
	/// - Per tik wordt de verstreken fractie sinds de vorige tik doorgegeven aan een lambda expressie.
	/// Met een easingfunctie kunnen we een waarde naar boven toe vertragen.</summary>
	public class TickGenerator : UIElement, IWisbaar
		{
		/// <summary> Het animatieobject dat we belusten voor animatie</summary>
		private DoubleAnimation _tijdLijn;

		/// <summary> Deze lambda expressie wordt uitgevoerd telkens wanneer er veranderingen in de seconden spreiken optreden.</summary>
		private Action<double> _tickActie;

		/// <summary> Bewaarplaats voor de callback functie. Kan zijn een actie of een functie met als param mezelf</summary>
		private object _callBack;

		/// <summary> Geeft aan of we bezig zijn</summary>
		public bool IsAnimating { get; private set; }

		#region Easing
		/// <summary>
		/// NaN marks that there is no previous value yet, so the first tick after a start yields 0.
		/// </summary>
		private double _prevValue = Double.NaN;

		/// <summary> De huidige easingfunctie</summary>
		private Func<double, double, double> _easing = DoNoEasing;
		/// <summary> De easingparameter van de easingfunctie van 1=lineair </summary>
		private double _easingPar = 1;
		#endregion

		/// <summary> De secondenspreid attached property die bijgewerkt wordt conform de duur van de tickgenerator.</summary>
		public static readonly DependencyProperty SecPartProperty = DependencyProperty.RegisterAttached("SecPart", typeof(Double), typeof(TickGenerator),
			new PropertyMetadata(1.0d, SecPartChanged));

		/// <summary> constructor</summary>
		public TickGenerator(Action<double> tickFunc)
			{
			_tickActie = tickFunc;
			_callBack = null;
			}

		/// <summary> Verwijder links</summary>
		public void Vernietig()
			{
			Stop();
			_tickActie = null;
			}

		/// <summary> Start een herhalende animatie van een seconde.</summary>
		public virtual void Start()
			{
			DoStartAnimatie(null);
			}

		public virtual void Start(Action<TickGenerator> callBack)
			{
			DoStartAnimatie(callBack);
			}

		public virtual void Start(Action callBack)
			{
			DoStartAnimatie(callBack);
			}

		/// <summary> Geef de waarde na toepassing van de huidige easingfunctie.</summary>
		public double EaseValue(double value)
			{
			return _easing(value, _easingPar);
			}

		private void DoStartAnimatie(object callBack)
			{
			_callBack = callBack;

			// Stopping first clears any animation still running and resets the previous value; the
			// new callback is stored before that and is not invoked by this stop.
			Stop();
			IsAnimating = true;

			// initiele gegevens
			_tijdLijn = new DoubleAnimation();
			_tijdLijn.From = 0;
			_tijdLijn.To = 1;
			_tijdLijn.Duration = TimeSpan.FromSeconds(1);
			// Runs forever from 0 to 1 each second; it ends only through Stop.
			_tijdLijn.RepeatBehavior = RepeatBehavior.Forever;

			// koppel de animatie aan de eigenschap SecPart.
			this.BeginAnimation(TickGenerator.SecPartProperty, _tijdLijn);
			}

		/// <summary> Methode die de animatie stopt. Met een optioneler methode parameter kan ik ook instellen dat we de callback alsnog uitvoeren.
		/// Doel is om tussentijds een user abort omgeving onder controle te houden.</summary>
		public void Stop()
			{
			Stop(false);
			}

		/// <summary> Methode die de animatie stopt. Met een optioneler methode parameter kan ik ook instellen dat we de callback alsnog uitvoeren.
		/// Doel is om tussentijds een user abort omgeving onder controle te houden.</summary>
		/// <param name="doCallBack">Als dit true is, wordt de callback wel uitgevoerd.</param>
		public void Stop(bool doCallBack)
			{
			IsAnimating = false;

			// Passing null removes the animation, so SecPart receives no further changes.
			this.BeginAnimation(TickGenerator.SecPartProperty, null);
			_tijdLijn = null;

			// vorige waarde resetten
			_prevValue = Double.NaN;

			// een zachte stop?
			if (doCallBack)
				{
				InvokeCallBack();
				}
			}

		/// <summary> Externe oproep een easingparameter toe te kennen</summary>
		/// <param name="stiffness"></param>
		public void SetDefaultEasing(double stiffness)
			{
			_easing = DoDefaultEasing;
			_easingPar = stiffness;
			}

		/// <summary> Voer de in gebruik zijnde callback methode uit. Dit kan een action<> of een Action zijn</summary>
		private void InvokeCallBack()
			{
			if (_callBack == null)
				return;

			// Plain Action is tested first; any other type stored as callback is ignored.
			if (_callBack is Action)
				{
				Action callBack = _callBack as Action;
				callBack();
				return;
				}

			if (_callBack is Action<TickGenerator>)
				{
				Action<TickGenerator> callBack = _callBack as Action<TickGenerator>;
				callBack(this);
				}
			}

		/// <summary> Wordt aangeroepen telkens wanneer SecPart verandert.</summary>
		private static void SecPartChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
			{
			if (obj is TickGenerator)
				{
				((TickGenerator)obj).ProcesSecPartChanged(args);
				}
			}

		/// <summary> Toon als nieuwe waarde is aangekomen.</summary>
		private void ProcesSecPartChanged(DependencyPropertyChangedEventArgs args)
			{
			double huidigeWaarde = (double)args.NewValue;
			TickActies(huidigeWaarde);
			}

		/// <summary> Methode die uitgevoerd wordt nadat het prev en curvalue is aangepast</summary>
		protected virtual void TickActies(double value)
			{
			// Changes arriving after Stop are ignored, so a stopped generator never calls the tick
			// action.
			if (this.IsAnimating)
				{
				// bepaal de te verwerken delta
				double delta = getDelta(value);

				// uitvoeren tickactie
				if (_tickActie != null)
					{
					_tickActie(delta);
					}
				}
			}

		#region easing functies
		private static double DoNoEasing(double value, double stiffness)
			{
			return value;
			}

		private static double DoDefaultEasing(double value, double stiffness)
			{
			return Math.Pow(value, stiffness) / (Math.Pow(value, stiffness) + Math.Pow(1 - value, stiffness));
			}

		#endregion

		/// <summary> Geef winst terug tussen vorige waarde en nieuwe waarde. Hierbij rekening houdend met de mogelijkheid dat de original value over de top scheert.
		/// Bijv.
		/// startwaarde = 0.97; endwaarde = 0.05. De winst is dan 0.08 (1.00 - 0.97 + 0.05)
		/// startwaarde = 0.05; endwaarde = 0.98 >> de winst is dan 0.93</summary>
		/// <param name="curValue">De laatstgemeten waarde</param>
		/// <returns>De winst tussen vorige waarde en laatstgemeten waarde.</returns>
		private double getDelta(double curValue)
			{
			double delta = 0;

			// Binnen streepje = winst = laatste - vorige
			if (Double.IsNaN(_prevValue))
				{
				}
			else
				{
				// streepjeMaat = 1 en vorigeWaarde is bijvoorbeeld 0.98
				if (curValue < _prevValue)
					{
					// The value wrapped past 1, so the part up to 1 is added to the new value:
					// 0.97 then 0.05 gives 0.08.
					delta = (curValue + (1 - _prevValue));
					}
				else
					{
					// Changes that span more than one full second cannot be seen and are counted
					// as less than 1.
					delta = curValue - _prevValue;
					}
				}
			// en de oude waardes wordt vervangen
			_prevValue = curValue;

			return delta;
			}

		}
	}
