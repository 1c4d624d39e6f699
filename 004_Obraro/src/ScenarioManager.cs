/*
 * Keeps a registry from scenario names to scenario types and creates a new scenario object on
 * request. A derived manager lists its types in RegisterScenarios, which the ScenarioManager
 * constructor calls. Each type is instantiated once to read its ScenarioName. Later lookups by
 * name, matched through Lib.IsGelijk, create a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obraro
{
    public class ScenarioManager : ScenarioManagerBase
    {
        /// CONSTRUCTOR

        public ScenarioManager()
        {
            RegisterScenarios();
        }

        public bool HasScenarios
        {
            get { return ScenarioNamen.Count() > 0; }
        }

        public bool ScenarioBestaat(string naam)
        {
            return Lib.BevatString(ScenarioNamen, naam);
        }
    }

    public class ScenarioManagerBase
    {
        private Dictionary<string, Type> _scenarios = new Dictionary<string, Type>();

        /// CONSTRUCTOR

        public ScenarioManagerBase()
        {
        }

        public IEnumerable<string> ScenarioNamen
        {
            get { return _scenarios.Keys; }
        }

        protected virtual void RegisterScenarios()
        {
        }

        protected void RegisterScenario(Type scenarioType)
        {
            // Needs a parameterless constructor. Types that are not ScenarioBase are ignored, and
            // an empty or already registered name is skipped, so the first registration of a name
            // wins.
            var scenario = Activator.CreateInstance(scenarioType) as ScenarioBase;
            if (scenario != null)
            {
                var naam = scenario.ScenarioName;
                if (!string.IsNullOrEmpty(naam) && !_scenarios.ContainsKey(naam))
                    _scenarios.Add(naam, scenarioType);
            }
        }

        public ScenarioBase GetScenario(string naam)
        {
            ScenarioBase outp = null;
            if (naam != null)
            {
                // CorrectCase maps the given name onto the stored key or returns an empty string,
                // so an unknown name yields null rather than a failed dictionary lookup. A new
                // instance per call keeps filled parameters from carrying over.
                var key = CorrectCase(naam);
                if (!string.IsNullOrEmpty(key))
                {
                    var scenarioType = _scenarios[key];
                    outp = Activator.CreateInstance(scenarioType) as ScenarioBase;
                }
            }
            return outp;
        }

        private string CorrectCase(string naam)
        {
            var outp = _scenarios.Keys.Where(x => Lib.IsGelijk(x, naam)).FirstOrDefault();
            if (outp == null)
                outp = string.Empty;
            return outp;
        }
    }
}
