/*
 * Wraps one Bellen animation together with its DefSpelBellen definition and a target canvas.
 * Create builds an item from a definition, and Clone gives a copy with its own Bellen object, so
 * one definition can run several times at once. Each Start overload works out a canvas point,
 * often through Definition.GetCenter, and then calls DoStartAnimatie. HandleDone then clears
 * IsAnimating, sets IsCompleted, runs the callback once and raises Completed. RemoveCompleted
 * prunes finished items from a list.
 */
namespace Obraro
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

	public class SpelBelItem : IWisbaar 
	{
		public DefSpelBellen Definition { get; private set; }

		public string SourceID { get; private set; }

		public int EventValue
		{
			get;
			private set;
		}

		/// <summary>
		/// HandleDone runs this once when the animation ends and then clears it. Every
		/// DoStartAnimatie call overwrites it with the callback it receives.
		/// </summary>
		public Action CallBackFunction
		{
			get;
			set;
		}

		public event EventHandler<EventArgs> Completed;

		/// <summary>
		/// DoStartAnimatie sets this to true and HandleDone sets it back to false. IsCompleted
		/// stays true once reached, and RemoveCompleted relies on it.
		/// </summary>
		public bool IsAnimating { get; private set; }

		public bool IsCompleted { get; private set; }

		public Canvas TargetCanvas { get; set; }

		public object Context { get; private set; }

		private Bellen _bellen = null;

		private SpelBelItem(Bellen belObject, DefSpelBellen def, string sourceID)
		{
			this.Definition = def;
			this.SourceID = sourceID;
			// Converts the definition's enum Event to an int, with Geen as the fallback.
			this.EventValue = Lib.GetEnumValue(def.Event, (int)enumSpelBellenEvent.Geen);
			this.IsAnimating = false;
			this.IsCompleted = false;

			_bellen = belObject;
		}

		public void Vernietig()
		{
			// The return value of Wisser.RuimOp replaces the field. DoStartAnimatie then starts
			// nothing, because it needs _bellen.
			_bellen = Wisser.RuimOp<Bellen>(_bellen);
			CallBackFunction = null;
			TargetCanvas = null;
			Definition = null;
		}

		public BelPars Pars { get { return _bellen.Pars; } }

		public void SetContext(object value)
		{
			Context = value;
		}

		public double AnimatieTijd { get { return _bellen.CalcAnimatieDuur(); } }


		/// <summary>
		/// Starts only when a TargetCanvas is set, with no direction correction and a scale of 1.
		/// </summary>
		public void Start(Point pos)
		{
			if (TargetCanvas != null)
			{
				DoStartAnimatie(pos, 0.0, 1.0, null);
			}
		}

		public void Start(Point pos, double richtingCorrectie, double schaalFactor)
		{
			DoStartAnimatie(pos, richtingCorrectie, schaalFactor, null);
		}

		public void Start(Point pos, FrameworkElement ctrl)
		{
			// ctrl is not used, so this acts like Start(pos) without the canvas check.
			DoStartAnimatie(pos, 0, 1, null);
		}

		public void Start(FrameworkElement ctrl, double schaalFactor)
		{
			Start(ctrl, schaalFactor, null);
		}

		/// <summary>
		/// The control's centre, in its own coordinates, is mapped to the canvas through
		/// Definition.GetCenter, and the control's screen orientation becomes the direction
		/// correction. A null callBack keeps any CallBackFunction already set.
		/// </summary>
		public void Start(FrameworkElement ctrl, double schaalFactor, Action callBack)
		{
			if (ctrl != null && TargetCanvas != null)
			{
				var trans = ctrl.TransformToVisual(TargetCanvas);
				var size = Lib.Controls.GetActualSize(ctrl);
				var centreOfPos = new Point(0.5 * size.Width, 0.5 * size.Height);
				var pos = Definition.GetCenter(centreOfPos, trans);
				var orien = Lib.Controls.GetScreenOrientation(ctrl);

				if (callBack != null)
				{	// Als een callback gedefinieerd is dan kan deze aan het einde van de start doorgegeven worden.
					CallBackFunction = callBack;
				}

				DoStartAnimatie(pos, orien, schaalFactor, CallBackFunction);
			}
		}

		/// <summary>
		/// Here pos is in ctrl's coordinates. Without ctrl or a canvas, the callback still runs at
		/// once, so a caller waiting on it gets an answer.
		/// </summary>
		public void Start(Point pos, FrameworkElement ctrl, double schaalFactor, Action callBack)
		{
			if (ctrl != null && TargetCanvas != null)
			{
				var trans = ctrl.TransformToVisual(TargetCanvas);
				var pos2 = Definition.GetCenter(pos, trans);
				var orien = Lib.Controls.GetScreenOrientation(ctrl);

				DoStartAnimatie(pos2, orien, schaalFactor, callBack);
			}
			else
			{ // "nee" antwoord...
				if (callBack != null)
				{
					callBack();
				}
			}
		}

		/// <summary>
		/// CallBackFunction and Context are not copied, and the copy starts idle and not completed.
		/// </summary>
		public SpelBelItem Clone()
		{
			var belObject = Bellen.Clone(_bellen);
			var result = new SpelBelItem(belObject, this.Definition, this.SourceID);
			result.TargetCanvas = this.TargetCanvas;

			return result;
		}

		/// <summary>
		/// A LaagIndex that yields no layer from the list leaves the copy on this item's canvas.
		/// </summary>
		public SpelBelItem Clone(List<Canvas> layers)
		{
			var result = this.Clone();
			var layer = Lib.GetItemFromIndex(layers, this.Definition.LaagIndex, null as Canvas);
			result.TargetCanvas = layer ?? this.TargetCanvas;

			return result;
		}

		/// <summary>
		/// When _bellen is null nothing starts and the callback never runs. HandleDone is passed as
		/// the completion hook.
		/// </summary>
		private void DoStartAnimatie(Point belPos, double richtingCorrectie, double schaalFactor, Action callBack)
		{
			if (_bellen != null)
			{	// dit kunnen er van overal wel een heleboel zijn...
				CallBackFunction = callBack;
				this.IsAnimating = true;
				_bellen.StartAnimatie(TargetCanvas, belPos, richtingCorrectie, schaalFactor, HandleDone);
			}
		}

		private void HandleDone()
		{
			this.IsAnimating = false;
			this.IsCompleted = true;
			if (CallBackFunction != null)
			{
				CallBackFunction();
				// Clearing the callback after it runs makes it fire only once per start.
				CallBackFunction = null;
			}
			onCompleted();
		}

		private void onCompleted()
		{
			// Completed is raised only while not animating. If the callback started a new
			// animation, the event waits until that animation ends.
			if (!IsAnimating)
			{
				if (Completed != null)
				{
					Completed(this, EventArgs.Empty);
				}
			}
		}

		public static void RemoveCompleted(List<SpelBelItem> lijst)
		{
			if (lijst != null)
			{
				// Walking from the end means a removal does not shift the entries still to be
				// visited. Null entries are removed too.
				int index = lijst.Count();
				while (index > 0)
				{
					index--;
					var item = lijst[index];
					if (item == null || item.IsCompleted)
					{
						lijst.Remove(item);
					}
				}
			}
		}


		public static SpelBelItem Create(DefSpelBellen def, string sourceID)
		{
			return Create(def, sourceID, null);
		}

		public static SpelBelItem Create(DefSpelBellen def, string sourceID, Canvas targetCanvas)
		{
			// The result is null for a null definition or an empty BelDir. Otherwise a fresh
			// Bellen is built from the definition's BelParameters.
			SpelBelItem result = null;
			if (def != null)
			{	// bij bv eigenschappen in een niet aangeklikte tree-node is de definition properties NIET gezet.
				if (def.BelDir != string.Empty)
				{
					var bel = Bellen.CreateFrom(def.BelParameters, def.BelDir);
					result = new SpelBelItem(bel, def, sourceID);
					result.TargetCanvas = targetCanvas;
				}
			}

			return result;
		}

		public static T GetContext<T>(object spelBelItemObject) where T : class
		{
			// The result is null when the object is not a SpelBelItem or its Context is not a T.
			T result = default(T);
			var item = spelBelItemObject as SpelBelItem;
			if (item != null)
			{
				var context = item.Context;
				result = context as T;
			}

			return result;
		}
	}
}
