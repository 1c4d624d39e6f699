/*
 * Runs one tile-pairing round. LevelManager.CreateLevel fills Tegels and then calls TekenLevel,
 * which adds the layers, draws the tiles and counts their groups. GetKlikTegel finds the nearest
 * unpaired tile that may join a given one, KlikTegels turns two tiles into a Paar, and
 * TestEindeLevel ends the level when enough pairs show. Touch is enabled only after the begin
 * animation; VernietigLevel tears everything down.
 */
using static Obraro.Lib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Surface.Presentation.Controls;

namespace Obraro
{
    /// <summary>
    /// These seven attributes list, in the same order and under the same names, the layers
    /// TekenLevel adds, grouped by the same C0 to C3 markers.
    /// </summary>
    [LaagInfo( enumLaagSoort.voorwerplaag )]
    //C0
    [LaagInfo( enumLaagSoort.bellaag )]
    [LaagInfo( enumLaagSoort.combinatielaag, LaagNaam = "TegelLaag" )]
    //C1
    [LaagInfo( enumLaagSoort.voorwerplaag )]
    [LaagInfo( enumLaagSoort.itemlaag, LaagNaam = "TegelVerplaatsLaag" )]
    //C2
    [LaagInfo( enumLaagSoort.bellaag )]
    //C3
    [LaagInfo( enumLaagSoort.voorwerplaag )]
    public class Level : LevelBase
    {
        //De laag waarin de kinderen staan gedefinieerd
        public ScatterView TegelLaag;
        public Canvas TegelVerplaatsLaag;
        public Canvas BelLaag;

        /// <summary>
        /// Must be filled before TekenLevel runs; a tile drops out of GetKlikTegel once
        /// IsHelftVanPaar is set.
        /// </summary>
        public List<Tegel> Tegels = new List<Tegel>();
        public List<Paar> Paren = new List<Paar>();
        public double TegelSize { get; private set; }
        public double KlikStraal { get; private set; }
        /// <summary>
        /// TestEindeLevel ends the level when this many pairs are visible.
        /// </summary>
        public double AantalKoppels { get; private set; }
        public bool NegatieveEvaluatie { get; private set; }
        /// <summary>
        /// Together with IndexVerschillendToegestaan, decides in EvalIndices which VolgNr relations
        /// may pair.
        /// </summary>
        public bool IndexGelijkToegestaan { get; private set; }
        public bool IndexVerschillendToegestaan { get; private set; }
        public bool IndexBasedKlikVolgorde { get; private set; }

        public DefHerhaling Definition { get; private set; }
        public List<DefGroep> Groepen = new List<DefGroep>();

        private List<AniItemBase> _beginAnimatieItems = new List<AniItemBase>();
        private List<AniItemBase> _eindAnimatieItems = new List<AniItemBase>();
        private List<SpelBelItem> _spelBelItems = new List<SpelBelItem>();

        /// <summary>
        /// Definition is kept because the orientation and combine members delegate to it until
        /// VernietigLevel sets it to null.
        /// </summary>
        public Level( ILevelConfig levelXml, DefHerhaling herhaling, TellerManager tellerManager )
            : base( levelXml, tellerManager )
        {
            Definition = herhaling;
            AantalKoppels = herhaling.AantalKoppels;
            TegelSize = herhaling.TegelSize;
            KlikStraal = herhaling.KlikStraal;
            NegatieveEvaluatie = herhaling.NegatieveEvaluatie;
            IndexGelijkToegestaan = herhaling.GelijkeIndexToegestaan;
            IndexVerschillendToegestaan = herhaling.VerschillendeIndexToegestaan;
            IndexBasedKlikVolgorde = herhaling.IndexGebaseerdeKlikVolgorde;

        }

        /// <summary>
        /// Runs the base Vernietig first, then clears the animation, tile and pair lists and
        /// removes the three stored layers from parent. After this call, OrientatieInBereik,
        /// GetRandomOrientatie and the CombineerDoor properties can no longer be used, because
        /// Definition is null.
        /// </summary>
        public override void VernietigLevel( Grid parent )
        {
            Vernietig();

            Wisser.RuimopLijst( _beginAnimatieItems );
            Wisser.RuimopLijst( _eindAnimatieItems );
            Wisser.RuimopLijst( _spelBelItems );

            Wisser.RuimopLijst( Tegels );
            Wisser.RuimopLijst( Paren );

            parent.Children.Remove( TegelLaag );
            parent.Children.Remove( TegelVerplaatsLaag );
            parent.Children.Remove( BelLaag );
            Definition = null;
        }

