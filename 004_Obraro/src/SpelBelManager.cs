/*
 * Loads bubble animation definitions from an XML section into templates, one per bubble ID, and
 * plays or registers them for game events. Templates get their target canvas from the parent
 * level's bubble layers; any that got none at creation have it filled in when CompleteInit runs,
 * or replaced by TekenItems. Start plays the templates matching a source ID and event directly.
 * Register stores conditional registrations in _regs, which ProcessTrigger filters by event and
 * item keys before calling their start functions. Vernietig releases both lists.
 */
using Obraro;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Obraro
{
    public class SpelBelManager : IWisbaar
    {
        /// <summary>
        /// Supplies BelLagen, the canvases templates draw on; set to null by Vernietig, after which
        /// GetDoelLaag returns null.
        /// </summary>
        private LevelBase Parent;
        /// <summary>
        /// One entry per distinct SpelBelID, as enforced by CreateTemplate; Start plays these
        /// objects themselves, while the Get and Create methods return clones.
        /// </summary>
        private List<SpelBelItem> _templates = new List<SpelBelItem>();
        /// <summary>
        /// Active registrations, filled by Register, emptied by UnRegister and read by
        /// ProcessTrigger and PeekAnimatieTijd.
        /// </summary>
        private List<RegSpelBellen> _regs = new List<RegSpelBellen>();

        /// <summary>
        /// Receives every non-null item that a registration's start function returns during
        /// ProcessTrigger.
        /// </summary>
        public List<SpelBelItem> Items = new List<SpelBelItem>();

        public SpelBelManager (LevelBase parent, System.Xml.XmlNode sectieNode)
        {
            this.Parent = parent;
            List<DefSpelBellen> lijst = DefSpelBellen.CreateList(sectieNode);
            CreateTemplates(lijst);

        }

        #region Creatie templates
        public void CreateTemplates (List<DefSpelBellen> defs)
        {
            if (defs != null)
            {
                foreach (DefSpelBellen def in defs)
                {
                    CreateTemplate(def);
                }
            }
        }

        /// <summary>
        /// Skips a definition whose SpelBelID already matches a template's SourceID, so the first
        /// definition for an ID wins. This check is case-sensitive, while GetTemplate ignores case.
        /// </summary>
        public void CreateTemplate (DefSpelBellen def)
        {
            if (def != null)
            {
                string code = def.SpelBelID;
                SpelBelItem template = _templates.FirstOrDefault(x => x.SourceID == code);
                if (template == null)
                {
                    CreateItem(def, code);
                }
            }
        }

        public void CreateItem (DefSpelBellen def, string sourceID)
        {
            if (def != null)
            {
                int eventValue = Lib.GetEnumValue<enumSpelBellenEvent>(def.Event, 0);
                // The layer may be null here if the index is out of range or the layers do not
                // exist yet; CompleteInit fills such gaps later.
                Canvas doelLaag = Lib.GetItemFromIndex(Parent.BelLagen, def.LaagIndex, null);
                SpelBelItem item = SpelBelItem.Create(def, sourceID, doelLaag);

                if (item != null)
                {
                    _templates.Add(item);
                }
            }
        }

        /// <summary>
        /// Called after construction, once the parent's layers exist, to give templates without a
        /// canvas a fallback layer.
        /// </summary>
        public static void CompleteInit(SpelBelManager manager)
        {
            if (manager != null)
            {
                manager.UpdateDoelLagen();
            }
        }
        #endregion

        #region Beheer templates
        private SpelBelItem GetTemplate(string spelBelID)
        {
            SpelBelItem result = null;

            if (!string.IsNullOrEmpty(spelBelID))
            {
                // Case-insensitive, so "Ster" and "ster" find the same template.
                result = _templates.FirstOrDefault(x => string.Compare(x.Definition.SpelBelID, spelBelID, true) == 0);
            }
            return result;
        }

        /// <summary>
        /// Only templates whose TargetCanvas is still null are changed; canvases already assigned
        /// are kept.
        /// </summary>
        private void UpdateDoelLagen()
        {
            foreach (SpelBelItem template in _templates)
            {
                if (template.TargetCanvas == null)
                {
                    int index = template.Definition.LaagIndex;
                    Canvas doelLaag = GetDoelLaag(index);
                    template.TargetCanvas = doelLaag;
                }
            }
        }

        /// <summary>
        /// Clamps the index to the last layer instead of failing: with three layers, indexes -1 and
        /// 5 both give layer 2, while 1 gives layer 1. Returns null when there is no parent or no
        /// layer.
        /// </summary>
        private Canvas GetDoelLaag(int index)
        {
            Canvas result = null;
            if (Parent != null)
            {
                var belLayers = Parent.BelLagen;

                if (belLayers.Count() > 0)
                {
                    if (index < 0)
                    {
                        result = belLayers.LastOrDefault();
                    }
                    else
                    {
                        if (index > (belLayers.Count() - 1))
                        {
                            result = belLayers.LastOrDefault();
                        }
                        else
                        {
                            result = belLayers[index];
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an independent clone so the caller can change or start it without touching the
        /// stored template; null for an empty or unknown ID.
        /// </summary>
        public SpelBelItem GetItemFromTemplate (string belID)
        {
            SpelBelItem result = null;
            SpelBelItem template = GetTemplate(belID);
            if (template != null)
            {
                result = template.Clone();
            }

            return result;
        }

        public IEnumerable<string> GetTemplateCodes (int belEventValue)
        {
            return _templates.Where(x => x.EventValue == belEventValue).Select(y => y.Definition.SpelBelID);
        }

        public IEnumerable<DefSpelBellen> GetBelDefsFromEvent (int belEventValue)
        {
            return _templates.Where(x => x.EventValue == belEventValue).Select(x => x.Definition).Distinct();
        }

        /// <summary>
        /// Unlike UpdateDoelLagen, this overwrites every template's canvas, falling back to null
        /// when the layer index does not exist in the given list.
        /// </summary>
        public void TekenItems(List<Canvas> belCanvassen)
        {
            foreach (SpelBelItem item in _templates)
            {
                int layerIndex = item.Definition.LaagIndex;
                Canvas belCanvas = Lib.GetItemFromIndex(belCanvassen, layerIndex, null);
                item.TargetCanvas = belCanvas;
            }
        }
        #endregion

        #region Start Animation
        /// <summary>
        /// Returns true if at least one template matched. An event value that cannot be converted
        /// becomes int.MinValue, which normally matches nothing.
        /// </summary>
        public bool Start<T>(Point p, FrameworkElement container, string sourceID, T eventEnumValue, Action callBack)
            where T : struct, IConvertible
        {
            bool result = false;
            
            // All bellen op event
            int eventValue = Lib.GetEnumValue<T>(eventEnumValue, int.MinValue);
            // Sorting by descending duration gives the callback to the longest-running bubble, so
            // it is attached to just one animation.
            var bellen = GetItems(sourceID, eventValue).OrderByDescending(x => x.Definition.BelParameters.Duur);

            foreach (var item in bellen)
            {
                if (result == false)
                {
                    item.Start(p, container, 1d, callBack);
                }
                else
                {
                    item.Start(p, container, 1d, null);
                }

                result = true;
            }
            return result;
        }

        public bool Start<T> (Point p, FrameworkElement container, string sourceID, T eventEnumValue)
            where T : struct, IConvertible
        {
            return Start<T>(p, container, sourceID, eventEnumValue, null);
        }

        /// <summary>
        /// The control's parent must be a FrameworkElement, used as container, and the control's
        /// centre is the start point; otherwise nothing starts and false is returned.
        /// </summary>
        public bool Start<T> (FrameworkElement ctrl, string sourceID, T eventEnumValue, Action callBack)
            where T : struct, IConvertible
        {
            bool result = false;
            if (ctrl != null)
            {
                FrameworkElement container = ctrl.Parent as FrameworkElement;
                if (container != null)
                {
                    Point p = Lib.Controls.GetCenter(ctrl);
                    result = Start<T>(p, container, sourceID, eventEnumValue, callBack);
                }
            }
            return result;
        }

        public bool Start<T> (FrameworkElement ctrl, string sourceID, T eventEnumValue)
            where T : struct, IConvertible
        {
            return Start(ctrl, sourceID, eventEnumValue, null);
        }
        #endregion

        #region Getters
        /// <summary>
        /// Both the source ID and the event value must match exactly.
        /// </summary>
        private IEnumerable<SpelBelItem> GetItems (string sourceID, int eventValue)
        {
            return _templates.Where(x => x.SourceID == sourceID && x.EventValue == eventValue);
        }
        #endregion

        #region voorwaardelijk triggeren
        /// <summary>
        /// Registreert volledige bellen uitgaande van de bel code.
        /// </summary>
        /// <param name="spelBelCodes">De lijst met bel codes die allemaal geregistreerd gaan worden.</param>
        /// <param name="itemKeys">De lijst met vereiste item keys</param>
        /// <returns>Registreer definities</returns>
        public List<RegSpelBellen> Register (string[] spelBelCodes, string[] itemKeys, Action<SpelBelItem> startFunction)
        {
            List<RegSpelBellen> result = new List<RegSpelBellen>();

            if (spelBelCodes != null)
            {
                foreach (var spelBelCode in spelBelCodes)
                {
                    var registers = this.Register(spelBelCode, itemKeys, startFunction);
                    result.AddRange(registers);
                }
            }
            return result;
        }

        /// <summary>
        /// Gives one registration for a known code and an empty list otherwise; keep the returned
        /// list, since it is what UnRegister needs.
        /// </summary>
        public List<RegSpelBellen> Register (string spelBelCode, string[] verEisteItemKeys, Action<SpelBelItem> startFunction)
        {
            List<RegSpelBellen> result = new List<RegSpelBellen>();

            SpelBelItem item = this.GetTemplate(spelBelCode);
            if (item != null)
            {
                DefSpelBellen def = item.Definition;

                // Registreer item
                RegSpelBellen reg = new RegSpelBellen(item, verEisteItemKeys, startFunction);
                _regs.Add(reg);
                result.Add(reg);
            }
            return result;
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift entries not yet visited; the caller's list
        /// ends empty.
        /// </summary>
        public void UnRegister(List<RegSpelBellen> lijst)
        {
            int index = lijst.Count();

            while (index > 0)
            {
                index--;
                var reg = lijst[index];
                lijst.RemoveAt(index);
                if (_regs.Contains(reg))
                {
                    _regs.Remove(reg);
                }
            }
        }

        /// <summary>
        /// Registrations for the event are taken longest animation first, and the callback goes
        /// only to the first one whose filter passes. For times 2, 5 and 3, where only 2 and 3
        /// pass, the registration with time 3 gets it.
        /// </summary>
        public void ProcessTrigger(int triggerEvent, string[] itemKeys, Action callBack)
        {
            // Alle geregistreerde bellen
            var rlist = _regs.Where(x => ((int)x.Template.Definition.Event) == triggerEvent).OrderByDescending(t => t.Template.AnimatieTijd);
            Action ca = callBack;
            foreach (RegSpelBellen reg in rlist)
            {
                DefSpelBellen def = reg.Template.Definition;
                bool f = def.EvalProcessFilter(itemKeys, reg.VereisteItemKeys);
                if (f)
                {
                    SpelBelItem item = reg.CallStartFunction(ca);
                    // Cleared even when the start function returns null, so the callback is passed
                    // on only once.
                    ca = null;
                    if (item != null)
                    {
                        Items.Add(item);
                    }
                }
            }
            // No registration passed the filter, so the callback runs right away and the caller is
            // not left waiting.
            if (ca != null)
            {
                ca();
            }
        }

        public SpelBelItem CreateItemFromTemplate (string code)
        {
            SpelBelItem result = null;
            SpelBelItem template = this.GetTemplate(code);
            if (template != null)
            {
                result = template.Clone();
            }

            return result;
        }

        /// <summary>
        /// Uses the same selection as ProcessTrigger but starts nothing; gives the longest matching
        /// animation time, or 0 when nothing matches.
        /// </summary>
        public double PeekAnimatieTijd (int triggerEvent, string[] itemKeys)
        {
            double result = 0;
            var rlist = _regs.Where(x => ((int)x.Template.Definition.Event) == triggerEvent);
            foreach (RegSpelBellen reg in rlist)
            {
                DefSpelBellen def = reg.Template.Definition;
                bool f = def.EvalProcessFilter(itemKeys, reg.VereisteItemKeys);
                if (f)
                {
                    result = Math.Max(reg.Template.AnimatieTijd, result);
                }
            }

            return result;
        }


        #endregion

        public void ProcessTrigger (int triggerEvent, string[] itemKeys)
        {
            this.ProcessTrigger(triggerEvent, itemKeys, null);
        }

        public void Vernietig()
        {
            this.Parent = null;
            Wisser.RuimopLijst(_templates);
            Wisser.RuimopLijst(_regs);
        }
    }
}
