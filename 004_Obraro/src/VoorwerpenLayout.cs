/*
 * Defines the object layouts as an enum whose members carry all their describing data in
 * attributes. Each layout has an ActionStringKeyWord with a description and a UitlegVervolg list
 * of fixed definitions. It also has ActionStringPar entries numbered from 1, giving each
 * parameter's name, data type, default text and description. Defaults are written as strings
 * whatever the declared data type, for example "0.5" for a decimaal. Member values are set
 * explicitly from 0 to 8. Two plain enums name the four corners and the four sides, each after a
 * leading geen value.
 */
using System;
using System.Windows;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Surface.Presentation.Input;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace Obraro
{
	/// <summary>
	/// The enum holds no logic, so a layout's parameters, defaults and option lists change only by
	/// editing these attribute arguments.
	/// </summary>
	[ActionString("VoorwerpLayout", "Deze wordt gebruikt voor de definitie van een voorwerplayout.", true)]
	public enum enumVoorwerpLayout
	{
		/// <summary>
		/// Geen carries no attributes and is 0, the default of the enum type, so an unassigned
		/// field of this type reads as Geen.
		/// </summary>
		Geen = 0,
		/// <summary>
		/// Opties and OptiesUitleg are parallel arrays of four entries, so entry i explains option
		/// i; for example "rechts" at index 2 pairs with centerX 1024, centerY 384, orientatie 180.
		/// </summary>
		[ActionStringKeyWord("Geef het voorwerp de layout van een schuifknop.", 1, UitlegVervolg = new string[]{
			"Vaste definities: ", 
			"*) LaagIndex = -1 (on-top).", 
			"*) KnopTrigger = 'schuifknop'"}
		)]
		#region schuifknop
		[ActionStringPar(1, "Positie",
				enumActionStringDataType.lijst, "",
				"String die de positie aangeeft.", 
				Opties = new string[] { "links", "boven", "rechts", "onder" },
				OptiesUitleg = new string[] { "centerX = 0, centerY = 384, orientatie = 0", "centerX = 512, centerY, orientatie = 90", "centerX = 1024, centerY = 384, orientatie = 180", "centerX = 512, centerY = 384, orientatie = 270" }

		)]
		[ActionStringPar(2, "PlaatjeBoven", enumActionStringDataType.@file, "Schuif.png", "Filenaam van het boven liggende plaatje.",DirAttrib = "PlaatjesDir", VasteDir= "Voorwerpen")]
		[ActionStringPar(3, "PlaatjeOnder", enumActionStringDataType.@file, "Schuif2.png", "Filenaam van het onder liggende plaatje.", DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
		SchuifKnop = 1,
		#endregion
		/// <summary>
		/// The four corner centers sit at 0 or 1024 across and 0 or 768 down. Going linksboven,
		/// rechtsboven, rechtsonder, linksonder, the orientatie rises by 90 each time: 135, 225,
		/// 315, then 405 wraps to 45. Size sets only the width, because the height is -1, and Marge
		/// 48 is applied as plus or minus 48 with the sign taken from the corner.
		/// </summary>
		[ActionStringKeyWord("Geef het voorwerp de layout van een logo.", 1, UitlegVervolg = new string[] { 
			"Vaste definities: ", 
			"*) LaagIndex = 0 (onderop).",
		}
		)]
		#region Logo
		[ActionStringPar(1, "Hoek", 
				enumActionStringDataType.lijst, "",
				"String die de positie aangeeft.",
				Opties = new string[] {"linksboven", "rechtsboven", "rechtsonder", "linksonder" },
				OptiesUitleg = new string[]{ "centerX = 0, centerY = 0, orientatie = 135", "centerX = 1024, centerY = 0, orientatie = 225", "centerX = 1024, centerY = 768, orientatie = 315", "centerX = 0, centerY = 768, orientatie = 45" }
		)]
		[ActionStringPar(2, "Plaatje", enumActionStringDataType.@file, "logo.png", "Filenaam van de afbeelding.", DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
		[ActionStringPar(3, "Size", enumActionStringDataType.decimaal, "60", "Breedte van het plaatje. Hoogte wordt op -1 gezet, zodat afbeelding automatisch schaalt.")]
		[ActionStringPar(4, "Marge", enumActionStringDataType.decimaal, "48", "Afstand tot de rand: DeltaX = +/- marge. DeltaY = +/- marge.  Teken wordt bepaald door hoek.")]
		[ActionStringPar(5, "Opacity", enumActionStringDataType.decimaal, "0.5", "Transparantie (waarde tussen 0 en 1).")]
		HoekLogo = 2,
		#endregion
		/// <summary>
		/// Position, trigger, action and visibility come only from the fixed definitions, so the
		/// only parameters are the picture, width 150 and Omlooptijd, the seconds per full turn.
		/// </summary>
		[ActionStringKeyWord("Geef het voorwerp de layout van een volgende-level-knop.", 0, UitlegVervolg = new string[] { 
			"Vaste definities: ", 
			"*) Positie = < midden >", 
			"*) KnopTrigger = 'indrukknop'", 
			"*) KnopActie = < naar volgende level >", 
			"*) ZichtbaarheidsType = 'NaIsUitgespeeld'", 
			"*) LaagIndex = -1 (ontop).",
		}
		)]
		#region volgendelevelknop
		[ActionStringPar(1, "Plaatje", enumActionStringDataType.@file, "NextLevel.png", "Filenaam van de afbeelding.", DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
		[ActionStringPar(2, "Size", enumActionStringDataType.decimaal, "150", "Breedte van het plaatje. Hoogte wordt op -1 gezet, zodat afbeelding automatisch schaalt.")]
		[ActionStringPar(3, "Omlooptijd", enumActionStringDataType.decimaal, "15", "Aantal seconden dat nodig is voor 1 omwenteling.")]
		VolgendeLevelKnop = 3,
		#endregion
		/// <summary>
		/// TellerPrefix comes from the picture name with the extension and the 0 or 1 suffix
		/// removed, so the default geluid_1.png gives geluid_. Both the 0 and 1 files must exist.
		/// </summary>
		[ActionStringKeyWord("Geef het voorwerp de layout van een geluidsknop.", 0, UitlegVervolg = new string[] {
			"Vaste definities: ",
			"*) TellerSoort = 'GeluidVlag'", 
			"*) IsTeller = true",
			"*) TellerPrefix = <bestandsnaam plaatje zonder extensie, en zonder de suffix 0 of 1>",
			"*) KnopTrigger = 'indrukknop'", 
			"*) KnopActie = 'ToggleGeluid'", 
			"*) Breedte = 60", 
			"*) Hoogte = < -1 => volgt uit breedte & verhoudingen plaatje >",
			"*) CenterX = < Midden van het scherm >",
			"*) CenterY = 72",
			"*) LaagIndex = < -1 => bovenste laag >", 
			"*) KnopActie = < Toggle geluid >", 
		}
		)]
		#region GeluidKnop
		[ActionStringPar(1, "Plaatje", enumActionStringDataType.@file, "geluid_1.png", "Filenaam van de afbeelding. Let op: Inclusief de suffix 0 of 1. Beide bestanden moeten bestaan.", DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
		GeluidKnop = 4,
		#endregion
		/// <summary>
		/// The #endregion above the member does not change attribute binding, so these attributes
		/// still belong to ToggleButton. The picture is built as prefix, then 0, then extensie,
		/// with a dot added when missing, so prefix knop and extensie png give knop0.png.
		/// </summary>
		[ActionStringKeyWord("Geef het voorwerp de layout van een toggle-knop.", 1, UitlegVervolg = new string[] { 
			"Vaste definities: ", 
			"*) Plaatje = <prefix-parameter>0<extensie-parameter>" , 
            "*) IsTeller = true",
            "*) IsTelKnop = true",
            "*) TellerSoort = < Hidden teller >",
            "*) TellerModulo = 2",
			"*) KnopTrigger = 'indrukknop'" , 
			"*) LaagIndex = -1 (ontop).",
            "*) Breedte = 60",
            "*) Hoogte = < -1 => volgt uit breedte & verhoudingen plaatje >",
		}
		)]
		#region Toggle-knop
		[ActionStringPar(1, "prefix", enumActionStringDataType.tekst, "", "Filenaam gedeelte zonder (integer) suffix en zonder extensie.")]
		[ActionStringPar(2, "extensie", enumActionStringDataType.tekst, "", "Extensie. Als deze niet begint met een punt, wordt deze automatisch toegevoegd.")]
		#endregion
		ToggleButton = 5,
		/// <summary>
		/// With the defaults StartWaarde 60, TellerStap -1 and EindWaarde 0, the counter reaches 0
		/// after 60 ticks of the fixed KlokInterval 1000, and the button then counts as
		/// 'ingedrukt'.
		/// </summary>
		[ActionStringKeyWord("Geef het voorwerp de layout van een aftelklok.", 0, UitlegVervolg = new string[] { 
			"Vaste definities: ", 
			"*) TellerSoort = < Hidden teller >", 
			"*) KnopTrigger = 'tellerrespons'" , 
			"*) KnopActie = 'EindeLevel'", 
			"*) KlokInterval = 1000", 
			"*) Breedte = 60", 
			"*) Hoogte = < -1 => volgt uit breedte & verhoudingen plaatje >",
			"*) Positie = < midden >", 
			"*) Omlooptijd = 30", 
			"*) LaagIndex = < -1 => bovenste laag >"
		}
		)]
		#region aftelklok
		[ActionStringPar(1, "StartWaarde", enumActionStringDataType.integer, "60", "Startwaarde in seconden.")]
		[ActionStringPar(2, "TellerStap", enumActionStringDataType.integer, "-1", "Stap van de teller per tick.")]
		[ActionStringPar(3, "EindWaarde", enumActionStringDataType.integer, "0", "Waarde van de teller waarbij de knop de status krijgt 'ingedrukt'.")]
		[ActionStringPar(4, "DisplayXaml", enumActionStringDataType.@file, "", "Indien een xaml-control gebruikt wordt om de tijd te tonen moet hier de naam van de xaml-file gegeven worden. Let op: deze xaml-file krijgt het tellerID aangeboden via attribuut XamlStartWaarden.", DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
		AftelKlok = 6,
		#endregion
		/// <summary>
		/// The size is fixed to fill the screen with orientation 0, and a transparent picture is
		/// drawn as the top layer.
		/// </summary>
		[ActionStringKeyWord("Geef het voorwerp de layout van een inactivity resetter.", 0, UitlegVervolg = new string[] { 
			"Vaste definities: ", 
			"*) IsInactiefResetter = true",
			"*) TellerSoort = < Verborgen teller! >",
			"*) KnopTrigger = 'tellerrespons'",
			"*) 'Positie' = < midden >",
			"*) 'Afmetingen' + = < schermvullend >",
			"*) Orientatie = 0",
			"*) LaagIndex = < -1 => bovenste laag >"
		}
		)]
		#region inactivity resetter
		[ActionStringPar(1, "Duur", enumActionStringDataType.integer, "60", "Duur voor drempel 'minimum tijd-inactief' overschreden is.")]
		[ActionStringPar(2, "Plaatje", enumActionStringDataType.@file, "trans.png", "Filenaam van het plaatje voor de transparante bovenlaag.", DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
		InactivityResetter = 7,
		#endregion
        /// <summary>
        /// The parameters have the same names, types and defaults as InactivityResetter. The fixed
        /// definitions differ, adding KlokInterval 1000, an off-screen position and a 50 by 50
        /// size.
        /// </summary>
        [ActionStringKeyWord("Geef het voorwerp de layout van een seconden trigger.", 0, UitlegVervolg = new string[] { 
			"Vaste definities: ", 
			"*) IsInactiefResetter = true",
			"*) TellerSoort = < Verborgen teller! >",
            "*) KlokInterval = 1000",
			"*) KnopTrigger = 'tellerrespons'",
			"*) 'Positie' = < buiten beeld >",
			"*) 'Afmetingen' + = < 50 X 50 >",
			"*) Orientatie = 0",
			"*) LaagIndex = < -1 => bovenste laag >"
		}
		)]
		#region seconden trigger
		[ActionStringPar(1, "Duur", enumActionStringDataType.integer, "60", "Duur voor drempel 'minimum tijd-inactief' overschreden is.")]
		[ActionStringPar(2, "Plaatje", enumActionStringDataType.@file, "trans.png", "Filenaam van het plaatje voor de transparante bovenlaag.", DirAttrib = "PlaatjesDir", VasteDir = "Voorwerpen")]
		SecondenTrigger = 8,
		#endregion
	}

	/// <summary>
	/// Corner names follow the same order as the HoekLogo Opties after geen, so each value is its
	/// option index plus one; rechtsonder is 3 and sits at index 2.
	/// </summary>
	public enum enumVoorwerpLayoutHoek
	{
		geen,
		linksboven,
		rechtsboven,
		rechtsonder,
		linksonder
	}

	/// <summary>
	/// Side names follow the SchuifKnop Opties order after geen, so each value is its option index
	/// plus one; onder is 4 and sits at index 3.
	/// </summary>
	public enum enumVoorwerpLayoutZijde
	{
		geen,
		links,
		boven,
		rechts,
		onder
	}

}
