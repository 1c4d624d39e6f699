using System;
using System.Windows;

// Basisklasse voor een animatie.
namespace Obraro
{
    /// <summary>
    /// Basisklasse voor een animatie
    /// </summary>
    public class AniItemBase : IWisbaar
    {
        ///<summary>De klok die de animatie aanstuurt</summary>
        private TickGenerator _klok;
        /// <summary>De huidige tik</summary>
        private double _verstrekenTijd;
        /// <summary>De totale duur van de animatie</summary>
        private double _duur;
        /// <summary>De starttijd</summary>
        private double _startTijd;
        /// <summary>De terugroepactie na afloop</summary>
        private Action _callBack;
        /// <summary>De mogelijke start actie. Wordt gestart in het moment dat de animatie wordt gestart, NIET na een eventuele startvertraging</summary>
        public Action StartActie { get; set; }
        /// <summary>De mogelijke eind actie. Wordt gestart direct na afloop voor de callback</summary>
        public Action EindActie { get; set; }
        /// <summary>Geeft aan of de animatie bezig is.</summary>
        public bool IsAnimating { get; private set; }

        /// <summary>Constructor, maakt het object aan en stopt de animatie</summary>
        public AniItemBase()
        {
            StartActie = null;
            EindActie = null;
        }

        /// <summary>Vernietig het object, stop alle lopende zaken om het netjes af te ronden</summary>
        public virtual void Vernietig()
        {
            IsAnimating = false;
            _klok.RuimOp();
            _callBack = null;
            StartActie = null;
            EindActie = null;
        }

        /// <summary>Geeft de duur waarover de animatie loopt</summary>
        public double Duur
        {
            get
            {
                return _duur;
            }
        }

        /// <summary>Geeft de verstreken tijd van de animatie</summary>
        public double VerstrekenTijd
        {
            get
            {
                return _verstrekenTijd;
            }
        }

        /// <summary>Start de animatie</summary>
        /// <param name="startTijd">De starttijd van de animatie</param>
        /// <param name="duurInSec">De duur van de animatie</param>
        /// <param name="callBack">De terug te geven methode na afloop</param>
        protected void DoStart(double startTijd, double duurInSec, Action callBack)
        {
            // Roep de startactie aan als die bestaat
            if (StartActie != null)
            {
                // Runs once, when DoStart is called and before any start delay. It is cleared so a
                // later start does not run it again.
                StartActie();
                StartActie = null;
            }

            // Clears a clock from an earlier start so a restart does not leave two clocks driving
            // DoTick.
            _klok = _klok.RuimOp();
            if (duurInSec > 0)
            {
                _startTijd = startTijd;
                _duur = duurInSec;
                _callBack = callBack;
                // Elapsed time starts at minus the start time, and ticks are ignored until it
                // reaches 0. For example, startTijd 0.5 delays the first effective tick by half a
                // second.
                _verstrekenTijd = (-1d) * _startTijd;
                IsAnimating = true;
                _klok = new TickGenerator(new Action<double>(DoTick));
                _klok.Start();
            }
            else
            {
                // Zero or negative duration gives one final tick at progress 1, then the callback
                // at once. EindActie is not run on this path.
                Tick(1d, 0d, true);
                if (callBack != null)
                {
                    callBack();
                }
            }
        }

        /// <summary>De te overriden tick-methode. Geeft true als de animatie klaar is, meestal gewoon voortgang gelijk aan 1</summary>
        public virtual bool Tick(double voortgang, double verstrekenTijd, bool laatsteTik) { return laatsteTik; }

        /// <summary>Stop de animatie, geen terugroepactie</summary>
        public void Stop()
        {
            DoStop(false);
        }

        /// <summary>Stop de animatie</summary>
        public void Stop(bool doCallBack)
        {
            DoStop(doCallBack);
        }

        /// <summary>De te overriden methode die de animatie stopt</summary>
        protected virtual void DoStop(bool doCallBack)
        {
            IsAnimating = false;
            _klok.RuimOp();
            if (doCallBack)
            {
                // Voer de terugroepactie uit
                DoCallBack();
            }
        }

        /// <summary>Te overriden methode die direct na de klaats tik wordt uitgevoerd</summary>
        protected virtual void PostTick(bool naturalEnd) { }

        //##########################
        //# Callback-acties        #
        //##########################

        /// <summary>Methode die door de klok wordt aangeroepen</summary>
        private void DoTick(double delta)
        {
            // Eerst de algemene zaken, verstreken tijd en duur behandelen
            if (IsAnimating)
            {
                // delta is added in the same unit as _duur.
                _verstrekenTijd = _verstrekenTijd + delta;
                if (_verstrekenTijd >= 0)
                {
                    // Bepaal de voortgang, neem als maximum 1
                    double v = _verstrekenTijd / _duur;
                    // The last delta can overshoot, so progress is capped. For example, duur 2 and
                    // elapsed 2.03 give 1.
                    v = Math.Min(1d, v);

                    // Kijk of de animatie klaar is
                    bool klaar = _verstrekenTijd >= _duur;

                    // Aanroepen tik
                    bool fin = Tick(v, _verstrekenTijd, klaar);

                    // Stoppen als finished
                    if (klaar | fin)
                    {
                        // Stop(true) runs EindActie before the callback.
                        Stop(true);
                    }
                }
            }
        }

        /// <summary>De methode die wordt uitgevoerd als de animatie stopt</summary>
        private void DoCallBack()
        {
            // Kijk of er een eindactie is, maar die uit
            if (EindActie != null)
            {
                // Both actions are cleared after running so each fires at most once.
                EindActie();
                EindActie = null;
            }

            // Kijk of er een terugroepactie is   
            if (_callBack != null)
            {
                _callBack();
                _callBack = null;
            }
        }
    }
}
