/*
 * Builds, runs and removes one game level on top of LevelBase. The constructor only creates the
 * spin-button, wheel and score-to-counter helpers from their definitions. TekenLevel later stacks
 * the visual layers inside a scaling Viewbox, loads the edge images and draws the button and
 * wheel. It then creates the SpelManager, which draws the board and receives counter changes. Game
 * flow arrives through the LevelBase overrides, which forward to SpelManager, SpelKnop and Wiel.
 * PushTellerWijzigingToDisplays and TestLevelEinde use the SpelManager without a null check, so
 * they need TekenLevel to have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using TortaRio;
using System.Windows.Media.Imaging;

namespace Obraro
{
  /// <summary>
  /// The LaagInfo attributes list the layers bottom to top in the same sequence in which TekenLevel
  /// creates them. Each unnamed voorwerplaag and bellaag entry matches an AddVoorwerpLaag or
  /// AddBelLaag call.
  /// </summary>
  [LaagInfo(enumLaagSoort.itemlaag, LaagNaam = "Onderlaag")]
  [LaagInfo(enumLaagSoort.voorwerplaag)]
  [LaagInfo(enumLaagSoort.itemlaag, LaagNaam = "WielLaag")]
  [LaagInfo(enumLaagSoort.itemlaag, LaagNaam = "OnderkantSpelKnopLaag")]
  [LaagInfo(enumLaagSoort.itemlaag, LaagNaam = "SpelKnopLaag")]
  [LaagInfo(enumLaagSoort.itemlaag, LaagNaam = "TekstRotorLaag")]
  [LaagInfo(enumLaagSoort.voorwerplaag)]
  [LaagInfo(enumLaagSoort.itemlaag, LaagNaam = "ElastiekLaag")]
  [LaagInfo(enumLaagSoort.bellaag)]
  [LaagInfo(enumLaagSoort.combinatielaag, LaagNaam = "SpelerLaag")]
  [LaagInfo(enumLaagSoort.bellaag)]

  [LaagInfo(enumLaagSoort.voorwerplaag)]
  [LaagInfo(enumLaagSoort.itemlaag, LaagNaam = "OnderRand")]
  [LaagInfo(enumLaagSoort.itemlaag, LaagNaam = "StartersLaag")]
  [LaagInfo(enumLaagSoort.itemlaag, LaagNaam = "LampjesLaag")]
  [LaagInfo(enumLaagSoort.itemlaag, LaagNaam = "Rand")]
  [LaagInfo(enumLaagSoort.voorwerplaag)]
  public class Level : LevelBase
  {
		/// <summary>
		/// ContentViewBox scales ContentGrid, which keeps the fixed field size from ScaleHelper, to
		/// whatever space the container gives it; every layer below lives inside ContentGrid.
		/// </summary>
		public Viewbox ContentViewBox;
		public Grid ContentGrid;
		public Grid Onderlaag;
		public Canvas WielLaag;
		public Image OnderkantSpelKnopLaag;
		public Canvas SpelKnopLaag;
		public Canvas TekstRotorLaag;
		public Canvas ElastiekLaag;
		/// <summary>
		/// TekenLevel assigns this field twice, so after drawing it refers to the second bell
		/// layer, the one above SpelerLaag.
		/// </summary>
		public Canvas BelLaag;
		public ScatterView SpelerLaag;
		public DockPanel OnderRand;
		public Canvas StartersLaag;
		public Canvas LampjesLaag;
		public DockPanel Rand;
		public SpelKnopManager SpelKnop;
		public WielManager Wiel;
		public ScoreToTeller TellerUnit;

    private SpelManager _spelManager;
    private DefLagen _laagDefinities;

    public HerhalingDef Definition { get; private set; }

    /// <summary>
    /// Creates only the helper managers; no controls exist until TekenLevel runs, and _spelManager
    /// stays null until then.
    /// </summary>
    public Level(Grid containerCtrl, HerhalingDef herhaling, DefLagen lagen,  DefWiel wiel, ILevelConfig levelXml, TellerManager tellerManager, TellerDefs tellerDefs, List<DefLevelEinde> levelEindeDefs) 
      : base(levelXml, tellerManager)
    {
      this.Definition = herhaling;
      this._laagDefinities = lagen;

			SpelKnop = new SpelKnopManager(this, wiel);
			Wiel = new WielManager(this, wiel);
      TellerUnit = new ScoreToTeller(this, tellerDefs, levelEindeDefs);

		}

		public SpelManager Spel { get { return this._spelManager; } }

		// ---------
		// Tekenfuncties
		// ---------
		

		/// <summary>Tekent het level net zolang tot het level geheel gevuld is.
				/// 
				/// Hierbij kan variatie zitten in:
				/// - achtergrond
				/// - rand
				/// - voorwerpen
				/// - items
				/// </summary>
		public void TekenLevel(Grid containerCtrl, ILevelConfig levelXml, 
				List<Stapel> stapels, List<MediaStore> mediastores, HerhalingDef herhaling, List<DefSpeler> spelerDefs)
    {

			// Each layer is attached to ContentGrid in turn. Children sharing a WPF Grid cell
			// render later ones on top, so this call sequence is the stacking order from the
			// background up to the outer rand.
			ContentViewBox = Lib.Controls.Create<Viewbox>(containerCtrl);
			ContentGrid = new Grid();
			ContentGrid.Width = ScaleHelper.VeldBreedte;
			ContentGrid.Height = ScaleHelper.VeldHoogte;  // Lengte van het hele veld is bepalend voor schaling. 
			ContentViewBox.Child = ContentGrid;

			Onderlaag = this.AddItemLaag<Grid>(ContentGrid, "Onderlaag");    // Statische achtergrond(en)

			// Volgorde van aanmaak van \ 1 laag is belangrijk!: de tekst - rotor - plaatjes en tekst onderlaag vallen
			// gebruikt tijdelijk, maar liggen er altijd wel. 
			// De tekst en rotor - plaatjes kunnen hierdoor tijdelijk (kort) de knop raken. 
			AddVoorwerpLaag(ContentGrid);
			WielLaag = this.AddItemLaag<Canvas>(ContentGrid, "WielLaag");
			OnderkantSpelKnopLaag = Lib.Controls.Create<Image>(ContentGrid);
			SpelKnopLaag = this.AddItemLaag<Canvas>(ContentGrid, "SpelKnopLaag");
			TekstRotorLaag = this.AddItemLaag<Canvas>(ContentGrid,  "TekstRotorLaag");
			AddVoorwerpLaag(ContentGrid);
			ElastiekLaag = this.AddItemLaag<Canvas>(ContentGrid,  "ElastiekLaag");

			BelLaag = AddBelLaag(ContentGrid);
			SpelerLaag =  AddCombinatieLaag(ContentGrid, "SpelerLaag");
			// A second bell layer above the players; it replaces the reference held in BelLaag, so
			// the first one is reachable only through ContentGrid.
			BelLaag = AddBelLaag(ContentGrid);
			AddVoorwerpLaag(ContentGrid);

			OnderRand = Lib.Controls.Create<DockPanel>(ContentGrid);
			StartersLaag =  this.AddItemLaag<Canvas>(ContentGrid,  "StartersLaag");
			LampjesLaag =this.AddItemLaag<Canvas>(ContentGrid, "LampjesLaag");
			Rand = Lib.Controls.Create<DockPanel>(ContentGrid);
			AddVoorwerpLaag(ContentGrid);

			// Van alle lagen waar niets aangeklikt kan worden: HitTest optie uit zetten. 
			Onderlaag.IsHitTestVisible = false;
			OnderkantSpelKnopLaag.IsHitTestVisible = false;
			ElastiekLaag.IsHitTestVisible = false;
			BelLaag.IsHitTestVisible = false;
			OnderRand.IsHitTestVisible = false;
			LampjesLaag.IsHitTestVisible = false;
			Rand.IsHitTestVisible = false;

			OnderkantSpelKnopLaag.Source = Lib.Images.LeesBitmapImage(this._laagDefinities.SpelKnopOnder.Plaatje, ContentGrid.Width); 
			// Left and right images are docked first, and the middle image is added last so it
			// fills the remaining width, because a DockPanel gives leftover space to its last
			// child by default. If the middle image fails to load, the right image becomes the
			// last child instead.
			AddImageToDockPanel(OnderRand, this._laagDefinities.RandOnder.PlaatjeLinks, true, false);
			AddImageToDockPanel(OnderRand, this._laagDefinities.RandOnder.PlaatjeRechts, false, true);
			AddImageToDockPanel(OnderRand, this._laagDefinities.RandOnder.PlaatjeMidden, false, false);
			AddImageToDockPanel(Rand, this._laagDefinities.Rand.PlaatjeLinks, true, false);
			AddImageToDockPanel(Rand, this._laagDefinities.Rand.PlaatjeRechts, false, true);
			AddImageToDockPanel(Rand, this._laagDefinities.Rand.PlaatjeMidden, false, false);

			SpelKnop.Teken(SpelKnopLaag, TekstRotorLaag);
			Wiel.Teken(WielLaag);

      // The SpelManager is created only here, after the layers, button and wheel exist, and it
      // then draws the board from the stacks, media stores and player definitions.
      this._spelManager = new SpelManager(this);
			this.Voorwerpen.ForceVolgendeLevelKnopExists = true;
			this.Voorwerpen.LevelCompleted += Voorwerpen_LevelCompleted;
			this._spelManager.TekenBord( stapels, mediastores, herhaling, spelerDefs);
			// Registers the number of player definitions under the counter item name "Speler".
			SpelTellers.RegisterItemCount("Speler", spelerDefs.Count());
			// Once this function is registered, counter changes are forwarded through
			// PushTellerWijzigingToDisplays to the SpelManager.
			RegisterTellerPushFunctie(PushTellerWijzigingToDisplays);

			TekenVoorwerpen(levelXml);
		}

		private void Voorwerpen_LevelCompleted(object sender, EventArgs e)
		{
			// Goes through Level.Current, the kernel's current level, rather than this instance.
			Level.Current.StarPopUpImageLevelVoltooid();

		}

		public void StarPopUpImageLevelVoltooid()
		{
			// The level-complete popup trigger fires only when a next-level object exists; keys
			// are requested for index -1 and an empty name.
			if (this.Voorwerpen.VolgendeLevelVoorwerpBestaat())
			{
				string[] keys = DefPopUpImage.ItemKeys(-1, string.Empty);
				PopUpManager.ProcessTrigger(enumEventTrigger.LevelVoltooid, keys);
			}
		}

		public void PushTellerWijzigingToDisplays(string tellerID, int value)
		{
			this._spelManager.PushTellerWijziging(tellerID, value);
		}

    /// <summary>
    /// Base cleanup runs first, then the SpelManager if it was created, then the wheel and button
    /// managers. After those, every layer control is removed, followed by ContentGrid and the
    /// Viewbox. Each field takes the value returned by its cleanup call.
    /// </summary>
    public override void VernietigLevel(Grid parent)
    {
			Vernietig();
			if (this._spelManager != null)
				this._spelManager.Vernietig();

			Wiel = Wisser.RuimOp(Wiel);
			SpelKnop = Wisser.RuimOp(SpelKnop);

			Onderlaag = Lib.Controls.Remove<Grid>(Onderlaag);
			WielLaag = Lib.Controls.Remove<Canvas>(WielLaag);
			OnderkantSpelKnopLaag = Lib.Controls.Remove<Image>(OnderkantSpelKnopLaag);
			SpelKnopLaag = Lib.Controls.Remove<Canvas>(SpelKnopLaag);
			TekstRotorLaag = Lib.Controls.Remove<Canvas>(TekstRotorLaag);
			ElastiekLaag = Lib.Controls.Remove<Canvas>(ElastiekLaag);
			BelLaag = Lib.Controls.Remove<Canvas>(BelLaag);
			SpelerLaag = Lib.Controls.Remove<ScatterView>(SpelerLaag);
			BelLaag = Lib.Controls.Remove<Canvas>(BelLaag);
			OnderRand = Lib.Controls.Remove<DockPanel>(OnderRand);
			StartersLaag = Lib.Controls.Remove<Canvas>(StartersLaag);
			LampjesLaag = Lib.Controls.Remove<Canvas>(LampjesLaag);
			Rand = Lib.Controls.Remove<DockPanel>(Rand);

			ContentGrid = Lib.Controls.Remove<Grid>(ContentGrid);
			ContentViewBox = Lib.Controls.Remove<Viewbox>(ContentViewBox);

			this._laagDefinities = null;
    }

		public void DoLevelOvergang()
		{
			// Activeert levelovergang. 
			this.Voorwerpen.RaiseVolgendeLevel();
		}

		#region Test op level-einde functie

		/// <summary>
		/// Returns true only when the level is not already ending, the game is in the ToonUitleg
		/// phase, and either the continue flag is off or every question has been answered. In both
		/// true cases the voorwerp system is moved to level end first; in any other phase the
		/// method returns false without side effects.
		/// </summary>
		public bool TestLevelEinde()
		{
			bool isEinde = false;
			if (!this.Voorwerpen.IsLevelEinde)
			{
				// TestLevelEinde
				if (_spelManager.CurFase == enumSpelFase.ToonUitleg)
				{
					if (!this.IsContinueVlag)
					{
						// Indien speler na 1 vraag al "eindigt" (IsContinue = 0): terstellen voorgang naar status dialoog einde. 
						// Let op: toestemming nodig van voorwerp - systeem: anders niet consistent
						// Poging tot directe doorgang naar EvenWachten, maar dit gaf hangers van het wiel(en melding al gedraait (?)).  
						this.Voorwerpen.StatusToLevelEinde(true);
						isEinde = true;
					}
					else
					{
						if (this._spelManager.AlleVragenBeantwoord())
						{
							this.Voorwerpen.StatusToLevelEinde(true);
							isEinde = true;
						}
					}
				}
			}
			return isEinde;
		}

		#endregion


		#region ===HELPER FUNCTIES===

		/// <summary>
		/// Docks the image left when isLeft is set, otherwise right when isRight is set, otherwise
		/// stretches it to fill; isLeft wins when both are true. When the bitmap cannot be read,
		/// nothing is added to the panel.
		/// </summary>
		private void AddImageToDockPanel(DockPanel parent, string pad, bool isLeft, bool isRight)
    {
      var image = new Image();
      BitmapImage bitmapImage = Lib.Images.LeesBitmapImage(pad);
      if (bitmapImage != null)
      {
        image.Source = bitmapImage;
        parent.Children.Add(image);
        if (isLeft) DockPanel.SetDock(image, Dock.Left);
        else
        {
          if (isRight) DockPanel.SetDock(image, Dock.Right);
          else
          {
            image.HorizontalAlignment = HorizontalAlignment.Stretch;
            image.Stretch = Stretch.Fill;
          }
        }
      }
    }

    /// <summary>
    /// The as cast yields null when the kernel's current level is not a Level.
    /// </summary>
    public static Level Current { get { return Kernel.CurLevel as Level; } }


    #endregion


		#region === Level events en animaties ===

		/// <summary>
		/// Activation and deactivation are ignored until TekenLevel has created the SpelManager.
		/// </summary>
		public override void Activeer()
		{
			if (this._spelManager != null) this._spelManager.ActiveerSpel();
		}

		public override void Deactiveer()
		{
			if (this._spelManager != null) this._spelManager.DeActiveerSpel();
		}


		protected override void DoBeginAnimatie(Action callBack)
		{
			base.DoBeginAnimatie(callBack);
		}

		protected override void DoEindAnimatie(Action callBack)
		{
			base.DoEindAnimatie(callBack);

		}


		public override void StartLevel()
		{
			// Uitvoeren van start-logica hele level
			if (this._spelManager!= null) this._spelManager.StartSpel();
			this.SpelKnop.Reset();
			base.StartLevel();
		}

		public override void OnLevelCompleted()
		{
			// Voor eventuele level-afsluiting - logica
			base.OnLevelCompleted();
			// After the base completion logic, the game switches to its end phase and the wheel
			// starts its fast spin.
			Spel.SetFaseIsEindSpel();
			Wiel.StartSnelleOmloop();
		}


		#endregion

	}
}
