using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Obraro
{
    /// <summary>
    /// start spelbellen en ruimt ze op als ze klaar zijn..
    /// </summary>
    public class BelStarter : IWisbaar
    {
        #region Fields

        /// <summary>
        /// Set to null by Vernietig; starting bursts after that throws.
        /// </summary>
        private SpelBelManager _manager;
        /// <summary>
        /// alle huidige spelbellen..
        /// </summary>
        private readonly List<SpelBelItem> _spelbellen = new List<SpelBelItem>();

        #endregion

        /// <summary>
        /// de ctor
        /// </summary>
        /// <param name="manager"></param>
        public BelStarter(SpelBelManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// haal de boel uit elkaar.
        /// </summary>
        public void Vernietig()
        {
            _manager = null;
            
            // Clears every burst still running, including ones whose Completed has not yet fired.
            Wisser.RuimopLijst(_spelbellen);
        }

        /// <summary>
        /// start de bellen die in de 2 collecties staan op het control..
        /// </summary>
        /// <param name="pushCodes"></param>
        /// <param name="definitieCodes"></param>
        /// <param name="ctrl"></param>
        /// <param name="schaalFactor"></param>
        public void StartBellen(IEnumerable<string> pushCodes, IEnumerable<string> definitieCodes, FrameworkElement ctrl, double schaalFactor)
        {
            foreach (string code in pushCodes)
            {
                // Only codes present in both collections start a burst; a code repeated in
                // pushCodes starts one burst each time.
                if (definitieCodes.Contains(code))
                {
                    SpelBelItem bel = _manager.GetItemFromTemplate(code);
                    // The context lets Bellen_Completed recognise bursts that this starter
                    // created.
                    bel.SetContext(this);
                    // Subscribed before Start so a burst that completes immediately is still
                    // removed and cleaned up.
                    bel.Completed += Bellen_Completed;
                    _spelbellen.Add(bel);
                    bel.Start(ctrl, schaalFactor);
                }
            }
        }

        /// <summary>
        /// start de bellen die in de 2 collecties staan op de positie(pos) met de orietatie..
        /// </summary>
        /// <param name="pushCodes"></param>
        /// <param name="definitieCodes"></param>
        /// <param name="pos"></param>
        /// <param name="orientatie"></param>
        /// <param name="schaalFactor"></param>
        public void StartBellen(IEnumerable<string> pushCodes, IEnumerable<string> definitieCodes, Point pos, double orientatie, double schaalFactor)
        {
            foreach (string code in pushCodes)
            {
                if (definitieCodes.Contains(code))
                {
                    SpelBelItem bel = _manager.GetItemFromTemplate(code);
                    bel.SetContext(this);
                    bel.Completed += Bellen_Completed;
                    _spelbellen.Add(bel);
                    bel.Start(pos, orientatie, schaalFactor);
                }
            }
        }

        /// <summary>
        /// bellen compleet.. haal ze uit de lijst.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bellen_Completed(object sender, EventArgs e)
        {
            // Completions from items without this context are ignored, so those items stay in the
            // list until Vernietig.
            BelStarter context = SpelBelItem.GetContext<BelStarter>(sender);
            if (context != null)
            {
                SpelBelItem bel = sender as SpelBelItem;
                _spelbellen.Remove(bel);
                Wisser.RuimOp(bel);
            }
        }
    }
}
