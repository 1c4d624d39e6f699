using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Xml;
using Obraro.Sound;

namespace Obraro
{
    /// <summary>
    /// Station voor managen geluid.
    /// 
    /// </summary>
    public static class GeluidManager
    {
        private static bool _geluidVlag = true;
        private static Grid _mediaElementGrid;
        /// <summary>
        /// _geluiden and _geluidCodes are parallel: _geluidCodes[i] is the code of _geluiden[i].
        /// GeluidFromCode depends on this, so every add and remove must change both lists together.
        /// </summary>
        private static List<Geluid> _geluiden = new List<Geluid>();
        private static List<string> _geluidCodes = new List<string>();
        /// <summary>
        /// Filled in Init straight from disk, not through ObraroDirectory.
        /// </summary>
        public static List<string> GeluidDirFiles = new List<string>();
        private static string _geluidDir;

        public static string BeginAnimatieGeluidCode;
        public static string AchtergrondGeluidCode;
        public static string LevelCompletedGeluidCode;
        public static string EindAnimatieGeluidCode;

        

        

        public static bool GeluidIsAan
        {
            get { return _geluidVlag; }
            set
            {
                //een off-beurt...
                bool result = _geluidVlag && !value;

                //een on-beurt
                bool speelAchtergrondWeer = false;
                // The background sound restarts only when switching from off to on while the
                // current level is in its play phase.
                if (!_geluidVlag && value)
                {
                    var l = LevelBase.Current;
                    if (l != null)
                    {
                        speelAchtergrondWeer = l.IsSpeelFase;
                    }
                }

                // The flag is set before stopping or restarting. StartGeluid checks GeluidIsAan,
                // so setting it later would keep the background sound from starting.
                _geluidVlag = value;
                if (result)
                {
                    StopGeluiden();
                }

                if (speelAchtergrondWeer)
                {
                    StartAchtergrondGeluid();
                }
            }
        }

        /// <summary>
        /// Init de management voor geluiden.
        /// </summary>
        /// <param name="mediaElementGrid">Grid waarin te tonen mediaelementen te vinden ijn.</param>
        public static void Init(Grid mediaElementGrid)
        {
            _mediaElementGrid = mediaElementGrid;

            // Every Init switches sound on, overriding an earlier off.
            GeluidIsAan = true;

            _geluidDir = Path.Combine(StartupPars.DataDir, XmlHelper.GeluidDir);

            GeluidDirFiles.Clear();

            if (Directory.Exists(_geluidDir))
            {
                var plaatjesBestanden = Directory.GetFiles(_geluidDir);
                GeluidDirFiles.AddRange(plaatjesBestanden);
            }
        }

        /// <summary>
        /// Start geluid wacht totdat geluid gedaan is.
        /// De sendercode is de sender van het event indien geluidCode SpecialeGeluidCodes.GeenGeluid is.
        /// </summary>
        public static void StartGeluid(string[] geluidCodes, System.Action eindeGeluidActie)
        {
            // With an empty list, the callback runs at once and synchronously.
            if (geluidCodes.Length == 0)
            {
                if (eindeGeluidActie != null)
                {
                    eindeGeluidActie();
                }
            }
            else if (geluidCodes.Length == 1)
            {
                StartGeluid(geluidCodes[0], eindeGeluidActie);
            }
            else
            {
                //starten eerste, op einde van eerste roept deze methode opnieuw aan, totdat allemaal gedaan is.
                int aantalWachtrij = geluidCodes.Length - 1;
                // Each step plays the first code and passes the rest on as a new array. For
                // example, {a,b,c} plays a, then {b,c}, then {c}, and the original callback runs
                // after c.
                var wachtrij = new string[aantalWachtrij];
                for (int i = 0; i < aantalWachtrij; i++) { wachtrij[i] = geluidCodes[i + 1]; }

                System.Action acEinde = 
                    delegate ()
                    {
                        StartGeluid(wachtrij, eindeGeluidActie);
                    };

                StartGeluid(geluidCodes[0], acEinde);
            }
        }

        public static bool IsRepeatGeluid(string geluidCode)
        {
            bool result = false;
            var gl = GeluidFromCode(geluidCode);
            if (gl != null)
            {
                result = gl.GeluidType == enumGeluidType.Repeat;
            }

            return result;
        }

        /// <summary>
        /// Start geluid wacht totdat geluid gedaan is.
        /// De sendercode is de sender van het event indien geluidCode SpecialeGeluidCodes.GeenGeluid is.
        /// </summary>
        public static void StartGeluid(string geluidCode, System.Action eindeGeluidActie)
        {
            //zoek naar geluid met code met GeluidCode.

            var g = GeluidFromCode(geluidCode);
            // When sound is off or the code is unknown, the callback runs immediately, so callers
            // that wait for the end still continue.
            if (GeluidIsAan && g != null)
            {
                g.StartGeluid(eindeGeluidActie);
            }
            else
            {
                //als dit niet het geval is, event direct doorsturen.
                if (eindeGeluidActie != null) { eindeGeluidActie(); }
            }
        }