        public void TekenLevel( Grid containerCtrl, ILevelConfig levelXml )
        {
            //C0
            AddVoorwerpLaag( containerCtrl );
            AddBelLaag( containerCtrl );

            //C1
            TegelLaag = AddCombinatieLaag( containerCtrl, "TegelLaag" );

            //C2
            AddVoorwerpLaag( containerCtrl );
            TegelVerplaatsLaag = AddItemLaag<Canvas>( containerCtrl, "TegelVerplaatsLaag" );

            //C3
            BelLaag = AddBelLaag( containerCtrl );
            AddVoorwerpLaag( containerCtrl );

            //Doe de content
            foreach ( Tegel t in Tegels )
            {
                t.Teken( TegelLaag, ScaleHelper.VeldMidden );
            }

            // Holds one entry per distinct DefGroep among the placed tiles. For example, three
            // pairs with equal names give three groups, registered as the Groep item count.
            Groepen = Tegels.Select( x => x.Groep ).Distinct().ToList();
            SpelTellers.RegisterItemCount( "Groep", Groepen.Count );

            // The handler goes through Level.Current and shows the level-complete pop-up.
            Voorwerpen.LevelCompleted += Voorwerpen_LevelCompleted;
            TekenVoorwerpen( levelXml );
        }


        /// <summary>
        /// Returns the unpaired tile nearest to cur that may join it, or null. A candidate must
        /// differ from cur, pass EvalNamen and EvalIndices, and have a glue or stacking distance
        /// below KlikStraal. The smallest distance wins; on a tie the earlier tile in Tegels stays.
        /// With neither combine mode on, every distance stays double.MaxValue and nothing is
        /// accepted.
        /// </summary>
        public Tegel GetKlikTegel( Tegel cur )
        {
            Tegel tegel = null;
            if ( !cur.IsHelftVanPaar )
            {
                double afstand = double.MaxValue;
                foreach ( Tegel t in Tegels )
                {
                    if ( !t.IsHelftVanPaar &&
                        EvalNamen( t.Naam, cur.Naam ) &&
                        EvalIndices( t.VolgNr, cur.VolgNr ) )
                    {

                        if ( t.Equals( cur ) == false )
                        {
                            double centerAfstand = Point.Subtract( cur.Center, t.Center ).Length;

                            double plakAfstand = double.MaxValue;
                            // Glue distance tries both arrangements, cur left of t and t left of
                            // cur; an arrangement counts only if TegelVolgordeIsOk allows that
                            // order. Example: a1 = 30 with a2 disallowed gives 30, which is
                            // accepted when KlikStraal is 40.
                            if ( CombineerDoorPlakken )
                            {
                                double a1 = double.MaxValue;
                                if ( TegelVolgordeIsOk( cur, t ) )
                                {
                                    Point p1 = cur.PlakpuntRechts;
                                    Point p2 = t.PlakpuntLinks;
                                    a1 = Point.Subtract( p1, p2 ).Length;
                                }

                                double a2 = double.MaxValue;
                                if ( TegelVolgordeIsOk( t, cur ) )
                                {
                                    Point p1 = t.PlakpuntRechts;
                                    Point p2 = cur.PlakpuntLinks;

                                    a2 = Point.Subtract( p1, p2 ).Length;
                                }
                                plakAfstand = Math.Min( a1, a2 );

                            }

                            double stapelAfstand = double.MaxValue;
                            if ( CombineerDoorStapelen )
                            {
                                // Stacking measures center to center, with no order rule.
                                stapelAfstand = Point.Subtract( cur.Center, t.Center ).Length;
                            }

                            double curAfstand = Math.Min( plakAfstand, stapelAfstand );
                            if ( curAfstand < KlikStraal && curAfstand < afstand )
                            {
                                afstand = curAfstand;
                                tegel = t;
                            }
                        }
                    }
                }
            }
            return tegel;
        }

