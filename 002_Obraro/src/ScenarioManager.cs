/*
 * Registers the application's three scenario types so they can be found by name. RegisterScenarios
 * runs from the constructor, so each new manager holds the full set for HasScenarios and
 * ScenarioBestaat.
 */
using System;
using System.Linq;

namespace Obraro
{
    public class ScenarioManager : ScenarioManagerBase
    {
        public const string cResDirLampjes = "Lampjes";

        public ScenarioManager() : base()
        {
            RegisterScenarios();
        }

        public bool HasScenarios
        {
            get
            {
                return (ScenarioNamen.Count() > 0);
            }
        }
        public bool ScenarioBestaat(string naam)
        {
            return (Lib.BevatString(ScenarioNamen, naam));
        }

        protected override void RegisterScenarios()
        {
            RegisterScenario(typeof(PlaatjeDanVraag));
            RegisterScenario(typeof(PlaatjeMetVraag));
            RegisterScenario(typeof(Triviant));
        }
    }
}