        /// <summary>
        /// Start geluid. Maar doe er verder niks mee.
        /// </summary>
        public static void StartGeluid(string geluidCode)
        {
            StartGeluid(geluidCode, null);
        }


        public static void StopGeluid(string geluidCode)
        {
            StopGeluid(geluidCode, false);
        }

        public static void StopGeluid(string geluidCode, bool metCallBack)
        {
            Geluid g = GeluidFromCode(geluidCode);
            if (g != null)
            {
                g.StopGeluid(metCallBack);
            }
        }
        /// <summary>
        /// Stopt alle geluiden vortijdig.
        /// Let op: geeft einde callback aan alle geluiden die nog niet geeindigd zijn.
        /// </summary>
        public static void StopGeluidMetCallBack()
        {
            foreach (Geluid g in _geluiden)
            {
                g.StopGeluid(true);
            }
        }

        /// <summary>
        /// Stopt alle geluiden vortijdig.
        /// </summary>
        public static void StopGeluiden()
        {
            foreach (Geluid g in _geluiden)
            {
                g.StopGeluid();
            }
        }

        /// <summary>
        /// Voeg een geluid toe.
        /// </summary>
        public static string AddGeluid(string code, System.Xml.XmlNode geluidNode)
        {
            bool blnTerug = false;
            // An empty code returns an empty string. A code that is already loaded counts as
            // success and is returned without reloading.
            if (code != string.Empty)
            {
                if (!_geluidCodes.Contains(code))
                {
                    if (geluidNode != null)
                    {
                        Geluid g = new Geluid(geluidNode, _mediaElementGrid, _geluidDir);
                        // A sound without channels is not stored and an empty string is returned.
                        if (g.Kanalen.Count > 0)
                        {
                            _geluiden.Add(g);
                            _geluidCodes.Add(g.GeluidCode);
                            blnTerug = true;
                        }
                    }
                }
                else
                {
                    blnTerug = true;
                }
            }
            return blnTerug ? code : string.Empty;
        }

        /// <summary>
        /// Voeg een node toe aan de verzameling nodes.
        /// </summary>
        public static string AddGeluid(string code)
        {
            XmlNode geluidNode = XmlHelper.GetGeluidNode(code);
            return AddGeluid(code, geluidNode);
        }

        /// <summary>
        /// Geeft true als geluid 'geladen' is.
        /// </summary>
        public static bool IsToegevoegd(string code)
        {
            return !string.IsNullOrEmpty(code) && _geluidCodes.Contains(code);
        }

        /// <summary>
        /// Wis alle geluiden.
        /// </summary>
        /// <param name="excludeIfPlaying">Als true worden geluiden die nog spelen niet gewist met de gedachte dat we die weer kunnen gebruiken.</param>
        public static void WisGeluiden(bool excludeIfPlaying)
        {
            int i = 0;

            // i only advances for items that are kept. WisGeluid removes the item at i, so the
            // next one shifts into position i.
            while (i < _geluiden.Count)
            {
                var item = _geluiden[i];
                if (item != null && excludeIfPlaying && item.IsPlaying)
                {
                    i++;
                }
                else
                {
                    WisGeluid(item);
                }
            }
        }

        /// <summary>
        /// Wis geluid.
        /// </summary>
        public static void WisGeluid(Geluid item)
        {
            // Removed from both lists together so their indexes stay aligned, then closed.
            _geluidCodes.Remove(item.GeluidCode);
            _geluiden.Remove(item);
            item.Close();
        }

        /// <summary>
        /// Geeft geluid-element o.b.v. de code.
        /// </summary>
        private static Geluid GeluidFromCode(string code)
        {
            Geluid result = null;
            if (!string.IsNullOrEmpty(code))
            {
                if (_geluidCodes.Contains(code))
                {
                    // This index lookup relies on the two lists being parallel.
                    result = _geluiden[_geluidCodes.IndexOf(code)];
                }
            }
            return result;
        }


        /// <summary>
        /// Neem alle hoofd-geluidnode attributen  op in geluidManager
        /// </summary>
        public static void AddHoofdGeluiden(XmlElement herhalingNode)
        {
            if (herhalingNode != null)
            {

                BeginAnimatieGeluidCode = XmlHelper.GetGeluidCodeAttributeValue(herhalingNode, "BeginAnimatieGeluidCode", string.Empty);
                AchtergrondGeluidCode = XmlHelper.GetGeluidCodeAttributeValue(herhalingNode, "AchtergrondGeluidCode", string.Empty);
                LevelCompletedGeluidCode = XmlHelper.GetGeluidCodeAttributeValue(herhalingNode, "LevelCompletedGeluidCode", string.Empty);
                EindAnimatieGeluidCode = XmlHelper.GetGeluidCodeAttributeValue(herhalingNode, "EindAnimatieGeluidCode", string.Empty);

                // Each code is replaced by AddGeluid's result, so a code that could not be loaded
                // becomes empty, and starting it then only runs the callback.
                BeginAnimatieGeluidCode = AddGeluid(BeginAnimatieGeluidCode);
                AchtergrondGeluidCode = AddGeluid(AchtergrondGeluidCode);
                LevelCompletedGeluidCode = AddGeluid(LevelCompletedGeluidCode);
                EindAnimatieGeluidCode = AddGeluid(EindAnimatieGeluidCode);
            }


        }