        void Voorwerpen_LevelCompleted( object sender, EventArgs e )
        {
            Level.Current.StarPopUpImageLevelVoltooid();

        }

        /// <summary>
        /// Shows the pop-up only when the object manager reports a next-level object.
        /// </summary>
        public void StarPopUpImageLevelVoltooid()
        {
            if ( Voorwerpen.VolgendeLevelVoorwerpBestaat() )
            {

                string[] keys = DefPopUpImage.ItemKeys( -1 );
                PopUpManager.ProcessTrigger( 2, keys );
            }
        }




        /// <summary>
        /// Compares two keys in turn. Index-based, VolgNr decides first and GroepVolgNr breaks
        /// ties; otherwise the reverse. Example: left VolgNr 2 in group 5 against right VolgNr 3 in
        /// group 1 passes index-based but fails group-based. Tiles equal on both keys pass in
        /// either order.
        /// </summary>
        private bool TegelVolgordeIsOk( Tegel tegelLinks, Tegel tegelRechts )
        {
            bool result = false;
            if ( IndexBasedKlikVolgorde )
            {
                if ( tegelLinks.VolgNr < tegelRechts.VolgNr )
                {
                    result = true;
                }
                else if ( tegelLinks.VolgNr == tegelRechts.VolgNr )
                {
                    result = tegelLinks.GroepVolgNr <= tegelRechts.GroepVolgNr;
                }
            }
            else
            {
                if ( tegelLinks.GroepVolgNr < tegelRechts.GroepVolgNr )
                {
                    result = true;
                }
                else if ( tegelLinks.GroepVolgNr == tegelRechts.GroepVolgNr )
                {
                    result = tegelLinks.VolgNr <= tegelRechts.VolgNr;
                }
            }
            return result;
        }

        private bool EvalNamen( string n1, string n2 ) 
        {
            bool result=false;
            if ( NegatieveEvaluatie )
            {
                result = n1 != n2;
            }
            else 
            {
                result = n1 == n2;
            }
            return result;

        }


        /// <summary>
        /// ORs the allowed relations: with both flags true every pair passes, with both false none
        /// does.
        /// </summary>
        private bool EvalIndices( int n1, int n2 )
        {
            bool result = false;
            if ( IndexGelijkToegestaan )
            {
                result = result || n1 == n2;
            }
            if ( IndexVerschillendToegestaan )
            {
                result = result || n1 != n2;
            }
            return result;
        }

        /// <summary>
        /// With AantalKoppels 3, the third visible pair ends the level; a cleared ContinueVlag ends
        /// it at once.
        /// </summary>
        public void TestEindeLevel()
        {
            if ( !SpelTellers.ContinueVlag || Paren.Where( x => x.ZichtBaar ).Count() == AantalKoppels )
            {
                Voorwerpen.StatusToLevelEinde( true );
            }
        }

        public bool OrientatieInBereik( double orientatie )
        {
            return Definition.OrientatieInBereik( orientatie );
        }

        public double GetRandomOrientatie()
        {
            return Definition.GetRandomOrientatie();
        }

        public bool CombineerDoorPlakken
        {
            get
            {
                return Definition.CombineerDoorPlakken;
            }
        }

        public bool CombineerDoorStapelen
        {
            get
            {
                return Definition.CombineerDoorStapelen;
            }
        }


