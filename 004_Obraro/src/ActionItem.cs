using System;

namespace Obraro
{
    /// <summary>
    /// Base for timed steps. Progress runs from a negative value, while the start delay is still
    /// running, up to 1 at the end. Subclasses map that progress onto the screen in ProcessValue.
    /// </summary>
    public abstract class ActionItem : IActionItem
    {
        public fActieVoltooid NextFunctie {get; set;}
        public IActionItem NextAction { get; private set; }
        public enumMomentOfVervolg VervolgMoment { get; set; }
        /// <summary>
        /// A duration of 0 is turned into 1 second at start, so progress never divides by zero.
        /// </summary>
        public double Duur = 0.5;  // in sec; default
        public double StartTijd = 0.0; // in sec

        private double _prevSecPart = 0.0;
        private double _duur = 0.0;
        private double _startTijd = 0.0;
        private double _curValue = 0.0;

        protected bool _verwerkTikkenFlag = false;    // Zodat de funcites niet meer worden afgevuurd
        protected bool _eersteTikTeDoen = true;  // eerste sec part moest verwerkt worden

        public ActionItem()
        {
            _verwerkTikkenFlag = false;
            NextFunctie = null;
            NextAction = null;
            VervolgMoment = enumMomentOfVervolg.DuurVerstreken;
        }

        public void SetNextAction(IActionItem value)
        {
            NextAction = value;
        }

        public event EventHandler<StartNextEventArgs> ReadyForNextAction;
        public event EventHandler Completed;
        public event EventHandler Closed;

        protected virtual void OnReadyForNextAction(IActionItem nextAction)
        {
            if (ReadyForNextAction != null)
            {
                ReadyForNextAction(this, new StartNextEventArgs(nextAction));
            }
        }

        protected virtual void OnCompleted()
        {

            if (Completed != null)
            {
                Completed(this, EventArgs.Empty);
            }
            // Handlers are cleared after raising, so Completed fires at most once per
            // subscription.
            Completed = null;
        }

        protected virtual void OnClosed()
        {

            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
            Closed = null;
        }

        public virtual void StartAction(double klokSecPart)
        {
            _prevSecPart = klokSecPart;
            _duur = Duur;
            _startTijd = StartTijd;
            if (_duur == 0.0)
            {
                _duur = 1;
            }
            // startvalue is in feite voor het eerste tik op 0
            _curValue = -1.0 * _startTijd / _duur;
            _verwerkTikkenFlag = true;
            _eersteTikTeDoen = true;
        }

        public void StartVervolg()
        {
            // NextFunctie and NextAction are copied and cleared before they are called, so a
            // re-entrant call to StartVervolg cannot run them twice.
            fActieVoltooid vervolg = NextFunctie;
            if (vervolg != null)
            {
                NextFunctie = null;
                vervolg(this);
            }
            IActionItem nextAction = NextAction;
            if (nextAction != null)
            {
                NextAction = null;
                OnReadyForNextAction(nextAction);
            }            
        }

        public void DoTick(object sender, SchedularTickEventArgs e)
        {          
            // Er is een tik gebeurd op de sec onderverdeling
            double remainderTijd = e.SecPart - _prevSecPart;

            if (remainderTijd < 0.0)
            {
                remainderTijd++; // want dit is dan einde naar begin van de timer; 
            }
            // The previous SecPart is updated even while idle, so the first tick after a start
            // measures from the StartAction moment.
            _prevSecPart = e.SecPart;

            if (_verwerkTikkenFlag)
            {                
                // zolang het proces loopt moet deze snel synchroon zijn met de event
                _curValue += remainderTijd / _duur;
                // verwerking probleem Check Value moet bijzondere waarde testen 
                // - als value niet relevant -> doorgaan met begin en tik Beginnen
                // - als eerste tik -> tik Beginnen en value hoort bij eerste tik 
                // - als einde -> Tik End en stop met timer

                CheckValue(_curValue);
            }
        }

        protected virtual void CheckValue(double value)
        {
            if (_curValue < 0.0)
            {
                // altijd beginnen, want startTime moet verstrijken.
                return;
            }
            // The first tick at or past zero always shows value 0, even if progress has already
            // moved further. Value 1 can only come on a later tick.
            if (_eersteTikTeDoen)
            {
                // dit is het eerste tik dat wordt uitgevoerd (ook na resume)
                ProcessFirstTick();
                _eersteTikTeDoen = false;
            }
            else
            {

                if (_curValue < 1.0)
                {
                    ProcessValue(_curValue);
                }
                else
                {
                    // Once progress reaches 1, the final frame is drawn and ticks stop. The step
                    // is never closed here; that stays with the owner.
                    ProcessLastTick();
                    _verwerkTikkenFlag = false;
                }
            }
        }

        protected virtual void ProcessFirstTick()
        {
            ProcessValue(0.0);
            // With VervolgMoment StartTijd, the next step starts as soon as this one begins. The
            // default, DuurVerstreken, leaves it to another part of the program.
            if (VervolgMoment == enumMomentOfVervolg.StartTijd)
            {
                StartVervolg();
            }
        }

        protected virtual void ProcessLastTick()
        {
            ProcessValue(1.0);
            OnCompleted();
        }

        protected virtual void ProcessValue(double value)
        {
        }

        public virtual void Close()
        {
            _verwerkTikkenFlag = false;
            // Handlers are dropped before Closed is raised, so closing fires only Closed and never
            // completion or follow-up events.
            ReadyForNextAction = null;
            Completed = null;
            NextAction = null;
            NextFunctie = null;
            OnClosed();
        }
    }

    public class StartNextEventArgs : EventArgs
    {
        public readonly IActionItem NextAction;

        public StartNextEventArgs(IActionItem nextAction)
        {
            NextAction = nextAction;
        }
    }
}
