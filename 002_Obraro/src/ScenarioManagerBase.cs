/*
 * Keeps a map from scenario name to scenario type and creates a fresh scenario instance for each
 * request. A type is registered by creating one instance through its parameterless constructor,
 * only to read its ScenarioName. A type that is not a ScenarioBase, has an empty name, or repeats
 * a registered name is dropped silently. A lookup matches the name against the keys with
 * Lib.IsGelijk and returns null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obraro
{
    public class ScenarioManagerBase
    {
        public IEnumerable<string> ScenarioNamen
        {
            get
            {
                return _scenarios.Keys;
            }
        }

        private Dictionary<string, Type> _scenarios = new Dictionary<string, Type>();

        protected virtual void RegisterScenarios()
        {
        }

        protected void RegisterScenario(Type scenarioType)
        {
            ScenarioBase scenario = Activator.CreateInstance(scenarioType) as ScenarioBase;
            if (scenario != null)
            {
                string naam = scenario.ScenarioName;
                if (!(string.IsNullOrEmpty(naam)) && !(_scenarios.ContainsKey(naam)))
                {
                    _scenarios.Add(naam, scenarioType);
                }
            }
        }
        public ScenarioBase GetScenario(string naam)
        {
            ScenarioBase result = null;
            if (naam != null)
            {
                string theName = CorrectCase(naam);
                if (!(string.IsNullOrEmpty(theName)))
                {
                    // theName was taken from the keys, so the indexer finds it.
                    Type type = _scenarios[theName];
                    result = Activator.CreateInstance(type) as ScenarioBase;
                }
            }
            return (result);
        }

        private string CorrectCase(string naam)
        {
            string result = _scenarios.Keys.Where(x => Lib.IsGelijk(x,naam)).FirstOrDefault();
            if (result == null)
            {
                result = string.Empty;
            }
            return (result);
        }
    }
}
