/*
 * Central registry for all counters of a session. It owns a TellerStatusManager that holds the
 * counter values and receives most reads and writes. It also keeps the system counter list, the
 * game counter definitions of the current section, and the compiled counter functions keyed by
 * lowercased file name. Create compiles every file in the function directory and then makes a
 * counter for each file. The On... callbacks are forwarded to the current VoorwerpManager or
 * SpelTellerManager when one has been set, and are dropped otherwise. Static helpers parse the
 * counter ID syntax: hidden IDs of the form $feeder$Nx and field IDs with a [n] suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Obraro {
    public class TellerManager : TellerManagerBase {
        private TellerStatusManager _statusManager;
        public List<DefSpelTeller> SpelTellerDefinities { get; private set; }
        public SysteemTellerManager SysteemTellers { get; private set; }
        public SpelTellerManager CurSpelTellerManager { get; private set; }
        public VoorwerpManager CurVoorwerpManager { get; private set; }
        public string FunctieDir { get; private set; }
        /// <summary>
        /// Keys are lowercased file names without extension. A value is null when its script failed
        /// to compile or has no Calc.F.
        /// </summary>
        public Dictionary<string, MethodInfo> _tellerFuncs = new Dictionary<string, MethodInfo>();
        #region Init

        private TellerManager(string functieDir) {
            _statusManager = new TellerStatusManager(this);
            SpelTellerDefinities  = new List<DefSpelTeller>();
            SysteemTellers = new SysteemTellerManager();
            FunctieDir = functieDir;
        }

        /// <summary>
        /// The order matters: functions are compiled before the default counters are created, so
        /// each function file already has its _tellerFuncs entry when its counter comes into being.
        /// </summary>
        public static TellerManager Create(string functieDir) {
            var result = new TellerManager(functieDir);

            result.Readfunctions(functieDir);
            result.CreateDefaultFunctieTellers();
            return result;
        }

        public void SetCurVoorwerpManager(VoorwerpManager manager) {
            CurVoorwerpManager = manager;
        }

        /// <summary>
        /// These three callbacks are dropped while no VoorwerpManager is set; otherwise each goes
        /// to the matching static handler, with the manager as first argument.
        /// </summary>
        public void OnTellerUpdate(string tellerID, int newValue, int oldValue) {
            if (CurVoorwerpManager != null) {
                VoorwerpManager.HandleTellerUpdate(CurVoorwerpManager, tellerID, newValue, oldValue);
            }
        }

        public void OnTellerVeldUpdate(string tellerID, string newValue, string oldValue) {
            if (CurVoorwerpManager != null) {
                VoorwerpManager.HandleTellerVeldUpdate(CurVoorwerpManager, tellerID, newValue, oldValue);
            }
        }

        public void OnTellerCreate(string tellerID, int value) {
            if (CurVoorwerpManager != null) {
                VoorwerpManager.HandleTellerCreate(CurVoorwerpManager, tellerID, value);
            }
        }

        /// <summary>
        /// Lets a counter change reach the level-end checks of the current SpelTellerManager;
        /// ignored until one has registered itself.
        /// </summary>
        public void PushSpelTellerChange(string tellerID, int value) {
            if (CurSpelTellerManager != null) {
                CurSpelTellerManager.EvalLevelEinde(tellerID, value);
            }
        }

        // vooraf tellers berekenen die van andere tellers afhanken.
        public Dictionary<string, int> CalcFunctieTellers() {
            return _statusManager.CalcFunctieTellers();
        }

        /// <summary>
        /// Each file in FunctieDir gets a counter named after it, with case kept, start value 0, no
        /// data path, not global and modulo -1, even when its script did not compile. Existing
        /// counters are left unchanged. GetTellerFunctie lowercases on lookup, so the case
        /// difference from the _tellerFuncs keys does not matter.
        /// </summary>
        private void CreateDefaultFunctieTellers() {
            if (ObraroDirectory.Exists(FunctieDir)) {
                foreach (var filePad in ObraroDirectory.GetFiles(FunctieDir)) {
                    var tellerID = System.IO.Path.GetFileNameWithoutExtension(filePad);
                    CreateIfNotExists(tellerID, string.Empty, 0, false, -1);
                }
            }
        }

        /// <summary>
        /// Lookup is case-insensitive through ToLower. Returns null both for an unknown ID and for
        /// a stored failed compilation.
        /// </summary>
        public MethodInfo GetTellerFunctie(string tellerID) {
            MethodInfo result = null;
            string key = tellerID.ToLower();
            if (_tellerFuncs.ContainsKey(key)) {
                result = _tellerFuncs[key];
            }
            return result;
        }

        private void Readfunctions(string dir) {
            if (ObraroDirectory.Exists(dir)) {
                foreach (var filePad in ObraroDirectory.GetFiles(dir)) {
                    var tellerID = System.IO.Path.GetFileNameWithoutExtension(filePad).ToLower();
                    MethodInfo methodInfo = TellerFunctie.Create(filePad);
                    // Two files with the same name but different extensions or case give the same
                    // key; the first compiled function is kept, and a failed compilation is stored as null.
                    if (!_tellerFuncs.ContainsKey(tellerID) || _tellerFuncs[tellerID] == null) {
                        _tellerFuncs[tellerID] = methodInfo;
                    }
                }
            }
        }

        #endregion Init

        #region TellerID-manipulaties

        /// <summary>
        /// Only the first character counts: "$X$1x" is hidden, "X$1" is not, and null or empty
        /// gives false.
        /// </summary>
        public static bool IsHiddenTeller(string tellerID) {
            bool result = false;
            if (!string.IsNullOrEmpty(tellerID)) {
                result = (tellerID.Substring(0, 1) == "$");
            }
            return result;
        }

        /// <summary>
        /// Returns the text between a leading $ and the next $, e.g. "$LevelNr$3x" gives "LevelNr".
        /// The result is empty when there is no leading $, no second $, or an empty name as in
        /// "$$3x".
        /// </summary>
        public static string GetFeederfromHiddenTeller(string tellerID) {
            string result = string.Empty;
            var temp = tellerID;
            if (!string.IsNullOrEmpty(temp)) {
                var startPos = temp.IndexOf("$");
                if (startPos == 0) {
                    temp = temp.Substring(1);
                    var eindPos = temp.IndexOf("$");
                    if (eindPos > 0) {
                        temp = temp.Substring(0, eindPos);
                        result = temp;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Shared by all instances and only ever incremented, so each hidden ID generated in a
        /// process gets a new suffix.
        /// </summary>
        private static int _newHiddenTellerSuffixIndex = 0;

        /// <summary>
        /// Example: the first call with "LevelNr" returns "$LevelNr$1x", and
        /// GetFeederfromHiddenTeller turns that back into "LevelNr".
        /// </summary>
        public static string GetNewHiddenTellerID(string systemTellerID) {
            _newHiddenTellerSuffixIndex++;
            return GetNewHiddenTellerID(systemTellerID, _newHiddenTellerSuffixIndex);
        }
        private static string GetNewHiddenTellerID(string systeemTellerID, int suffixIndex) {
            return "$" + systeemTellerID + "$" + suffixIndex.ToString() + "x";
        }

        /// <summary>
        /// Removes the local counters the status manager lists, then runs
        /// CreateDefaultFunctieTellers again, so any function counter among the removed ones is
        /// recreated with start value 0.
        /// </summary>
        public void WisLokaleTellers() {
            List<string> tellers = _statusManager.GetLijstLocaleTellerIDs();
            foreach (string tellerID in tellers) {
                _statusManager.RemoveTeller(tellerID);
            }
            CreateDefaultFunctieTellers();
        }

        /// <summary>
        /// SpelTellerManager copies this list in its constructor, so for each section this must run
        /// before that section's SpelTellerManager is built.
        /// </summary>
        public void ReadSpelTellerDefinities(ILevelConfig config) {
            SpelTellerDefinities.Clear();
            DefSpelTeller.ExpandList(SpelTellerDefinities, config.CurrentSectieNode);
        }

        public void SetCurSpelTellerManager(SpelTellerManager manager) {
            CurSpelTellerManager = manager;
        }

        /// <summary>
        /// False while no SpelTellerManager is registered; otherwise the basis ID of tellerID is
        /// looked up among that manager's definition basis IDs.
        /// </summary>
        public bool IsSpelTeller(string tellerID) {
            var result = false;
            if (CurSpelTellerManager != null) {
                if (!string.IsNullOrEmpty(tellerID)) {
                    var basisID = TellerStatusBasis.GetBasisID(tellerID);
                    result = CurSpelTellerManager.BasisIDs.BevatString(basisID);
                }
            }
            return result;
        }

        /// <summary>
        /// A hidden ID names its feeder directly. Otherwise the feeder comes from a game counter
        /// definition, found by basis ID in SpelTellerDefinities, whose Event is SysteemTeller.
        /// Non-grouped definitions use the system counter name as it is; grouped ones append the
        /// counter's sequence number plus the system counter's LaagsteVolgnummer. Example: sequence
        /// number 2 and LaagsteVolgnummer 1 give the system counter name with suffix 3. Every other
        /// case, including an unknown system counter or a sequence number of -1 or lower, yields an
        /// empty string.
        /// </summary>
        public string GetFeederID(string tellerID) {
            var result = string.Empty;
            if (!string.IsNullOrEmpty(tellerID)) {
                // Hiddentellers moeten beginnen met speciaal teken
                if (result == string.Empty) {
                    result = GetFeederfromHiddenTeller(tellerID);
                }

                // Tellers worden ontleend aan def-tellers van SysteemTeller-type
                if (result == string.Empty) {
                    var basisID = TellerStatusBasis.GetBasisID(tellerID);
                    var def = SpelTellerDefinities.FirstOrDefault(x => (x.BasisID.IsGelijk(basisID)));
                    if (def != null) {
                        // The event is compared by its enum name rather than by its value.
                        if (def.Event.ToString() == "SysteemTeller") {
                            if (!def.HasVolgnummer) {
                                result = def.SysteemTeller;
                            }
                            else {
                                var volgNummer = TellerStatusBasis.GetVolgnummer(tellerID);
                                if (volgNummer > -1) {
                                    var sysTellerDef = SysteemTellers.Items.FirstOrDefault(x => (x.BasisID.IsGelijk(def.SysteemTeller)));
                                    if (sysTellerDef != null) {
                                        var sysTellerVolgNummer = volgNummer + sysTellerDef.LaagsteVolgnummer;
                                        result = def.SysteemTeller + sysTellerVolgNummer.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        #endregion TellerID-manipulaties

        #region delegaties

        public int TellerCount {
            get { return _statusManager.TellerCount;  }
        }
       
        public bool IsChanged(bool doReset) {
            return _statusManager.IsChanged(doReset);
        }

        public bool TellerExists(string tellerID) {
            return _statusManager.TellerExists(tellerID);
        }

        public IEnumerable<string> GetLijstTellerIDs() {
            return _statusManager.GetLijstTellerIDs();
        }

        public Dictionary<string, int> GetTellerLijst() {
            return _statusManager.GetTellerDictionary();  
        }

        public int GetTellerWaarde(string tellerID, int defaultValue) {
            return _statusManager.GetTellerWaarde(tellerID, defaultValue);
        }

        /// <summary>
        /// For a counter that already exists this changes nothing, so its start value, data path,
        /// global flag and modulo stay as they are.
        /// </summary>
        public void CreateIfNotExists(string tellerID, string tellerDataPad, int startValue, bool isGlobal, int modulo) {
            if (!_statusManager.TellerExists(tellerID)) {
                _statusManager.CreateTeller(tellerID, tellerDataPad, startValue, isGlobal, modulo);
            }
        }

        public void CreateCustomSystemTellers() {
            SysteemTellers.CreateCustomSysteemTellers(this);
        }

        public bool IsSysteemTeller(string tellerID) {
            var result = false;
            if (!string.IsNullOrEmpty(tellerID)) {
                var basisID = TellerStatusBasis.GetBasisID(tellerID);
                result = SysteemTellers.BasisIDs.BevatString(basisID);
            }
            return result;
        }

        public void SetSystemValueFor(string tellerID, int value) {
            _statusManager.SetSystemValueFor(tellerID, value);
        }

        /// <summary>
        /// Checks run in order: a hidden ID is always a VoorwerpTeller, system counters come before
        /// game counters, and anything unmatched is also a VoorwerpTeller.
        /// </summary>
        public enumTellerType GetTellerType(string tellerID) {
            var result = enumTellerType.VoorwerpTeller;
            if (IsHiddenTeller(tellerID)) {
                result = enumTellerType.VoorwerpTeller;
            }
            else if (IsSysteemTeller(tellerID)) {
                result = enumTellerType.SysteemTeller;
            }
            else if (IsSpelTeller(tellerID)) {
                result = enumTellerType.SpelTeller;
            }

            return result;
        }

        /// <summary>
        /// Only system counters get a nonzero base, namely their LaagsteVolgnummer; every other
        /// kind, and an unknown system basis ID, gives 0.
        /// </summary>
        public int GetNameBase(string tellerID, enumTellerType soort) {
            var result = 0;
            if (soort == enumTellerType.SysteemTeller) {
                var basisID = TellerStatusBasis.GetBasisID(tellerID);
                var def = SysteemTellers.GetItem(basisID);
                if (def != null) {
                    result = def.LaagsteVolgnummer;
                }
            }
            return result;
        }

        public void AddTellerVelden(string tellerID, IEnumerable<ITellerVeld> veldDefs) {
            _statusManager.AddTellerVelden(tellerID, veldDefs); 
        }

        /// <summary>
        /// Example: "Score[2]" reads field 2 of counter "Score", while an ID without brackets reads
        /// field 0. Null or empty returns defaultValue.
        /// </summary>
        public string GetTellerTekstWaarde(string indexedTellerID, string defaultValue) {
            string result = defaultValue;
            if (!string.IsNullOrEmpty(indexedTellerID)) {
                var tellerID = StripVeldIndex(indexedTellerID);
                var veldIndex = GetVeldIndex(indexedTellerID);
                result = _statusManager.GetTellerVeld(tellerID, veldIndex, defaultValue);
            }
            return result;
        }

        /// <summary>
        /// Writes to the same counter and field that GetTellerTekstWaarde would read for that ID;
        /// null or empty does nothing.
        /// </summary>
        public void SetTellerVeldTekst(string indexedTellerID, string value) {
            if (!string.IsNullOrEmpty(indexedTellerID)) {
                var tellerID = StripVeldIndex(indexedTellerID);
                var veldIndex = GetVeldIndex(indexedTellerID);
                _statusManager.SetTellerVeld(tellerID, veldIndex, value);
            }
        }

        /// <summary>
        /// Cuts at the first '[', so "X[3]" gives "X", and an ID without '[' comes back unchanged.
        /// </summary>
        public static string StripVeldIndex(string indexedTellerID) {
            var result = indexedTellerID;
            int startPos = indexedTellerID.IndexOf("[");
            if (startPos > -1) {
                result = indexedTellerID.Substring(0, startPos);
            }
            return result;
        }

        /// <summary>
        /// Inverse of StripVeldIndex and GetVeldIndex: ("X", 3) gives "X[3]", while an empty ID or
        /// a negative index gives an empty string.
        /// </summary>
        public static string GetIndexedTellerID(string tellerID, int veldIndex) {
            var result = string.Empty;
            if (!string.IsNullOrEmpty(tellerID) && (veldIndex >= 0)) {
                result = tellerID + "[" + veldIndex.ToString() + "]";
            }
            return result;
        }

        /// <summary>
        /// Index 0 does not count as a field here, so "X[0]" is not a field even though
        /// HasVeldIndex is true for it.
        /// </summary>
        public static bool IsTellerVeld(string tellerID) {
            return (GetVeldIndex(tellerID) > 0);
        }

        public static bool HasVeldIndex(string tellerID) {
            return (tellerID != StripVeldIndex(tellerID));
        }

        /// <summary>
        /// Parses the text between the first '[' and the next ']'. With no '[' or no closing ']',
        /// the index is 0.
        /// </summary>
        public static int GetVeldIndex(string indexedTellerID) {
            int result = 0;
            int startPos = indexedTellerID.IndexOf("[");
            if (startPos > -1) {
                var endPos = indexedTellerID.IndexOf("]", startPos);
                if (endPos > -1) {
                    var index = indexedTellerID.Substring(startPos + 1, endPos - startPos - 1);
                    result = index.GetIntValue(0);
                }
            }
            return result;
        }
        #endregion delegaties

        /// <summary>
        /// A missing counter is first created with the same values, so the status manager's
        /// InitTeller always finds it; the returned value comes from that second call.
        /// </summary>
        public int InitTeller(string tellerID, string tellerDataPad, int startValue, bool isGlobal, int modulo) {
            CreateIfNotExists(tellerID, tellerDataPad, startValue, isGlobal, modulo);
            return _statusManager.InitTeller(tellerID, tellerDataPad, startValue, isGlobal, modulo);
        }

        /// <summary>
        /// A missing counter is created with nieuweWaarde as its start value before the value is
        /// set.
        /// </summary>
        public bool SetTellerWaarde(string tellerID, int nieuweWaarde, bool isGlobal, int modulo) {
            CreateIfNotExists(tellerID, string.Empty, nieuweWaarde, isGlobal, modulo);
            return _statusManager.SetTellerWaarde(tellerID, nieuweWaarde, isGlobal, modulo);
        }

        public int IncreaseTeller(string tellerID, int delta) {
            return _statusManager.IncreaseTeller(tellerID, delta);
        }

        public void ResetTellerToStartValue(string tellerID) {
            _statusManager.ResetTellerToStartValue(tellerID);
        }

        public void ResetAllTellersToStartValue() {
            _statusManager.ResetAllTellersToStartValue();
        }
    }
    /// <summary>
    /// Base class with an empty CreateSystemTellers hook, which TellerManager does not override.
    /// </summary>
    public class TellerManagerBase {
        public TellerManagerBase() {
        }
        public virtual void CreateSystemTellers() {
        }
    }
}
