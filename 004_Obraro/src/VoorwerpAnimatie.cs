/*
 * Animates one object between its defined state and its animation start state. When the animation
 * ends, it fires follow-up triggers on every object of the manager. The public start methods
 * differ only in the callback: each callback first broadcasts an eindeAnimatie trigger carrying
 * the object's AniCode, then reports completion to the object. The knop callback also runs the
 * object's knop actions when that object started the animation itself. Static helpers build the
 * trigger strings that objects use to match these events, from a type and parameters or from raw
 * configuration text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
    public class VoorwerpAnimatie : IWisbaar
    {        
        private VoorwerpMISANOR _curVoorwerp;
        private VoorwerpManager _voorwerpen;
        public string[] Pars { get; private set; }
        public VoorwerpMISANOR Org { get; private set; }

        public VoorwerpAnimatie(VoorwerpManager voorwerpen, VoorwerpMISANOR voorwerp)
        {
            _curVoorwerp = voorwerp;
            _voorwerpen = voorwerpen;
        }

        /// <summary>
        /// Drops the references so the object and the manager are no longer held by this animation.
        /// </summary>
        public void Vernietig()
        {
            _curVoorwerp = null;
            _voorwerpen = null;
            Org = null;
        }

        public void StartLevelAnimatie(bool richtingIsDefault, string[] pars, VoorwerpMISANOR org)
        {
            DoStartAnimatie(richtingIsDefault, _curVoorwerp.Def, pars, org, LevelCallBack);
        }        

        public void StartKnopAnimatie(bool richtingIsDefault, string[] pars, VoorwerpMISANOR org)
        {
            DoStartAnimatie(richtingIsDefault, _curVoorwerp.Def, pars, org, KnopCallBack);
        }

        public void StartNextAnimtatie(bool richtingIsDefault, string[] pars, VoorwerpMISANOR org)
        {
            DoStartAnimatie(richtingIsDefault, _curVoorwerp.Def, pars, org, NextAnimatieCallBack);
        }

        // Door een knopdef naar deze animatie te linken pakt deze animatie de aniDef van deze animatie.
        public void StartAnimatieFromDirectCall(bool richtingIsDefault)
        {
            DoStartAnimatie(richtingIsDefault, _curVoorwerp.Def, new string[] { }, null, NextAnimatieCallBack);
        }

        private void LevelCallBack()
        {
            StartNextAnimaties();
            _curVoorwerp.AnimatieCompletedHandler();
        }

        private void KnopCallBack()
        {
            StartNextAnimaties();
            if (Org != null)
            {
                // Knop actions run only when the triggering object is the animated object itself;
                // otherwise only follow-ups and completion happen.
                if (Org == _curVoorwerp)
                {
                    Org.StartKnopActies();
                }
            }
            _curVoorwerp.AnimatieCompletedHandler();
        }

        private void NextAnimatieCallBack()
        {
            StartNextAnimaties();
            _curVoorwerp.AnimatieCompletedHandler();
        }

        private void DoStartAnimatie(bool richtingIsDefault, VoorwerpDef def, string[] pars, VoorwerpMISANOR org, Action callBack)
        {
            double duur = def.AniDuur;
            // The default direction moves to the object's defined state, the other direction to
            // its AniStart state.
            Point center = richtingIsDefault ? def.Center : def.AniStartCenter;
            double orientation = richtingIsDefault ? def.VoorwerpOrientation : def.AniStartOrientation;
            double opacity = richtingIsDefault ? def.Opacity : def.AniStartOpacity;
            double breedte = richtingIsDefault ? def.Breedte : def.AniStartBreedte;
            double hoogte = richtingIsDefault ? def.Hoogte : def.AniStartHoogte;            
            
            // Pars and Org are stored before starting so that the callbacks, which may run at
            // once, can read them.
            Pars = pars;
            Org = org;
            // A duration of 0 or less applies the target state at once and calls the callback
            // synchronously. The width and height are set to the target size.
            if (duur <= 0)
            {
                _curVoorwerp.Center = center;
                _curVoorwerp.Orientation = orientation;
                _curVoorwerp.Width = breedte;
                _curVoorwerp.Height = hoogte;
                _curVoorwerp.Opacity = opacity;

                callBack();
            }
            else
            {
                // Visibility is refreshed before the scheduler moves the object over duur; the
                // callback is handed to the scheduler.
                _curVoorwerp.UpdateZichtbaarheid();
                LevelBase.Current.Schedular.MisanorMoveTo(_curVoorwerp, duur, center, orientation, opacity, breedte, hoogte, callBack);
            }
        }

        private void StartNextAnimaties()
        {
            var ac = _curVoorwerp.Def.AniCode;
            // Objects without an AniCode start no follow-ups. Every object, this one included,
            // receives the trigger and decides for itself whether to react.
            if (ac != string.Empty)
            {
                foreach (var curVoorwerp in _voorwerpen.Voorwerpen)
                {
                    curVoorwerp.ProcessAnimatieTrigger(_voorwerpen, enumAniTrigger.eindeAnimatie, new object[]{ac}, _curVoorwerp);                    
                }
            }
        }

        public static string GetTriggerString(enumAniTrigger aniType, object[] pars, string voorwerpAniCode)
        {
            string[] parsStrings = null;
            if (pars != null)
            {
                // Elements that are not strings become null rather than failing the conversion.
                parsStrings = pars.Select(n => n as string).ToArray();
            }
            return GetTriggerString(aniType, parsStrings, voorwerpAniCode);
        }
        
        public static string GetTriggerString(enumAniTrigger aniType, string[] pars, string voorwerpAniCode)
        {            
            // Met voorwerpAniCode kan bepaald worden tot welke animatie dit object behoort. 
            // Zonder voorwerpAniCode ontstaat er een 'Triggered by self'.
            // Met voorwerpAniCode ontstaat er een 'Triggered by other'.
            string result = string.Empty;

            string aniName = aniType.ToString();

            // eindeAnimatie needs a parameter: pars starting with x give "eindeAnimatie[x]", and
            // empty pars give an empty string.
            if (aniType == enumAniTrigger.eindeAnimatie)
            {
                if (pars.Length > 0)
                {
                    result = aniName + "[" + pars[0] + "]";
                }
            }
            else if (aniType == enumAniTrigger.knop)
            {
                // Vult de voorwerpen automatisch in als ze geen pars hebben uit de voorwerp configuratie en er een een voorwerpAniCode is.
                if (pars == null)
                {
                    // For knop, null pars give the bare name and a first parameter a gives
                    // "knop[a]"; empty pars fall back to the object's AniCode when one is given.
                    result = aniName;
                }
                else if (pars.Length > 0)
                {
                    result = aniName + "[" + pars[0] + "]";
                }
                else
                {
                    if (!string.IsNullOrEmpty(voorwerpAniCode))
                    {
                        result = aniName + "[" + voorwerpAniCode + "]";
                    }
                    else
                    {
                        result = aniName;
                    }
                }
            }
            else
            {
                // Other trigger types ignore parameters.
                result = aniName;
            }
            return result;
        }

        // Dit is de string zoals het in het voorwerp stond.
        public static string GetTriggerString(string rawString, string voorwerpAniCode)
        {
            string result = string.Empty;
            if (rawString != string.Empty)
            {
                // Check rawString als uit welke string het gebouwd moet worden en haal de voorwerp conditions zo 
                // nodig op.
                var aniTypeString = GetAniTypeNameFromRawTriggerString(rawString);
                if (aniTypeString != string.Empty)
                {
                    enumAniTrigger aniType = GetAniTypeFromString(aniTypeString);
                    var pars = GetParsFromString(rawString);
                    result = GetTriggerString(aniType, pars, voorwerpAniCode);
                }
            }
            return result;
        }

        private static enumAniTrigger GetAniTypeFromString(string value)
        {
            // Enum.Parse is case-sensitive, which holds here because the name comes from the enum
            // itself.
            return (enumAniTrigger)Enum.Parse(typeof(enumAniTrigger), value);
        }

        private static string[] GetParsFromString(string value)
        {
            string[] pars = new string[]{};
            // Takes the text between the first '[' and the first ']' and splits it on commas.
            // Without such a pair the result is an empty array, which for knop leads to the
            // AniCode fallback.
            int brPos = value.IndexOf("[");
            int brPosEnd = value.IndexOf("]");
            if (brPos >= 0 && brPosEnd > brPos)
            {
                string subString = value.Substring(brPos + 1, brPosEnd - brPos - 1);
                pars = subString.Split(',');
            }
            return pars;
        }

        /// <summary>
        /// Zoek de naam van het enumAniTrigger type waarmee de string begint (lowercase vergeleken).
        /// Dit is de string zoals het in het voorwerp stond.
        /// </summary>
        private static string GetAniTypeNameFromRawTriggerString(string rawString)
        {
            string result = string.Empty;

            rawString = rawString.ToLower();
            // The loop does not stop at a match, so when one trigger name is a prefix of another
            // that also matches, the name later in enum order is returned.
            foreach (var curTriggerName in _lcTriggerNames)
            {
                if (StartMet(rawString, curTriggerName))
                {
                    // indexOfTriggerName wordt ook door Enum.GetNames gebruikt.
                    int indexOfTriggerName = _lcTriggerNames.IndexOf(curTriggerName);
                    // Casting the list index back to the enum gives the matching name only when
                    // the enum values are 0, 1, 2 and so on without gaps, since GetNames lists
                    // names by value.
                    result = ((enumAniTrigger)indexOfTriggerName).ToString();
                }
            }
            return result;
        }

        private static bool StartMet(string value, string zoekWaarde)
        {
            return ( (value.Length >= zoekWaarde.Length) && (value.Substring(0, zoekWaarde.Length) == zoekWaarde) );
        }

        /// <summary>
        /// Lower-case names are built once in enum order, and raw text is lower-cased too, so
        /// matching ignores case.
        /// </summary>
        private static List<string> _lcTriggerNames = Enum.GetNames(typeof(enumAniTrigger)).Select(n => n.ToLower()).ToList();
    }
}
