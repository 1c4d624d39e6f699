using System.Collections.Generic;
using System.Linq;

namespace Obraro
{
    /// <summary>
    /// Holds the level-end checks of one SpelTellerManager and combines their results into
    /// ContinueVlag.
    /// </summary>
    public class LevelEindeUnit : IWisbaar
    {
        public SpelTellerManager _parent;
        private List<LevelEindeCheck> _checks;
        private Dictionary<DefLevelEinde, int> _groepCount = new Dictionary<DefLevelEinde, int>();

        public bool ContinueVlag { get; private set; }

        public LevelEindeUnit(SpelTellerManager parent)
        {
            _parent = parent;
            _checks = new List<LevelEindeCheck>();
            // Starts true and is only ever AND-ed afterwards, so once any evaluation yields false
            // it stays false for the life of this object.
            ContinueVlag = true;
        }

        public void Vernietig()
        {
            _parent = null;
            Wisser.RuimopLijst(_checks);
        }

        // Loop door alle definities heen die konden met dit object te maken hebben en eventueel counters aan te passen
        // creeert een eventueel niet bestaande TellerCheck
        public void CreateChecks(DefSpelTeller spelTellerDef, int groepCount)
        {
            if (spelTellerDef != null)
            {
                IEnumerable<DefLevelEinde> defs = _parent.LevelEindeDefs.Where(x => x.SpelTellerBasisID == spelTellerDef.BasisID);
                foreach (DefLevelEinde levelEindeDef in defs)
                {
                    List<string> tellerIDs = spelTellerDef.GetAllTellerIDs(groepCount);
                    if (levelEindeDef.Hoeveelheid == enumEindeHoeveelheid.EenEnkele)
                    {
                        CreateChecksZonderUitsplitsen(levelEindeDef, tellerIDs);
                    }
                    else if (levelEindeDef.Hoeveelheid == enumEindeHoeveelheid.AlleBijEenVolgnummer)
                    {
                        CreateChecksPerVolgnummer(levelEindeDef, tellerIDs);
                    }
                }
            }
        }

        // Verhoog de teller en kijk of het level einde is bereikt
        public void EvalLevelEinde(string tellerID, int value)
        {
            bool continueVlag = true;
            foreach (LevelEindeCheck spelTellerEind in _checks)
            {
                // Because of the short-circuit &&, after the first check returns false the
                // remaining checks are not asked for this update.
                continueVlag = continueVlag && spelTellerEind.IsContinue(tellerID, value);
            }
            // The result of this update is folded into the earlier state, never replacing it.
            ContinueVlag &= continueVlag;
        }

        // Maak een check per volgnummer als dat de volgnummerfilter is gezet
        private void CreateChecksPerVolgnummer(DefLevelEinde levelEindeDef, IEnumerable<string> tellerIDs)
        {
            if (levelEindeDef != null)
            {
                foreach (string tellerID in tellerIDs)
                {
                    int volgnummer = TellerStatusBasis.GetVolgnummer(tellerID);
                    // Counter IDs with the same volgnummer share one check. For example, every ID
                    // with volgnummer 2 goes into the check keyed "2".
                    LevelEindeCheck check = SelectOrCreateCheck(levelEindeDef, volgnummer.ToString());
                    check.Vul(new string[] { tellerID });
                }
            }
        }

        // Als er maar één hoeveelheidsuitsplitsing is gezet wordt ervoor gezorgd dat er maar één check wordt aangemaakt
        private void CreateChecksZonderUitsplitsen(DefLevelEinde levelEindeDef, IEnumerable<string> tellerIDs)
        {
            if (levelEindeDef != null)
            {
                // Uses one fixed key, so every call for this definition fills the same single
                // check.
                LevelEindeCheck check = SelectOrCreateCheck(levelEindeDef, string.Empty);
                check.Vul(tellerIDs);
            }
        }

        // Kies een bestaande conditie uit of maak een nieuw object aan
        private LevelEindeCheck SelectOrCreateCheck(DefLevelEinde levelEindeDef, string uitsplitsingNaar)
        {
            // A check is identified by the definition together with its split key. Repeated
            // CreateChecks calls for a new group count reuse the check instead of adding a second
            // one.
            LevelEindeCheck result = _checks.FirstOrDefault(x => x.Definition.Equals(levelEindeDef) && x.UitSplitsingNaar == uitsplitsingNaar);
            if (result == null)
            {
                result = new LevelEindeCheck(levelEindeDef, uitsplitsingNaar);
                _checks.Add(result);
            }
            return result;
        }
    }
}
