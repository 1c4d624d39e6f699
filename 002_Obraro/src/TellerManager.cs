/*
 * Central registry for all counters. Storage goes through a TellerStatusManager, while this class
 * holds the game-counter definitions, the built-in system counters and the compiled counter
 * functions from FunctieDir. Instances come only from Create, which reads the functions before
 * making one counter per function file. Value changes are routed to the current VoorwerpManager
 * and SpelTellerManager, both set from outside and both optional. Static helpers build and parse
 * hidden IDs of the form "$ID$Nx" and indexed IDs of the form "ID[n]" for text fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Obraro
{
    public class TellerManager : TellerManagerBase
    {
        private TellerStatusManager _statusManager;

        public List<DefSpelTeller> SpelTellerDefinities { get; private set; }
        public SysteemTellerManager SysteemTellers { get; private set; }
        public SpelTellerManager CurSpelTellerManager { get; private set; }
        public VoorwerpManager CurVoorwerpManager { get; private set; }
        public string FunctieDir { get; private set; }
        /// <summary>
        /// Both statics are shared by every TellerManager and never reset here, so hidden IDs and
        /// their key cache carry across instances.
        /// </summary>
        private static int _newHiddenTellerSuffixIndex = 0;
        private static Dictionary<string, string> _hiddenTellerIDs = new Dictionary<string, string>();
        /// <summary>
        /// Keys are lower-cased file names without extension; GetTellerFunctie lower-cases its
        /// argument the same way before lookup.
        /// </summary>
        public Dictionary<string, MethodInfo> _tellerFuncs = new Dictionary<string, MethodInfo>();

        #region Constructors

        private TellerManager(string functieDir)
        {
            _statusManager = new TellerStatusManager(this);
            SpelTellerDefinities = new List<DefSpelTeller>();
            SysteemTellers = new SysteemTellerManager();
            FunctieDir = functieDir;
        }

        public static TellerManager Create(string functieDir)
        {
            TellerManager result = new TellerManager(functieDir);
            // Both steps scan FunctieDir, so each script file yields a compiled function and a
            // counter named after the file.
            result.Readfunctions(functieDir);
            result.CreateDefaultFunctieTellers();
            return result;
        }

        #endregion

        #region Event-routing

        public void SetCurVoorwerpManager(VoorwerpManager manager)
        {
            CurVoorwerpManager = manager;
        }

        public void OnTellerUpdate(string tellerID, int newValue, int oldValue)
        {
            // Updates are dropped while no VoorwerpManager is set; the static handler receives the
            // manager explicitly.
            if (CurVoorwerpManager != null)
            {
                VoorwerpManager.HandleTellerUpdate(CurVoorwerpManager, tellerID, newValue, oldValue);
            }
        }

        public void OnTellerVeldUpdate(string tellerID, string newValue, string oldValue)
        {
            if (CurVoorwerpManager != null)
            {
                VoorwerpManager.HandleTellerVeldUpdate(CurVoorwerpManager, tellerID, newValue, oldValue);
            }
        }

        public void OnTellerCreate(string tellerID, int value)
        {
            if (CurVoorwerpManager != null)
            {
                VoorwerpManager.HandleTellerCreate(CurVoorwerpManager, tellerID, value);
            }
        }
        #endregion

        #region SpelTeller manipulatie
        public void PushSpelTellerChange(string tellerID, int value)
        {
            // Forwards to SpelTellerManager.EvalLevelEinde so changes made elsewhere still reach
            // the level-end checks; ignored while no game-counter manager is current.
            if (CurSpelTellerManager != null)
            {
                CurSpelTellerManager.EvalLevelEinde(tellerID, value);
            }
        }
        #endregion

        public Dictionary<string, int> CalcFunctieTellers()
        {
            return _statusManager.CalcFunctieTellers();
        }

        #region Functie tellers
        private void CreateDefaultFunctieTellers()
        {
            if (ObraroDirectory.Exists(FunctieDir))
            {
                string[] files = ObraroDirectory.GetFiles(FunctieDir);
                foreach (string file in files)
                {
                    // The counter ID keeps the file name's case, unlike the lower-cased function
                    // key, and is created with start value 0, non-global and modulo -1 only when
                    // missing.
                    string tellerID = System.IO.Path.GetFileNameWithoutExtension(file);
                    CreateIfNotExists(tellerID, string.Empty, 0, false, -1);
                }
            }
        }

        public MethodInfo GetTellerFunctie(string tellerID)
        {
            MethodInfo fun = null;
            // tellerID must not be null; lower-casing means "Totaal" and "totaal" find the same
            // function, and an ID with no script gives null.
            string basisID = tellerID.ToLower();
            if (_tellerFuncs.ContainsKey(basisID))
            {
                fun = _tellerFuncs[basisID];
            }
            return fun;
        }
        #endregion

        #region SpeltellerID functies

        private void Readfunctions(string dir)
        {
            if (ObraroDirectory.Exists(dir))
            {
                string[] files = ObraroDirectory.GetFiles(dir);
                foreach (string file in files)
                {
                    // For example "Totaal.cs" becomes key "totaal".
                    string tellerID = System.IO.Path.GetFileNameWithoutExtension(file).ToLower();
                    MethodInfo fun = TellerFunctie.Create(file);

                    // Two files whose names differ only in extension or case give the same key;
                    // the first compiled function is kept. A script that failed to compile is
                    // stored as null, and GetTellerFunctie then returns null for it.
                    if (!_tellerFuncs.ContainsKey(tellerID) || _tellerFuncs[tellerID] == null)
                    {
                        _tellerFuncs[tellerID] = fun;
                    }
                }
            }
        }

        public static bool IsHiddenTeller(string tellerID)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(tellerID))
            {
                // Only the first character decides: "$Tijd$1x" is hidden, while "Tijd" and null or
                // empty IDs are not.
                result = tellerID.Substring(0, 1) == "$";
            }
            return result;
        }

        // '$TijdVerstreken$0x' -> TijdVerstreken
        public static string GetFeederfromHiddenTeller(string tellerID)
        {
            string result = string.Empty;
            string copy = tellerID;
            if (!string.IsNullOrEmpty(copy))
            {
                // Trace for "$TijdVerstreken$0x": the '$' at 0 is dropped, the next '$' is at 14
                // in "TijdVerstreken$0x", and the 14 characters before it are returned. An ID not
                // starting with '$', one without a second '$', or one starting "$$" gives the
                // empty string.
                int firstIndex = copy.IndexOf("$");
                if (firstIndex == 0)
                {
                    copy = copy.Substring(1);
                    int secondIndex = copy.IndexOf("$");
                    if (secondIndex > 0)
                    {
                        copy = copy.Substring(0, secondIndex);
                        result = copy;
                    }
                }
            }
            return result;
        }

        public static string GetNewHiddenTellerID(string systemTellerID, string key = null)
        {
            // The index grows on every call, also when a cached ID is returned, so suffixes can
            // skip numbers.
            _newHiddenTellerSuffixIndex++;

            string result;
            // With a key, the first ID made for it is cached and returned later whatever
            // systemTellerID is passed; from index 0, calls ("Tijd"), ("Tijd","k"), ("Score","k")
            // return "$Tijd$1x", "$Tijd$2x", "$Tijd$2x".
            if (string.IsNullOrEmpty(key))
            {
                result = GetNewHiddenTellerID(systemTellerID, _newHiddenTellerSuffixIndex);
            }
            else if (!_hiddenTellerIDs.ContainsKey(key))
            {
                result = GetNewHiddenTellerID(systemTellerID, _newHiddenTellerSuffixIndex);
                _hiddenTellerIDs.Add(key, result);
            }
            else
            {
                result = _hiddenTellerIDs[key];
            }
            return result;
        }

        private static string GetNewHiddenTellerID(string systeemTellerID, int suffixIndex)
        {
            // '$' + TELLERID + '$' + SUFFIXINDEX + 'x'
            // De x aan het einde wordt gebruikt om te zorgen dat het verzonnen naam niet wordt verward
            // met een echte teller die geen volgnummer had toegevoegd gekregen.
            return "$" + systeemTellerID + "$" + suffixIndex.ToString() + "x";
        }

        public void WisLokaleTellers()
        {
            // After the listed local counters are removed, any function counter now missing is
            // recreated with start value 0.
            List<string> locaalTellerIDs = _statusManager.GetLijstLocaleTellerIDs();
            foreach (string tellerID in locaalTellerIDs)
            {
                _statusManager.RemoveTeller(tellerID);
            }
            CreateDefaultFunctieTellers();
        }

        #endregion
        #region Spelteller

        public void ReadSpelTellerDefinities(ILevelConfig config)
        {
            // Cleared and refilled in place; SpelTellerManager copies this list in its
            // constructor, so this must run before a SpelTellerManager is built for the same
            // section.
            SpelTellerDefinities.Clear();
            DefSpelTeller.ExpandList(SpelTellerDefinities, config.CurrentSectieNode);
        }

        public void SetCurSpelTellerManager(SpelTellerManager manager)
        {
            CurSpelTellerManager = manager;
        }

        public bool IsSpelTeller(string tellerID)
        {
            bool result = false;
            // Without a current SpelTellerManager nothing counts as a game counter; otherwise the
            // basis ID is looked up in that manager's definitions, not in SpelTellerDefinities.
            if (CurSpelTellerManager != null)
            {
                if (!string.IsNullOrEmpty(tellerID))
                {
                    string basisID = TellerStatusBasis.GetBasisID(tellerID);
                    result = Lib.BevatString(CurSpelTellerManager.BasisIDs, basisID);
                }
            }

            return result;
        }

        public DefSpelTeller GetSpelTellerDef(string basisID)
        {
            DefSpelTeller result = null;
            if(!string.IsNullOrEmpty(basisID))
            {
                result = SpelTellerDefinities.FirstOrDefault(x => Lib.IsGelijk(x.BasisID, basisID));
            }
            return result;
        }
        #endregion

        #region SysteemTeller

        public string GetFeederID(string tellerID)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(tellerID))
            {
                // Hidden IDs carry their feeder between the dollar signs; only when none is found
                // is the game-counter definition consulted.
                result = GetFeederfromHiddenTeller(tellerID);
                if (result == string.Empty)
                {
                    string basisID = TellerStatusBasis.GetBasisID(tellerID);
                    DefSpelTeller def = SpelTellerDefinities.FirstOrDefault(x => Lib.IsGelijk(x.BasisID, basisID));
                    if (def != null)
                    {
                        // The event is compared by its name, so only definitions fed by a system
                        // counter yield a feeder.
                        if (def.Event.ToString() == "SysteemTeller")
                        {
                            if (!def.HasVolgnummer)
                            {
                                result = def.SysteemTeller;
                            }
                            else
                            {
                                // The sequence number is shifted by the system counter's lowest
                                // number: volgnummer 2, lowest number 1 and system counter
                                // "LevelNr" give "LevelNr3". Volgnummer -1 or an unknown system
                                // counter leaves the result empty.
                                int volgnummer = TellerStatusBasis.GetVolgnummer(tellerID);
                                if (volgnummer > -1)
                                {
                                    SysteemTeller systeemTeller = SysteemTellers.Items.FirstOrDefault(x => Lib.IsGelijk(x.BasisID, def.SysteemTeller));
                                    if (systeemTeller != null)
                                    {
                                        int value = volgnummer + systeemTeller.LaagsteVolgnummer;
                                        result =  def.SysteemTeller + value.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        #endregion

        public int TellerCount
        {
            get
            {
                return _statusManager.TellerCount;
            }
        }

        public bool IsChanged(bool doReset)
        {
            return _statusManager.IsChanged(doReset);
        }

        public bool TellerExists(string tellerID)
        {
            return _statusManager.TellerExists(tellerID);
        }

        public IEnumerable<string> GetLijstTellerIDs()
        {
            return _statusManager.GetLijstTellerIDs();
        }

        public Dictionary<string, int> GetTellerLijst()
        {
            return _statusManager.GetTellerDictionary();
        }

        public int GetTellerWaarde(string tellerID, int defaultValue)
        {
            return _statusManager.GetTellerWaarde(tellerID, defaultValue);
        }

        public void CreateIfNotExists(string tellerID, string tellerDataPad, int startValue, bool isGlobal, int modulo)
        {
            // An existing counter is left alone here, keeping its stored value and settings.
            if (!_statusManager.TellerExists(tellerID))
            {
                _statusManager.CreateTeller(tellerID, tellerDataPad, startValue, isGlobal, modulo);
            }
        }

        public void CreateCustomSystemTellers()
        {
            // SysteemTellerManager inherits this hook as an empty method, so nothing is added
            // unless a subclass overrides it.
            SysteemTellers.CreateCustomSysteemTellers(this);
        }

        public bool IsSysteemTeller(string tellerID)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(tellerID))
            {
                // The ID is reduced to its basis ID and compared with the built-in system
                // counters' IDs.
                string basisID = TellerStatusBasis.GetBasisID(tellerID);
                result = Lib.BevatString(SysteemTellers.BasisIDs, basisID);
            }
            return result;
        }

        public void SetSystemValueFor(string tellerID, int value)
        {
            _statusManager.SetSystemValueFor(tellerID, value);
        }

        public int GetSystemValueFor(string tellerID, int defaultValue)
        {
            return _statusManager.GetSystemValueFor(tellerID, defaultValue);
        }

        public enumTellerType GetTellerType(string tellerID)
        {
            // Checks run in order: hidden IDs stay VoorwerpTeller even if their name would match,
            // then system counters win over game counters, and anything else stays VoorwerpTeller.
            enumTellerType result = enumTellerType.VoorwerpTeller;
            if (IsHiddenTeller(tellerID))
            {
                result = enumTellerType.VoorwerpTeller;
            }
            else if (IsSysteemTeller(tellerID))
            {
                result = enumTellerType.SysteemTeller;
            }
            else if (IsSpelTeller(tellerID))
            {
                result = enumTellerType.SpelTeller;
            }
            return result;
        }

        public int GetNameBase(string tellerID, enumTellerType soort)
        {
            // Only system counters have a base other than 0: their LaagsteVolgnummer, or 0 when
            // the basis ID is unknown.
            int result = 0;
            if (soort == enumTellerType.SysteemTeller)
            {
                string basisID = TellerStatusBasis.GetBasisID(tellerID);
                SysteemTeller systeemTeller = SysteemTellers.GetItem(basisID);
                if (systeemTeller != null)
                {
                    result = systeemTeller.LaagsteVolgnummer;
                }
            }
            return result;
        }

        public void AddTellerVelden(string tellerID, IEnumerable<ITellerVeld> veldDefs)
        {
            _statusManager.AddTellerVelden(tellerID, veldDefs);
        }

        public string GetTellerTekstWaarde(string indexedTellerID, string defaultValue)
        {
            string result = defaultValue;
            if (!string.IsNullOrEmpty(indexedTellerID))
            {
                // "Naam[2]" reads field 2 of counter "Naam"; an ID without brackets reads field 0.
                string tellerID = StripVeldIndex(indexedTellerID);
                int veldIndex = GetVeldIndex(indexedTellerID);
                result = _statusManager.GetTellerVeld(tellerID, veldIndex, defaultValue);
            }
            return result;
        }

        public void SetTellerVeldTekst(string indexedTellerID, string value)
        {
            if (!string.IsNullOrEmpty(indexedTellerID))
            {
                string tellerID = StripVeldIndex(indexedTellerID);
                int veldIndex = GetVeldIndex(indexedTellerID);
                _statusManager.SetTellerVeld(tellerID, veldIndex, value);
            }
        }

        public static string StripVeldIndex(string indexedTellerID)
        {
            string result = indexedTellerID;
            // Cuts at the first '[', so "Naam[2]" gives "Naam"; the argument must not be null.
            int bodyIndex = indexedTellerID.IndexOf("[");
            if (bodyIndex > -1)
            {
                result = indexedTellerID.Substring(0, bodyIndex);
            }
            return result;
        }

        public static string GetIndexedTellerID(string tellerID, int veldIndex)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(tellerID))
            {
                // "Naam" with 2 gives "Naam[2]"; a negative index or empty ID gives the empty
                // string.
                if (veldIndex >= 0)
                {
                    result = tellerID + "[" + veldIndex.ToString() + "]";
                }
            }
            return result;
        }

        public static bool IsTellerVeld(string tellerID)
        {
            // Field 0 counts as no field: "Naam[0]" gives false here although HasVeldIndex returns
            // true for it.
            return GetVeldIndex(tellerID) > 0;
        }

        public static bool HasVeldIndex(string tellerID)
        {
            return tellerID != StripVeldIndex(tellerID);
        }

        public static int GetVeldIndex(string indexedTellerID)
        {
            int result = 0;
            // The text between the first '[' and the next ']' is parsed with 0 as fallback; a
            // missing ']' also gives 0.
            int bodyIndex = indexedTellerID.IndexOf("[");
            if (bodyIndex > -1)
            {
                int eindIndex = indexedTellerID.IndexOf("]", bodyIndex);
                if (eindIndex > -1)
                {
                    string veldIndex = indexedTellerID.Substring(bodyIndex + 1, eindIndex - bodyIndex - 1);
                    result = XmlHelper.GetIntValue(veldIndex, 0);
                }
            }
            return result;
        }

        public int InitTeller(string tellerID, string tellerDataPad, int startValue, bool isGlobal, int modulo)
        {
            // A missing counter is first created with these same values, then the status manager
            // initialises it.
            CreateIfNotExists(tellerID, tellerDataPad, startValue, isGlobal, modulo);
            return _statusManager.InitTeller(tellerID, tellerDataPad, startValue, isGlobal, modulo);
        }

        public bool SetTellerWaarde(string tellerID, int nieuweWaarde, bool isGlobal, int modulo)
        {
            // A missing counter is created with the new value as its start value.
            CreateIfNotExists(tellerID, string.Empty, nieuweWaarde, isGlobal, modulo);
            return _statusManager.SetTellerWaarde(tellerID, nieuweWaarde, isGlobal, modulo);
        }

        public int IncreaseTeller(string tellerID, int delta)
        {
            return _statusManager.IncreaseTeller(tellerID, delta);
        }

        public void ResetTellerToStartValue(string tellerID)
        {
            _statusManager.ResetTellerToStartValue(tellerID);
        }

        public void ResetAllTellersToStartValue()
        {
            _statusManager.ResetAllTellersToStartValue();
        }
    }
}