        /// <summary>
        /// Each tile gets a random field point spaced from earlier ones, shrinks to 2 by 2, and
        /// starts outside that point at an orientation 45 to 135 below StartOrientatie. It then
        /// animates to the point after a random wait. The final timer fires after the largest wait
        /// plus 0.75, plus 0.2; for waits 0.3 and 0.8 that is 1.75.
        /// </summary>
        protected override void DoBeginAnimatie( Action callBack )
        {
            // 1. Tegels => allemaal met andere velden en orientaties
            List<Point> velden = new List<Point>();
            double tegelMax = 0;
            double tegelDelay = 0.75;
            foreach ( Tegel t in Tegels )
            {
                double lengte = TegelSize;
                // Width is read here and on the next placement line before it is set to 2, so
                // these lines must stay ahead of the resizing.
                Point veld = RandomFuncs.NewRandomVeldPunt( velden, t.MISANOR.Width * 1.3, t.MISANOR.Width * 0.5 );
                velden.Add( veld );

                t.MISANOR.Center = Locaties.PuntRadiaalUitVeld( veld, t.MISANOR.Width );
                t.MISANOR.MinHeight = 2;
                t.MISANOR.MinWidth = 2;
                t.MISANOR.Width = 2;
                t.MISANOR.Height = 2;
                t.MISANOR.Opacity = 0.7;
                t.MISANOR.Visibility = Visibility.Visible;
                t.MISANOR.IsHitTestVisible = true;
                t.MISANOR.Orientation = t.StartOrientatie - RandomFuncs.RandomDouble( 45, 135 );

                double curWachtTijd = RandomFuncs.RandomValue( 1 );
                tegelMax = Math.Max( tegelMax, curWachtTijd + tegelDelay );

                CtrlVerplaats va = AniStarter.CtrlNaar( t.MISANOR, veld, t.StartOrientatie, lengte, 1, curWachtTijd, tegelDelay, null );
                _beginAnimatieItems.Add( va );
            }

            double tegelsTotaal = tegelMax + 0.2;

            WachtTicker wca = AniStarter.StartWachtTijd( tegelsTotaal, BeginAnimatieCompleted, callBack );
            _beginAnimatieItems.Add( wca );
        }

        private void BeginAnimatieCompleted()
        {
            Activeer();
            ActiveerTegels();
        }

        /// <summary>
        /// Pairs start first, then tiles; the first uses delay 0.5 and each later one a fresh
        /// RandomDouble(0, 1). The timer calls callBack 0.2 after the largest computed total.
        /// </summary>
        protected override void DoEindAnimatie( Action callBack )
        {
            double curWachtTijd = 0.5;
            double duur = 1;

            double curDelay = curWachtTijd;
            double totaal = 0;

            foreach ( Paar t in Paren )
            {
                t.StartEindAnimatie( curDelay, duur );

                curDelay = RandomFuncs.RandomDouble( 0, 1 );
                totaal = Math.Max( curWachtTijd + curDelay + duur, totaal );
            }

            foreach ( Tegel t in Tegels )
            {
                t.StartEindAnimatie( curDelay, duur );

                curDelay = RandomFuncs.RandomDouble( 0, 1 );
                totaal = Math.Max( curWachtTijd + curDelay + duur, totaal );
            }

            WachtTicker wc = AniStarter.StartWachtTijd( totaal + 0.2, callBack );
            _eindAnimatieItems.Add( wc );
        }

        /// <summary>
        /// Null when the kernel's current level is not a Level.
        /// </summary>
        public static Level Current
        {
            get
            {
                return Kernel.CurLevel as Level;
            }
        }


        public override void Activeer()
        {
            TegelLaag.IsHitTestVisible = true;
        }

        public override void Deactiveer()
        {
            TegelLaag.IsHitTestVisible = false;
        }



        public override void StartLevel()
        {
            base.StartLevel();
        }

        private void ActiveerTegels()
        {
            foreach ( Tegel tagel in Tegels )
            {
                tagel.MISANOR.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// Does nothing once the level has reached its end state. IsHelftVanPaar keeps GetKlikTegel
        /// from offering either tile again, and the tiles are destroyed only after the pair has
        /// been created, scored and started from them.
        /// </summary>
        public void KlikTegels( Tegel tegelLinks, Tegel tegelRechts )
        {
            if ( !Voorwerpen.IsLevelEinde )
            {
                Paar p = Paar.Create( this, tegelLinks, tegelRechts );
                Paren.Add( p );

                tegelLinks.IsHelftVanPaar = true;
                tegelRechts.IsHelftVanPaar = true;

                tegelLinks.IncreaseScoreTellers( Voorwerpen );
                tegelRechts.IncreaseScoreTellers( Voorwerpen );

                p.StartKlik();

                tegelLinks.Vernietig();
                tegelRechts.Vernietig();
            }
        }
    }
}
