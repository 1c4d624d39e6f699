/*
 * Runs a repeating one-second WPF animation of a double property from 0 to 1 and republishes each
 * change as a Tick event, giving subscribers a shared heartbeat. The animation starts lazily and
 * is removed by StopKlok or Vernietig. EindeAnimatie releases one waiter, stops the clock once
 * WachtItems is empty, then runs that waiter's follow-up.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;

namespace Obraro
{
	// Just a heartbeat for a time, does not know about the BelBeheer or Bel.
	public class BelAnimatieKlok : FrameworkElement, IWisbaar
	{
		//Private Variabelen
		//-------------------------------------------------------------------------------------
		private DoubleAnimation _animation = null;

		//Public Variabelen
		//-------------------------------------------------------------------------------------
		public List<WachtItem> WachtItems = new List<WachtItem>();

		//Public Functies
		//-------------------------------------------------------------------------------------
		public BelAnimatieKlok()
		{
		}

		//Events
		//-------------------------------------------------------------------------------------
		public event EventHandler<TickEventArgs> Tick;
		protected virtual void onTick(TickEventArgs e)
		{
			if (Tick != null)
			{
				Tick(this, e);
			}
		}

		//Implementatie van IWisbaar
		//-------------------------------------------------------------------------------------
		public void Vernietig()
		{
			StopAnimatie();
		}

		public void StartKlok()
		{
			StartAnimatie();
		}

		public void StopKlok()
		{
			StopAnimatie();
		}

		public void EindeAnimatie(WachtItem wachtItem)
		{
			// The follow-up is captured before Release and invoked last, so it runs after the item
			// is released and, if it was the last one, after the clock has stopped.
			Action vervolgActie = wachtItem.VervolgActie;
			wachtItem.Release(this);
			if (WachtItems.Count == 0)
			{
				StopAnimatie();
			}
			if (vervolgActie != null)
			{
				vervolgActie();
			}
		}

		//Voortgang
		//-------------------------------------------------------------------------------------
		public double Voortgang
		{
			get
			{
				return (double)GetValue(VoortgangProperty);
			}
		}

		/// <summary>
		/// Registered as attached with default 1.0; every change goes through VoortgangChanged,
		/// which forwards the new value as a Tick.
		/// </summary>
		public static readonly DependencyProperty
			VoortgangProperty = DependencyProperty.RegisterAttached(
				"Voortgang", typeof(double),
				typeof(BelAnimatieKlok),
				new PropertyMetadata(1.0, VoortgangChanged));

		private static void VoortgangChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			if (obj is BelAnimatieKlok)
			{
				BelAnimatieKlok klok = (BelAnimatieKlok)obj;
				klok.ProcesVoortgangChanged(args);
			}
		}

		private void ProcesVoortgangChanged(DependencyPropertyChangedEventArgs args)
		{
			double value = (double)args.NewValue;
			onTick(new TickEventArgs(value));
		}

		private void StartAnimatie()
		{
			//Eerste keer startAnimatie aanroepen voor een clock wordt uitgevoerd
			if (_animation == null)
			{
				_animation = new DoubleAnimation();
				_animation.From = 0.0;
				_animation.To = 1.0;
				_animation.Duration = TimeSpan.FromSeconds(1);
				_animation.RepeatBehavior = RepeatBehavior.Forever;
				// Only the first start creates and begins the animation; calls while _animation is
				// set do nothing, so a running clock is not restarted.
				this.BeginAnimation(VoortgangProperty, _animation);
			}
		}

		private void StopAnimatie()
		{
			if (WachtItems.Count > 0)
			{
				// NaN tells subscribers the clock is stopping; it is sent only while waiters are
				// still pending.
				onTick(new TickEventArgs(double.NaN));
			}
			this.BeginAnimation(VoortgangProperty, null);
			// Release must take the item out of WachtItems, or this loop would not end.
			while (WachtItems.Count > 0)
			{
				WachtItems[0].Release(this);
			}
			// Clearing _animation lets a later StartAnimatie build and begin a fresh animation.
			_animation = null;
		}
	}

	//TickEventArgs
	//-------------------------------------------------------------------------
	public class TickEventArgs : EventArgs
	{
		public readonly double CurTick;

		public TickEventArgs(double curTick)
		{
			CurTick = curTick;
		}
	}
}
