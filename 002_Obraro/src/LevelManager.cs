/*
 * Keeps the definitions for the current section and turns them into a playable level. DoeOvergang
 * re-reads the repetition settings on every transition and, for a new section, also reloads the
 * layers, wheel, players, groups, counters, end conditions and media items. CreateLevel then
 * builds a Level, spreads group items over stacks of questions and draws the level with media
 * stores. CreateLevel relies on the state that DoeOvergang leaves, so DoeOvergang has to run
 * first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Xml;

namespace Obraro
{
    public class LevelManager : IDefManager
    {
        public TellerDefs TellerDefinities = null;
        public List<DefLevelEinde> LevelEindeCondities = new List<DefLevelEinde>();
        public List<DefMediaItem> MediaItems = new List<DefMediaItem>();
        public List<DefGroep> Groepen = new List<DefGroep>();
        public List<DefSpeler> Spelers = new List<DefSpeler>();
        public string ScorePlaatjePad = string.Empty;
        
        static Random _randomGenerator = new Random();

        #region Ophalen items
        /// <summary>
        /// Builds one DefMediaItem for each node that DefMediaItem.MediaItemNodes returns for the
        /// section.
        /// </summary>
        static List<DefMediaItem> LeesMediaItems(XmlNode sectieNode)
        {
            List<DefMediaItem> ml = new List<DefMediaItem>();
            XmlNodeList mediaNodes = DefMediaItem.MediaItemNodes(sectieNode);
            foreach (XmlNode itemNode in mediaNodes)
            {
                var item = new DefMediaItem(itemNode);
                ml.Add(item);
            }
            return ml;
        }

        static List<MediaStore> GetMediaStoresKwis(List<DefMediaItem> defs)
        {
            List<MediaStore> media = new List<MediaStore>();

            foreach (DefMediaItem def in defs)
            {
                MediaStore store = new MediaStore(def);
                media.Add(store);
            }
            return media;
        }
        #endregion

        #region Data omzetten naar werk
        /// <summary>
        /// Used for a single group: the group's chosen counts are reset, then each of the
        /// AantalStapels stacks gets StapelHoogte unique items picked by RandomSet. Every stack is
        /// built with group index 0 and takes its loop counter as its number.
        /// </summary>
        static List<Stapel> VerdeelGroepOverStapels(HerhalingDef herhaling, DefGroep groep)
        {
            var stapels = new List<Stapel>();
            int gewenstAantalStapels = herhaling.AantalStapels;
            int stapelHoogte = herhaling.StapelHoogte;

            var items = groep.Items;
            foreach (DefItem item in items)
            {
                item.ResetAantalKeerGekozen();
            }
            for (int stapelCounter = 0; stapelCounter < gewenstAantalStapels; stapelCounter++)
            {
                var list = RandomSet.KiesUniekeLijst(ref items, stapelHoogte);
                var stapel = CreateStapel(herhaling, new List<DefGroep>() { groep }, 0, stapelCounter, list);
                stapels.Add(stapel);
            }
            return stapels;
        }

        /// <summary>
        /// Fills stacks in rounds by how often a media item has been chosen: round 0 takes items
        /// with count 0, round 1 those with count 1, and so on. For each media item it tries that
        /// item's questions from all groups at random until one fits a group whose list is shorter
        /// than StapelHoogte; a list that reaches that length becomes a stack. The lists are never
        /// emptied, so each group yields at most one stack, and the result can hold fewer than
        /// AantalStapels stacks.
        /// </summary>
        static List<Stapel> GetRandomStapels(HerhalingDef herhaling, List<DefGroep> groepen, List<DefMediaItem> mediaItems)
        {
            List<Stapel> stapels = new List<Stapel>();
            int gewenstAantalStapels = herhaling.AantalStapels;
            int stapelHoogte = herhaling.StapelHoogte;
            // Starts at -1 because the outer loop increments before use, which makes round 0 the
            // first; the loop stops once the counter reaches the number of media items.
            int mediaCounter = -1;
            int stapelCounter = 0;
            List<List<DefItem>> itemsPerGroep = new List<List<DefItem>>();
            foreach (DefGroep groep in groepen)
            {
                itemsPerGroep.Add(new List<DefItem>());
            }

            while (stapelCounter < gewenstAantalStapels && mediaCounter < mediaItems.Count)
            {
                mediaCounter++;
                List<DefMediaItem> mediaItemForCounter = GetMediaItemsFromCounter(mediaItems, mediaCounter);
                while (stapelCounter < gewenstAantalStapels && mediaItemForCounter.Count > 0)
                {
                    DefMediaItem randomMediaItem = GetRandomMediaItem(mediaItemForCounter);
                    List<DefItem> itemsForMedia = GetItemsFromMediaItem(groepen, randomMediaItem);

                    DefItem randomItem = null;
                    // A candidate from a full group is reset to null so the loop tries another;
                    // the loop also ends when the media item has no questions left.
                    while (randomItem == null && itemsForMedia.Count > 0)
                    {
                        randomItem = GetRandomItem(itemsForMedia);
                        itemsForMedia.Remove(randomItem);
                        int groepIndex = GetGroepIndex(groepen, randomItem.Groep);
                        if (itemsPerGroep[groepIndex].Count < stapelHoogte)
                        {
                            itemsPerGroep[groepIndex].Add(randomItem);
                            if (itemsPerGroep[groepIndex].Count == stapelHoogte)
                            {
                                stapels.Add(CreateStapel(herhaling, groepen, groepIndex, stapels.Count, itemsPerGroep[groepIndex]));
                                stapelCounter++;
                            }
                            // Kies is called only when a question was actually placed.
                            randomMediaItem.Kies();
                        }
                        else
                            randomItem = null;
                    }
                    // The media item leaves this round's list whether or not a question was
                    // placed, so the inner loop ends when the list is empty.
                    mediaItemForCounter.Remove(randomMediaItem);
                }
            }
            return stapels;
        }

        static List<DefMediaItem> GetMediaItemsFromCounter(List<DefMediaItem> mediaItems, int mediaCounter)
        {
            List<DefMediaItem> mediaItemForCounter = new List<DefMediaItem>();
            foreach (DefMediaItem m in mediaItems)
            {
                if (m.AantalKeerGekozen() == mediaCounter)
                    mediaItemForCounter.Add(m);
            }
            return mediaItemForCounter;
        }

        /// <summary>
        /// Matches MediaNaam against the media item's Naam with ordinal string equality, across all
        /// groups.
        /// </summary>
        static List<DefItem> GetItemsFromMediaItem(List<DefGroep> groepen, DefMediaItem mediaItem)
        {
            List<DefItem> itemsForMedia = new List<DefItem>();
            foreach (DefGroep groep in groepen)
            {
                foreach (DefItem item in groep.Items)
                {
                    if (item.MediaNaam == mediaItem.Naam)
                        itemsForMedia.Add(item);
                }
            }
            return itemsForMedia;
        }

        static DefMediaItem GetRandomMediaItem(List<DefMediaItem> bronlijst)
        {
            // Random.Next excludes its upper bound, so the index runs from 0 to Count - 1; the
            // only caller passes a non-empty list.
            int randomIndex = _randomGenerator.Next(0, bronlijst.Count);
            return bronlijst[randomIndex];
        }

        static DefItem GetRandomItem(List<DefItem> bronlijst)
        {
            return RandomSet.KiesItem(ref bronlijst);
        }

        /// <summary>
        /// Returns -1 when no group has the name; with repeated names, the last match wins.
        /// </summary>
        static int GetGroepIndex(List<DefGroep> groepen, string groepNaam)
        {
            int groepIndex = -1;
            foreach (DefGroep g in groepen)
            {
                if (g.Naam == groepNaam)
                    groepIndex = groepen.IndexOf(g);
            }
            return groepIndex;
        }

        /// <summary>
        /// Adds one Vraag per item, in list order, to a Stapel numbered stapelCount and named after
        /// the chosen group.
        /// </summary>
        static Stapel CreateStapel(HerhalingDef herhaling, List<DefGroep> groepen, int groepIndex, int stapelCount, List<DefItem> items)
        {
            DefGroep groep = groepen[groepIndex];
            Stapel stapel = new Stapel(stapelCount, groep.Naam);
            foreach (DefItem item in items)
            {
                Vraag vraag = new Vraag(item, herhaling);
                stapel.AddVraag(vraag);
            }
            return stapel;
        }

        #endregion
        public HerhalingDef Herhaling { get; private set; }
        public DefLagen Lagen { get; private set; }
        public DefWiel Wiel { get; private set; }

        public void DoeOvergang(ILevelConfig config)
        {
            GeluidManager.WisGeluiden(true);

            // The repetition settings are re-read even within the same section.
            Herhaling = new HerhalingDef(config.CurrentHerhalingNode as XmlElement);
            if (config.IsNieuweSectie)
            {
                XmlNode node = config.CurrentSectieNode;
                Lagen = DefLagen.GetItem(config.CurrentSectieNode); 
                Wiel = DefWiel.GetItem(config.CurrentSectieNode); 
                // Spelers is refilled in place, so outside references to the list see the new
                // players. The other lists below are cleared and then replaced by new instances,
                // which leaves old references holding empty lists.
                Spelers.Clear();
                List<DefSpeler> spelers = DefSpeler.GetSpelers(node);
                Spelers.AddRange(spelers);
                Groepen.Clear();
                Groepen = DefGroep.CreateList(node, Herhaling);

                // Needs the players loaded above, since it receives their count.
                TellerDefinities = new TellerDefs(node, Spelers.Count);

                LevelEindeCondities.Clear();
                LevelEindeCondities = DefLevelEinde.CreateList(node);

                MediaItems.Clear();
                MediaItems = LeesMediaItems(node);
            }
        }

        public ILevel CreateLevel(Grid parent, ILevelConfig config, TellerManager tellerManager)
        {
            Level level = new Level(parent, Herhaling, Lagen, Wiel, config, tellerManager, TellerDefinities, LevelEindeCondities);

            List<Stapel> stapels;
            // One group with more than one stack uses the per-group distribution; every other
            // case, including a single stack, goes through the media-driven random distribution.
            if (Groepen.Count == 1 && Herhaling.AantalStapels > 1)
            {
                // er is in 1 keer niet genoeg data voor de opgegeven herhalingen, dus deze verdelen we over de stapels.
                stapels = VerdeelGroepOverStapels(Herhaling, Groepen[0]);
            }
            else
            {
                // er zijn meerdere herhalingen nodig dan er data aanwezig is, dus 
                // verdelen we de data random over de stapels.
                stapels = GetRandomStapels(Herhaling, Groepen, MediaItems);
            }
            List<MediaStore> mediaItems = GetMediaStoresKwis(MediaItems);
            level.TekenLevel(parent, config, stapels, mediaItems, Herhaling, Spelers);
            return level;
        }

    }
}
