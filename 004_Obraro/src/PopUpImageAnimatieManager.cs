using System.Collections.Generic;
using System.Linq;

namespace Obraro
{
    /// <summary>
    /// De klasse die de animaties een-voor-en-een afloopt. Alle animatie-items worden bijgehouden
    /// en opgeruimd op het moment dat alle animaties voltooid zijn.
    /// </summary>
    public class PopUpImageAnimatieManager : IWisbaar
    {
        private List<DefPopUpImageAnimatie> _animatieDefinities = new List<DefPopUpImageAnimatie>();
        public List<AniItemBase> _animaties = new List<AniItemBase>();
        private int _vervolgIndex = -1;
        private bool _enabledBijStart = false;

        /// <summary>
        /// Each manager takes a sequence number from the shared static counter; the counter is not
        /// thread-safe.
        /// </summary>
        private int _x = cur++;
        public static int cur = 0;
        public PopUpImageItem Parent { get; private set; }
        public bool DoSluitItem { get; private set; }
        public bool IsStarted { get; private set; }
        public bool IsDone { get; private set; }

        public PopUpImageAnimatieManager(PopUpImageItem parent, List<DefPopUpImageAnimatie> animaties, bool sluitItem)
        {
            this.Parent = parent;
            _animatieDefinities.AddRange(animaties);
            IsDone = false;
            IsStarted = false;
            this.DoSluitItem = sluitItem;
        }

        public void Vernietig()
        {
            Wisser.RuimopLijst(_animaties);
            _animatieDefinities = null;
            this.Parent = null;
        }

        /// <summary>
        /// Start disables the parent, and the final step of StartVolgendeAnimatie restores its
        /// enabled state, so each Start has to run to its end.
        /// </summary>
        public void Start()
        {
            IsStarted = true;
            _vervolgIndex = -1;
            Parent.RemoveSourceBinding();       //Het image wordt van tijd tot tijd opnieuw gebonden. Tijdens een aniamtie mag dat niet zo zijn.
            // The enabled state is saved before the first animation has been started, so the end
            // step always restores a saved value.
            _enabledBijStart = Parent.IsEnabled;        //De animatie erf de controles
            Parent.Enable(false);
            StartVolgendeAnimatie();
        }

        /// <summary>
        /// Checks whether this running sequence uses the same animation definition objects, in the
        /// same order; this is reference equality, not equal content.
        /// </summary>
        public bool IsInThisAnimation(List<DefPopUpImageAnimatie> animatie)
        {
            bool gelijk = false;
            if (IsStarted && !IsDone && animatie != null)
            {
                int count = animatie.Count();
                if (_animatieDefinities.Count() == count)
                {
                    bool verschil = false;
                    for (int i = -1; i < (count - 1); )
                    {
                        i++;
                        verschil = verschil || ((object)_animatieDefinities[i] != (object)animatie[i]);
                    }
                    gelijk = !verschil;
                }
            }
            return gelijk;
        }

        /***************************************************************************
         * De volgende code is vooral een afwikkelende functie die de animaties na
         * elkaar aanroept zodat geen (of zo min mogelijk) strijd ontstaat tussen de
         * animaties
         **************************************************************************/
        private void StartVolgendeAnimatie()
        {
            //1. Pak de animatie (nb: bewaar de intgere waarde)
            _vervolgIndex++;
            // Past the last definition this returns null, and then the sequence ends; an empty
            // list ends at once.
            DefPopUpImageAnimatie def = Lib.GetItemFromIndex<DefPopUpImageAnimatie>(_animatieDefinities, _vervolgIndex, null);
            if (def == null)
            {
                IsDone = true;
                Parent.Enable(_enabledBijStart);
                // Rebinding the source is allowed again only once all animations are done.
                Parent.StartSourceBinding();
                if (this.DoSluitItem)
                {
                    // The close happens only after the enabled state and source binding have been
                    // restored.
                    Parent.TestSluit();
                }
            }
            else
            {
                VerwerkAnimatieDefinitie(def, StartVolgendeAnimatie);
            }
        }

        /// <summary>
        /// Gegeven een animatie definitie, verzamelt en start alle animaties.
        /// </summary>
        private void VerwerkAnimatieDefinitie(DefPopUpImageAnimatie def, System.Action callBack)
        {
            // The callback that starts the next step goes to the first animation that is actually
            // created, and to no other, so the next definition starts only once.
            System.Action actieAanFinish = callBack;
            if (def != null)
            {
                ActionString items = ActionString.Create<enumPopUpImageAnimatie>(def.Definitie);
                if (items != null)
                {
                    foreach (ActionStringItem item in items.Items)
                    {
                        //We verzamelen alle animaties onder een noemer (namelijk 1 animatie-definitie)
                        AniItemBase aniItem = Parent.StartAnimatieActie(item, def, actieAanFinish);
                        if (aniItem != null)
                        {
                            _animaties.Add(aniItem);
                            // If no animation is created for a definition, the callback is called
                            // directly below so the sequence goes on.
                            actieAanFinish = null;
                        }
                    }
                }
            }
            if (actieAanFinish != null)
            {
                actieAanFinish();
            }
        }
    }
}