        #region Special funcities voor de attribuut 'hoofdgeluiden'

        /// <summary>
        /// <para>
        /// True als geluid aan het spelen is wat geluidcode van het geluid is GET('BeginAnimatieGeluidCode')
        /// Let op: geen onderscheid tussen repeat en normaal geluid kan worden gemaakt...
        /// Let op: Als geluid leeg is dan kan dit dus niet beeindigd worden.
        /// </para>
        /// <para>
        /// Wordt bijv gebruikt in leraar animatie scene om te bepalen of geluid einde animatie moet worden gestart na timed fasen.
        /// </para>
        /// <seealso cref="Obraro.GeluidManager.BeginAnimatieGeluidCode"/>
        /// </summary>
        public static bool IsHoofdgeluidPlaying
        {
            // Set by StartHoofdGeluid and cleared by StopHoofdGeluid or when a non-repeating main
            // sound ends. Only one main sound is tracked at a time.
            get { return _curHoofdGeluidCode != string.Empty; }
        }

        public static bool IsBeginAnimatieGeluidPlaying
        {
            // When two main-sound attributes hold the same code, several of these properties
            // report true together.
            get { return IsHoofdgeluidPlaying && _curHoofdGeluidCode == BeginAnimatieGeluidCode; }
        }
        public static bool IsEindAnimatieGeluidPlaying
        {
            get { return IsHoofdgeluidPlaying && _curHoofdGeluidCode == EindAnimatieGeluidCode; }
        }
        public static bool IsAchtergrondGeluidPlaying
        {
            get { return IsHoofdgeluidPlaying && _curHoofdGeluidCode == AchtergrondGeluidCode; }
        }
        public static bool IsLevelCompletedGeluidPlaying
        {
            get { return IsHoofdgeluidPlaying && _curHoofdGeluidCode == LevelCompletedGeluidCode; }
        }

        public static void StartBeginAnimatieGeluid(System.Action vervolgActie)
        {
            StartHoofdGeluid(BeginAnimatieGeluidCode, vervolgActie);
        }
        public static void StartBeginAnimatieGeluid()
        {
            StartBeginAnimatieGeluid(null);
        }

        public static void StartAchtergrondGeluid()
        {
            StartHoofdGeluid(AchtergrondGeluidCode);
        }

        /// <summary>
        /// Einde van animatie is begonnen, zet het geluid achter animatie om te spelen.
        /// <para>
        /// AANBEVELING: GET('<seealso cref="Obraro.GeluidManager.LevelCompletedGeluidCode"/>') mag niet none-repeat zijn.
        /// </para>
        /// </summary>
        public static void StartLevelCompletedGeluid(System.Action eindeGeluidActie)
        {
            StartHoofdGeluid(LevelCompletedGeluidCode, eindeGeluidActie);
        }

        public static void StartEindAnimatieGeluid(System.Action vervolgActie)
        {
            StartHoofdGeluid(EindAnimatieGeluidCode, vervolgActie);
        }

        public static void StartEindAnimatieGeluid()
        {
            StartEindAnimatieGeluid(null);
        }


        private static string _curHoofdGeluidCode = string.Empty;
        private static System.Action _curHoofdGeluidVervolg = null;


        public static void StartHoofdGeluid(string geluidCode, System.Action vervolgActie)
        {
            // The previous main sound is stopped without a callback, so its follow-up action never
            // runs. With no main sound the code is empty and nothing is stopped.
            StopGeluid(_curHoofdGeluidCode);

            _curHoofdGeluidCode = geluidCode;
            _curHoofdGeluidVervolg = vervolgActie;
            // If the code is unknown or sound is off, EindeHoofdGeluid runs right here, clearing
            // the code and running vervolgActie before this method returns.
            StartGeluid(_curHoofdGeluidCode, EindeHoofdGeluid);
        }

        private static void EindeHoofdGeluid()
        {
            // A repeating sound keeps its code set because it loops until stopped, and its
            // vervolgActie is not run here.
            if (!IsRepeatGeluid(_curHoofdGeluidCode))
            {
                _curHoofdGeluidCode = string.Empty;
                if (_curHoofdGeluidVervolg != null) _curHoofdGeluidVervolg();
            }
        }

        public static void StartHoofdGeluid(string geluidCode)
        {
            StartHoofdGeluid(geluidCode, null);
        }

        public static void StopHoofdGeluid()
        {
            StopGeluid(_curHoofdGeluidCode);
            // Stopped without a callback, so the stored follow-up action never runs.
            _curHoofdGeluidCode = string.Empty;
        }


        #endregion





    }
}
