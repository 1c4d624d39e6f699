/*
 * Builds the group definitions and tiles for each level. DoeOvergang must run before CreateLevel,
 * because it stores the current repetition in Herhaling. Only at the start of a section does it
 * rebuild Groepen from the section node. CreateLevel then picks AantalKoppels distinct groups,
 * adds two tiles per group according to the name and index rules, and draws the level.
 */
using static Obraro.Lib;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Obraro.Sound;

namespace Obraro
{
    public class LevelManager : IDefManager
    {

        public DefHerhaling Herhaling { get; private set; }
        public List<DefGroep> Groepen = new List<DefGroep>();

        public void DoeOvergang( ILevelConfig level )
        {
            //wis alle niet actieve geluidskanalen na een level overgang
            //de achtergrond muziek blijft dan wel actief, mits die niet op pauze gezet uitgevoerd moet worden
            GeluidManager.WisGeluiden( true );

            // Groepen are built with the TegelSize of the repetition that opens the section, and
            // later repetitions in that section reuse them.
            Herhaling = new DefHerhaling( level.CurrentHerhalingNode as System.Xml.XmlElement );
            if ( level.IsNieuweSectie )
            {
                Groepen.Clear();
                // Starts at -1 and increments first, so groups are numbered 0, 1, 2 in node order.
                int i = -1;
                foreach (System.Xml.XmlNode node in DefGroep.GroepNodes(level.CurrentSectieNode))
                {
                    i++;
                    Groepen.Add( new DefGroep( node, i, Herhaling.TegelSize ) );
                }
            }
        }

        public ILevel CreateLevel( Grid parent, ILevelConfig levelXml, TellerManager tellerManager )
        {
            Level result = new Level( levelXml, Herhaling, tellerManager );
            if ( Herhaling.NegatieveEvaluatie == false )
            {
                List<DefGroep> gekozenGroepen = RandomSet.KiesUniekeLijst( ref Groepen, Herhaling.AantalKoppels );
                foreach ( DefGroep g in gekozenGroepen )
                {
                    List<DefItem> gekozenItems;
                    // Three cases follow. If equal indices are not allowed, an item is paired with
                    // one of another VolgNr. If different indices are not allowed, the same item
                    // is used twice. Otherwise two distinct items are picked.
                    if ( Herhaling.GelijkeIndexToegestaan == false )
                    {
                        gekozenItems = new List<DefItem>();
                        DefItem di = RandomSet.KiesItem( ref g.Items );
                        gekozenItems.Add( di );

                        DefItem nDi = ZoekNegatief( g, di.VolgNr );
                        gekozenItems.Add( nDi );
                    }
                    else if ( Herhaling.VerschillendeIndexToegestaan == false )
                    {
                        gekozenItems = new List<DefItem>();

                        DefItem di = RandomSet.KiesItem( ref g.Items );
                        gekozenItems.Add( di );
                        gekozenItems.Add( di );

                    }
                    else
                    {
                        gekozenItems = RandomSet.KiesUniekeLijst( ref g.Items, 2 );
                    }

                    foreach ( DefItem i in gekozenItems )
                    {
                        result.Tegels.Add( new Tegel( result, Herhaling, g, i ) );
                    }
                }
            }
            else
            {
                // Negative evaluation takes one tile from each chosen group plus one from a random
                // group with a different name.
                List<DefGroep> gekozenGroepen = RandomSet.KiesUniekeLijst( ref Groepen, Herhaling.AantalKoppels );
                foreach ( DefGroep g in gekozenGroepen )
                {
                    DefItem di = RandomSet.KiesItem( ref g.Items );
                    result.Tegels.Add( new Tegel( result, Herhaling, g, di ) );

                    string mismatch = g.Naam;
                    DefGroep ndg = ZoekNegatief( mismatch );
                    DefItem ddi = RandomSet.KiesItem( ref ndg.Items );
                    result.Tegels.Add( new Tegel( result, Herhaling, ndg, ddi ) );
                }
            }
            result.TekenLevel( parent, levelXml );
            return result;
        }

        /// <summary>
        /// Draws group indices without replacement until one names something other than naam; with
        /// 3 groups the pool starts as 0, 1, 2.
        /// </summary>
        private DefGroep ZoekNegatief( string naam )
        {
            List<int> mogelijk = new List<int>();
            int i = -1;
            while ( i < Groepen.Count - 1 )
            {
                i++;
                mogelijk.Add( i );
            }
            i = -1;
            while ( i < 0 )
            {
                int n = RandomFuncs.RandomIndex( mogelijk.Count );
                int ni = mogelijk[n];
                mogelijk.RemoveAt( n );
                if ( Groepen[ni].Naam != naam )
                {
                    i = ni;
                }
            }
            return Groepen[i];
        }
        /// <summary>
        /// Picks at random among the items whose VolgNr differs from index, and marks the pick with
        /// Kies.
        /// </summary>
        private DefItem ZoekNegatief(DefGroep groep, int index) 
        {
            List<DefItem> mogelijk = new List<DefItem>();
            foreach ( DefItem i in groep.Items )
            {
                if ( i.VolgNr != index ) 
                {
                    mogelijk.Add( i );
                }
            }
            DefItem result = RandomFuncs.RandomItem( mogelijk );
            result.Kies(); 
            return result;
        }

    }
}
