using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Obraro
{
    #region ActionItem-derivaten

    /**************************************************/
    /********************* ActionItem ******************/

    public abstract class ActionItem : IActionItem
    {
        // callback functie, die opgeroepen moet worden als de actie voltooid is
        // kan bijvoorbeeld opgeroepen worden wanneer de actie start, als dit het moment is waarop het logisch is dat het volgende item in de lijst, al kan worden gestart
        public fActieVoltooid NextFunctie { get; set; }
        public IActionItem NextAction { get; private set; }
        // bepaal of het starten van de nextfunctie direct bij het start van de actie kan of dat dit aan het eind van de duur moet gebeuren
        public enumMomentOfVervolg VervolgMoment { get; set; }

        /// <summary>
        /// Duur and StartTijd are in seconds and are read only in StartAction. Changing them while
        /// an action runs has no effect until the next start.
        /// </summary>
        public double Duur = 0.5; // in seconden
        public double StartTijd = 0;

        // private backingfields, zodat deze tijdens de actie niet meer kunnen worden gewijzigd
        private double _prevSecPart = 0;
        private double _duur = 0;
        private double _startTijd = 0;
        private double _curValue = 0;

        /// <summary>
        /// Ticks are ignored while this is false. StartAction sets it, and the last tick or Close
        /// clears it.
        /// </summary>
        protected bool _verwerkTikkenFlag = false;
        protected bool _eersteTikTeDoen = true;
        public ActionItem() : base()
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
            // Cleared after raising, so each subscription fires at most once. A restarted action
            // needs its handlers attached again.
            Completed = null;
        }
        protected virtual void OnClosed()
        {
            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
            // Same rule as Completed: Closed reaches its subscribers at most once.
            Closed = null;
        }
        // basis functie om de actie te starten");
        // wat gebeurt er?;
        // 1.  kopieren van algemene actie informatie naar backingfields");
        // 2. _eersteTikTeDoen op true, zodat bij de volgende tik de actie aan het begin wordt gestart");
        // 3. _curValue wordt ingesteld op een negatieve waarde. als de waarde ? 0 wordt, dan begint de  = actie");
        // _curValue wordt steeds bijgewerkt in de DoTick, tijdens het afspelen van de actie en is de waarde die in ProcessValue wordt doorgegeven");
        // 4. het _verwerkTikkenFlag wordt inelk geval op true gezet, zodat ticks worden verwerkt");
        public virtual void StartAction(double klokSecPart)
        {
            // _curValue instellen op een negatieve waarde, zodat afspelen van de acie pas begint als deze positief wordt
            _prevSecPart = klokSecPart;
            _duur = Duur;
            _startTijd = StartTijd;
            // A zero duration is treated as one second, which avoids dividing by zero. A negative
            // Duur is not corrected.
            if (_duur == 0)
                _duur = 1;

            // Example: StartTijd 0.25 and Duur 0.5 give -0.5, and ticks bring this to 0 after 0.25
            // s.
            _curValue = -1.0 * _startTijd / _duur;

            _verwerkTikkenFlag = true;
            _eersteTikTeDoen = true;
        }
        public void StartVervolg()
        {
            {
                // Cleared before the call, so the callback runs once even if it calls StartVervolg
                // again. The function runs before the next-action event.
                var temp = NextFunctie;
                if (temp != null)
                {
                    NextFunctie = null;
                    temp(this);
                }
            }
            {
                var temp = NextAction;
                if (temp != null)
                {
                    NextAction = null;
                    OnReadyForNextAction(temp);
                }
            }
        }
        // deze functie wordt vanuit de scheduler opgeroepen, is publiek");
        public void DoTick(object sender, SchedularTickEventArgs e)
        {
            // hoeveel sec is er verstreken sinds laatste verwerking ;
            double deltaSec = e.SecPart - _prevSecPart;
            // extra aanpassing nodig als de klok van vorige naar mindet is teruggedraaid;
            if (deltaSec < 0)
                deltaSec = deltaSec + 1.0;

            // deze waarde wordt onthouden voor de volgende tick");
            _prevSecPart = e.SecPart;


            // Example: with Duur 0.5, a tick 0.2 s later adds 0.4. SecPart going from 0.9 to 0.1
            // counts as 0.2 s because of the +1 wrap above.
            if (_verwerkTikkenFlag)
            {
                // deze waadre bepaalt waar in de range van de duur we nu zitten
                _curValue += deltaSec / _duur;


                CheckValue(_curValue);
            }
        }
        // in CheckValue wordt de _curValue waarde gebruikt om te bepalen wat er moet gebeuren");
        // _curValue = <0  wachten totdat de waarde groter wordt, totdat de effectieve starttijd is bereikt");
        //                 er moet oald van sseconds duren verstreken sinds de start aanroep,");
        // _curValue = 0 hier wordt het verwerk 'aan het begin' gedaan. Zodat bijvoorbeeld element wordt' getoont. Deze waarde wordt maar er ?onetegaan voorkomen. Tenminste als de starttijd 0 is");
        // Gward  = > 0,  hier wordt het verwerk 'tijdend de actie' gedaan. Het proces hoeft nog niet te zijn afgerond, maar de stijd is wel verstreken.;
        //                Er wordt een ProcessValue aangeroepen die moet bepalen in hoeverre het afspelen van de verstreken tijd in de actie geimplemenomenteerd moet worden");
        // _curValue >= 1  hier wordt het de _verwerkTikkenFlag op false gezet, zodat bij de volgende tick niets meer gebeurtkt. De actie is dus eigenlijk al voorbij"");
        protected virtual void CheckValue(double value)
        {
            if (_curValue < 0)
            {
                // nog niets te doen
                return;
            }

            // eerste tik doen");
            if (_eersteTikTeDoen)
            {
                // dit deel wordt aan het begin eenmalig aangeroepen. Alleen de eerste tick, dan de effectieve starttijd is bereikt");
                ProcessFirstTick();
                // The first tick at or past 0 always shows value 0, even if _curValue has already
                // passed 1. The last tick therefore comes no earlier than the next tick.
                _eersteTikTeDoen = false;
                return;
            }

            // Values in [0, 1) are passed as is. An overshoot past 1 is clamped by
            // ProcessLastTick, which always passes exactly 1.
            if (_curValue < 1)
            {
                // actie  moet nog afspelen worden, de waarde ligt tussen 0 en 1 in");
                ProcessValue(_curValue);
                return;
            }
            else
            {
                // de duur is verstreken, dus de laatste tik");
                ProcessLastTick();
                _verwerkTikkenFlag = false;
                return;
            }
        }
        /// <summary>
        /// Runs once per start, when StartTijd has elapsed. Only with VervolgMoment StartTijd does
        /// this method start the follow-up.
        /// </summary>
        protected virtual void ProcessFirstTick()
        {
            // deze wordt maar een keer aangeroepen, als aan de starttijd is voldaan");
            ProcessValue(0);
            // als VervolgMoment staat op 'StartTijd', dan moet direct worden aangegeven dat de NextActie kan worden opgestart");
            if (VervolgMoment == enumMomentOfVervolg.StartTijd)
            {
                StartVervolg();
            }
        }
        protected virtual void ProcessLastTick()
        {
            ProcessValue(1);
            // aangegeven dat duur is voltooid");
            OnCompleted();
        }
        /// <summary>
        /// Receives 0 once, then values between 0 and 1, then 1 once.
        /// </summary>
        protected virtual void ProcessValue(double value)
        {
            // deze wordt niet aangeroepen, moet in de onderliggende actie klassen worden overschreven");
        }
        /// <summary>
        /// Ticks stop and the other handlers and links are dropped without being raised. Closed is
        /// raised last and then cleared.
        /// </summary>
        public virtual void Close()
        {
            _verwerkTikkenFlag = false;
            ReadyForNextAction = null; ;
            Completed = null;
            NextAction = null;
            NextFunctie = null;
            OnClosed();
        }
    }
    #endregion

    /// <summary>
    /// Carries the action that should be started after the one raising ReadyForNextAction.
    /// </summary>
    public class StartNextEventArgs : EventArgs
    {
        public readonly IActionItem NextAction;
        public StartNextEventArgs(IActionItem nextAction)
        {
            NextAction = nextAction;
        }
    }


    /**************************************************/
    /****************** ActionItemPars *****************/
    public class ActionItemPars
    {
        public double StartOpacity;
        public Point StartCenter;
        public double StartOrientatie;
        public double StartWidth;
        public double StartHeight;

        /// <summary>
        /// Snapshot taken at construction. The element needs Canvas.Left/Top and an explicit
        /// Width/Height, otherwise the centre and size are NaN.
        /// </summary>
        public ActionItemPars(FrameworkElement element)
        {
            StartOpacity = element.Opacity;
            StartCenter = GetCenter(element);
            StartOrientatie = GetOrientation(element);
            StartWidth = element.Width;
            StartHeight = element.Height;
        }

        /// <summary>
        /// Only a RotateTransform set directly as RenderTransform is read or written. Any other
        /// transform reads as 0, and setting it does nothing.
        /// </summary>
        public static double GetOrientation(FrameworkElement element)
        {
            double Orientation = 0;
            var transform = element.RenderTransform as RotateTransform;
            if (transform != null)
            {
                Orientation = transform.Angle;
            }
            return Orientation;
        }
        public static void SetOrientation(FrameworkElement element, double value)
        {
            var transform = element.RenderTransform as RotateTransform;
            if (transform != null)
            {
                transform.Angle = value;
            }
        }
        public static Point GetCenter(FrameworkElement element)
        {
            return new Point(Canvas.GetLeft(element) + 0.5 * element.Width, Canvas.GetTop(element) + 0.5 * element.Height);
        }
        public static void SetCenter(FrameworkElement element, Point value)
        {
            Canvas.SetLeft(element, value.X - 0.5 * element.Width);
            Canvas.SetTop(element, value.Y - 0.5 * element.Height);
        }
    }
}
