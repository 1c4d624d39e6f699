/*
 * Builds parts of the generated HTML documentation (in Dutch) by appending elements to an XML/HTML
 * node tree. It covers a short explanation per application mode, a table of start-up steps, a
 * section on how config attributes are read, and a section on the ActionString attribute type.
 * Each method receives a parent node, appends its content in call order through HtmlHelper, and
 * cross-links to other paragraphs, sections or datatypes by passing enum values to the AddLinkTo…
 * helpers. The methods share no state, so their output order is set entirely by the sequence of
 * calls inside each one.
 */
using System.Linq;
using System.Windows;
using System.Xml;




namespace Obraro
  {
  public static partial class DocumentCreator
    {
    /// <summary>
    /// Appends a one- or two-sentence description of a single app mode to the given element, with a
    /// link to that mode's tool paragraph. The if/else chain has no final else, so any enumAppMode
    /// value not tested here (for example a 'geen' mode) appends nothing and leaves the element
    /// unchanged.
    /// </summary>
    static void SchrijfAppModeColToelichting(XmlElement div, enumAppMode value)
      {
      // Every branch has the same shape: a lead-in fragment, a link whose enumMetaParTools value
      // matches the mode, then a closing fragment. Only the closing fragment passes true to
      // AddTekst, so the flag marks the end of a sentence rather than each fragment.
      if (value == enumAppMode.check)
        {
        HtmlHelper.AddTekst(div, "Geautomatiseerde ");
        AddLinkToParagraaf(div, "controle", enumMetaParTools.Check);
        HtmlHelper.AddTekst(div, " van de config.", true);
        }
      else if (value == enumAppMode.documentatie)
        {
        // For the documentation mode the sentence refers to the very document being generated, and
        // the link points to the Documentatie tool paragraph.
        HtmlHelper.AddTekst(div, "Deze ");
        AddLinkToParagraaf(div, "documentatie", enumMetaParTools.Documentatie);
        HtmlHelper.AddTekst(div, " wordt gegenereerd.", true);
        }
      else if (value == enumAppMode.migreer)
        {
        // Check and migrate share the lead-in text "Geautomatiseerde"; only the link target and
        // closing text tell them apart.
        HtmlHelper.AddTekst(div, "Geautomatiseerde ");
        AddLinkToParagraaf(div, "migratie", enumMetaParTools.Migreer);
        HtmlHelper.AddTekst(div, " van de config.xml (en vulling).", true);
        }
      else if (value == enumAppMode.pakin)
        {
        HtmlHelper.AddTekst(div, "Maakt van de resource-directory een ");
        AddLinkToParagraaf(div, "resource-bestand", enumMetaParTools.PakIn);
        HtmlHelper.AddTekst(div, ".", true);
        }
      else if (value == enumAppMode.pakuit)
        {
        HtmlHelper.AddTekst(div, "In deze mode wordt de (ingepakte) vulling ");
        AddLinkToParagraaf(div, "uitgepakt", enumMetaParTools.PakUit);
        HtmlHelper.AddTekst(div, ".", true);
        }
      else if (value == enumAppMode.scan)
        {
        HtmlHelper.AddTekst(div, "Start ");
        AddLinkToParagraaf(div, "voorwerp-inventarisatie", enumMetaParTools.Scan);
        HtmlHelper.AddTekst(div, ".", true);
        // Scan adds a second closing sentence that names its use case; it also passes true, so two
        // sentence ends are written in a row.
        HtmlHelper.AddTekst(div, "Toepassing: visuele controle op variant instellingen.", true);
        }
      else if (value == enumAppMode.schema)
        {
        HtmlHelper.AddTekst(div, "Creatie van ");
        AddLinkToParagraaf(div, "xml-schema voor configfile", enumMetaParTools.Schema);
        HtmlHelper.AddTekst(div, ".", true);
        }
      else if (value == enumAppMode.settingschema)
        {
        HtmlHelper.AddTekst(div, "Creatie van ");
        AddLinkToParagraaf(div, "xml-schema voor settingsfile", enumMetaParTools.SettingSchema);
        HtmlHelper.AddTekst(div, ".", true);
        }
      else if (value == enumAppMode.silentcheck)
        {
        HtmlHelper.AddTekst(div, "Tool voor het automatiseren van ");
        AddLinkToParagraaf(div, "stille controles", enumMetaParTools.SilentCheck);
        HtmlHelper.AddTekst(div, ".", true);
        // Like scan, silentcheck adds a second sentence naming its use case, bulk checks in a
        // silent or background process.
        HtmlHelper.AddTekst(div, "Toepassing: bulk-checks in een stil- of achtergrond proces.", true);
        }
      else if (value == enumAppMode.scenariostart)
        {
        HtmlHelper.AddTekst(div, "Creeer een ");
        AddLinkToParagraaf(div, "start scenario", enumMetaParTools.ScenarioStart);
        HtmlHelper.AddTekst(div, ".", true);
        }
      else if (value == enumAppMode.themafile)
        {
        HtmlHelper.AddTekst(div, "In en uitpakken van ");
        AddLinkToParagraaf(div, "thema files", enumMetaParTools.ThemaFile);
        HtmlHelper.AddTekst(div, ".", true);
        }
      else if (value == enumAppMode.scenawiz)
        {
        HtmlHelper.AddTekst(div, "Start de ");
        AddLinkToParagraaf(div, "scenario wizard", enumMetaParTools.ScenaWiz);
        HtmlHelper.AddTekst(div, ".", true);
        }
      else if (value == enumAppMode.testing)
        {
        // The testing branch wraps the link inside the sentence, so the closing fragment starts
        // with a space (" doeleinden.") to keep the words apart.
        HtmlHelper.AddTekst(div, "Start spel met extra log functionaliteit voor ");
        AddLinkToParagraaf(div, "test", enumMetaParTools.Testing);
        HtmlHelper.AddTekst(div, " doeleinden.", true);
        }
      }


    /// <summary>
    /// Writes a table whose rows list the start-up steps in order: defaults, settings file,
    /// command-line arguments, locating the config, and completion. Each row is opened with TabRij,
    /// and the first TabCol call supplies the row's heading. All later text for that step is
    /// appended to the same cell, so the rows read as one numbered sequence.
    /// </summary>
    static void SchrijfAppInitTabel(XmlNode div)
      {
      // start tabel ------------------------------------------------------
      XmlElement tab = HtmlHelper.TabStart(div);
      // The header row is added before any data rows, because rows appear in the order they are
      // appended to tab.
      HtmlHelper.TabHeaderRij(tab, "Initialisatie acties");
      //**********
      XmlElement tr = HtmlHelper.TabRij(tab);
      XmlElement td = HtmlHelper.TabCol(tr, "Initialisatie van enkele startwaarden: ", true);
      HtmlHelper.AddLineBreak(td);
      // AddTab's count sets the indent depth: level 1 for items under a row heading, level 2 for
      // sub-items. The screen-dimension lines below use 2 to sit under their explanatory sentence.
      AddTab(td, 1);
      HtmlHelper.AddTekst(td, "AppMode = 'geen'", true);
      AddTab(td, 1);
      HtmlHelper.AddTekst(td, "(Dit is de instelling voor de spelmodus)", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 1);
      HtmlHelper.AddTekst(td, "Moeilijkheidsgraad = 0", true);

      HtmlHelper.AddLineBreak(td);
      AddTab(td, 1);
      HtmlHelper.AddTekst(td, "Output directory = <ExeDir>", true);
      AddTab(td, 1);
      HtmlHelper.AddTekst(td, "(De spelmode gebruikt geen output directory.)", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 1);
      HtmlHelper.AddTekst(td, "Scherm dimensies worden gelezen uit de system parameters.", true);
      AddTab(td, 2);
      // These are literal strings naming the WPF SystemParameters properties. Nothing here reads
      // the screen size, so the text does not track what the start-up code actually does.
      HtmlHelper.AddTekst(td, "SchermBreedte = 'SystemParameters.PrimaryScreenWidth'", true);
      AddTab(td, 2);
      HtmlHelper.AddTekst(td, "SchermHoogte = 'SystemParameters.PrimaryScreenHeight'", true);
      //**********
      tr = HtmlHelper.TabRij(tab);
      // tr and td are reassigned for each new row. The earlier row stays attached to tab, so
      // reusing the variables loses nothing.
      td = HtmlHelper.TabCol(tr, "ALS ");
      AddLinkToParagraaf(td, "settingsfile", enumMetaParFileSystem.SettingsFile);
      HtmlHelper.AddTekst(td, " bestaat: ", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 1);
      HtmlHelper.AddTekst(td, "AppMode wordt appmode van de settingsfile.", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 1);
      HtmlHelper.AddTekst(td, "Indien gedefinieerd in settingsfile, dan wijzigt:", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 2);
      HtmlHelper.AddTekst(td, "Output directory.", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 2);
      HtmlHelper.AddTekst(td, "Schermdimensies.", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 2);
      HtmlHelper.AddTekst(td, "Toolspecifieke parameters.", true);
      AddTab(td, 2);
      // The enum member name 'scenariostart' is passed through Lib.Kootjes before being embedded
      // as the example of a tool-specific setting.
      HtmlHelper.AddTekst(td, "(Denk bijv aan " + Lib.Kootjes(enumAppMode.scenariostart.ToString()) + ")", true);
      //**********
      tr = HtmlHelper.TabRij(tab);
      td = HtmlHelper.TabCol(tr, "Verwerking ");
      AddLinkToParagraaf(td, "commandline arguments", enumMetaParAppStart.CommandLineArgs);
      HtmlHelper.AddTekst(td, ".", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 1);
      HtmlHelper.AddTekst(td, "Indien opgegeven als commandline argument, dan wijzigt:", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 2);
      HtmlHelper.AddTekst(td, "AppMode", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 2);
      HtmlHelper.AddTekst(td, "Moeilijkheidsgraad", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 2);
      HtmlHelper.AddTekst(td, "Output directory", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 1);
      // This row's last lines point forward to the next row, where the stored candidate config
      // path is used to decide the config location.
      HtmlHelper.AddTekst(td, "Een eventueel pad naar een configfile wordt opgeslagen als 'kandidaat'.", true);
      AddTab(td, 1);
      HtmlHelper.AddTekst(td, "(Zie volgende stap)", true);
      //**********
      tr = HtmlHelper.TabRij(tab);
      // This step applies only to app modes that need content. The linked LocatieContent paragraph
      // holds the rules for choosing the config path.
      td = HtmlHelper.TabCol(tr, "Als AppMode content vereist:", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 1);
      AddLinkToParagraaf(td, "Bepaal pad naar config", enumMetaParAppStart.LocatieContent);
      HtmlHelper.AddTekst(td, ".", true);
      //**********
      tr = HtmlHelper.TabRij(tab);
      // The last row marks the hand-off from initialisation to the chosen game or tool.
      td = HtmlHelper.TabCol(tr, "Initialisatie voltooid:", true);
      HtmlHelper.AddLineBreak(td);
      AddTab(td, 1);
      HtmlHelper.AddTekst(td, "Start de acties die bij het gestarte spel of tool horen.", true);
      }





    /// <summary>
    /// Writes the section on how config.xml becomes item definitions, in four bold-headed blocks.
    /// The blocks cover reading the file once, rebuilding definitions per section, default
    /// construction (underscore notation), and the three-step attribute read order. The appInfo
    /// parameter is not read in this method.
    /// </summary>
    static void WriteSectieAttribDefaultConstructie(XmlNode parent, MetaAppInfo appInfo)
      {
      // All content goes into a new div under parent, so the section can be placed as one unit.
      XmlElement div = HtmlHelper.AddDiv(parent);
      //**********
      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddBoldTekst(div, "Lezen config bestand.", true);
      HtmlHelper.AddTekst(div, "Het bestand ");
      AddLinkToParagraaf(div, "config.xml", enumMetaParFileSystem.Configfile);
      HtmlHelper.AddTekst(div, " wordt eenmalig bij de start van de applicatie gelezen.", true);
      HtmlHelper.AddTekst(div, "D.w.z. de xml-code wordt gelezen en geparsed tot node- en attribuut-objecten.", true);
      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddLineBreak(div);
      //**********
      HtmlHelper.AddBoldTekst(div, "Lezen item-definities.", true);
      // These sentences describe the two-stage processing (parse once, rebuild definitions at each
      // section change). The advice box below uses that distinction to explain why random draws
      // reset.
      HtmlHelper.AddTekst(div, "Bij de start van de applicatie en iedere sectie-overgang, wordt de (eenmalig) gelezen xml vertaald naar sets item-definities.", true);
      HtmlHelper.AddTekst(div, "In 95% van de gevallen is er een 1-op-1 relatie tussen de xml-nodes en de item definitie die hieruit gecreeerd worden:", true);
      HtmlHelper.AddTekst(div, "Xml-nodes worden vertaald in item-definities. De attributen van deze xml-nodes worden de properties van deze definities.", true);
      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddTekst(div, "De twee-traps-verwerking van de config is belangrijk om de (beperkingen van de) random-trekkingen te begrijpen:", true);
      // AdvStart returns a separate advice element. Only the two sentences added to advies appear
      // inside the box, and writing resumes on div afterwards, so the datatype link that follows
      // sits after the box.
      XmlElement advies = HtmlHelper.AdvStart(div);
      HtmlHelper.AddTekst(advies, "De administratie voor de random-trekkingen wordt uitgevoerd (geregistreerd) op de item-definities.", true);
      HtmlHelper.AddTekst(advies, "Omdat de item-definities iedere sectie overgang worden weggegooid en opnieuw ingelezen, vindt een automatische reset van de random trekkingen plaats.", true);
      HtmlHelper.AddTekst(div, "Bij het creeren van de definities worden de xml-attributen geinterpreteerd op basis van hun ");
      AddLinkToSectie(div, "meta-informatie / datatype", enumMetaSectie.DataType);
      HtmlHelper.AddTekst(div, ".", true);
      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddLineBreak(div);
      //**********
      HtmlHelper.AddBoldTekst(div, "Default constructie / underscore notatie.", true);
      HtmlHelper.AddTekst(div, "Bij het verwerken van de xml-node-attributen tot definitie-item-properties wordt onderstaande beslisboom van defaults gebruikt.", true);
      HtmlHelper.AddTekst(div, "De belangrijkste hiervan is de 'default constructie', ook wel 'underscore notatie' genoemd.", true);
      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddTekst(div, "Hiermee wordt hetvolgende bedoeld:", true);
      AddTab(div, 1);
      // Worked rule: for node N with attribute A, any ancestor may carry N_A as a default. If both
      // a grandparent and a parent set it, the parent wins because it is nearest to N.
      HtmlHelper.AddTekst(div, "Als op de node 'N' het attribuut 'A' wordt gedefinieerd, dan kan op elke parent node een defaultwaarde gedefinieerd worden m.b.v. het attribuut 'N_A'.", true);
      AddTab(div, 1);
      HtmlHelper.AddTekst(div, "Als op verschillende parents een default wordt gedefinieerd, dan krijgt de parent het dichtste bij de node N voorrang.", true);
      HtmlHelper.AddLineBreak(div);
      // VbStart opens an example block, and VbTitle, VbCode and VbTekst fill it in that order: a
      // heading, the XML sample, then its explanation.
      XmlElement voorbeeld = HtmlHelper.VbStart(div);
      HtmlHelper.VbTitle(voorbeeld, "Voorbeeld - default constructie.");
      // The sample uses embedded \r\n and leading spaces to lay out the XML, and escaped quotes
      // for the attribute values. Speler_VakjeSize on Spelers supplies the default VakjeSize for
      // the single Speler child, which does not set VakjeSize itself.
      HtmlHelper.VbCode(voorbeeld, "\r\n    <Spelers Speler_VakjeSize=\"10W\">\r\n      <Speler BasisLijnMiddenX=\"512\" BasisLijnMiddenY=\"768\" Orientatie=\"0\" />\r\n    </Spelers>\r\n");
      HtmlHelper.VbTekst(voorbeeld, "Hier wordt de defaultwaarde van het attribuut 'VakjeSize' van alle Speler-nodes (in dit geval 1) ingesteld op 10% van de schermbreedte.", true);
      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddLineBreak(div);
      //**********
      HtmlHelper.AddBoldTekst(div, "Lezen attributen:", true);
      HtmlHelper.AddTekst(div, "Alle attributen in de config.xml worden op dezelfde manier gelezen:", true);
      HtmlHelper.AddLineBreak(div);
      AddTab(div, 1);
      // Step 1 is a three-level fallback: an explicit attribute beats an underscore default, which
      // beats the attribute's own declared default. Only the resulting string moves on to steps 2
      // and 3.
      HtmlHelper.AddTekst(div, " 1) Bepaal de stringwaarde:", true);
      AddTab(div, 2);
      HtmlHelper.AddTekst(div, "IF (attribuut-bestaat) THEN stringwaarde = attribuutwaarde.", true);
      AddTab(div, 2);
      HtmlHelper.AddTekst(div, "ELSE IF (underscore-notatie geeft default) THEN stringwaarde = default v/d underscore-notatie.", true);
      AddTab(div, 2);
      HtmlHelper.AddTekst(div, "ELSE stringwaarde = defaultwaarde gedefinieerd bij attribuut.", true);
      HtmlHelper.AddLineBreak(div);
      AddTab(div, 1);
      // Steps 2 and 3 link to the constants and datatype sections. The string is first evaluated
      // against constants and only then converted to its datatype, and the text keeps that order.
      HtmlHelper.AddTekst(div, "2) Evalueer de stringwaarde tegen de ");
      AddLinkToSectie(div, "constanten expresies", enumMetaSectie.Constanten);
      HtmlHelper.AddTekst(div, ".", true);
      HtmlHelper.AddLineBreak(div);
      AddTab(div, 1);
      HtmlHelper.AddTekst(div, "3) Vertaal de stringwaarde naar het ");
      AddLinkToSectie(div, "datatype", enumMetaSectie.DataType);
      HtmlHelper.AddTekst(div, ".", true);
      HtmlHelper.AddLineBreak(div);
      HtmlHelper.AddLineBreak(div);
      }

    /// <summary>
    /// Writes the ActionString section: definition, syntax, an example contrasting single and
    /// multiple keywords, keyword and parameter rules, editing help, and finally an alphabetical
    /// index of all action strings from appInfo. It is the only method here that reads appInfo.
    /// </summary>
    static  void WriteSectieAttActionString(XmlNode parent, MetaAppInfo appInfo)
      {
      XmlElement divSectie = HtmlHelper.AddDiv(parent);
      HtmlHelper.AddTekst(divSectie, "Attributen van het datatype ");
      AddLinkToDataType(divSectie, "ActionString", enumAttType.ActionString);
      HtmlHelper.AddTekst(divSectie, " kunnen gevuld worden met een soort functie-aanroep.", true);
      HtmlHelper.AddTekst(divSectie, "Attributen van dit datatype definieren d.m.v. een string een of meer uit te voeren actie.", true);

      HtmlHelper.AddLineBreak(divSectie);
      HtmlHelper.AddLineBreak(divSectie);

      HtmlHelper.AddBoldTekst(divSectie, "Syntax.", true);
      // The text fragment omits the sentence flag and is followed directly by a line break, so the
      // syntax pattern starts on its own indented line.
      HtmlHelper.AddTekst(divSectie, "Actionstrings zijn opdrachten in de vorm: "); HtmlHelper.AddLineBreak(divSectie);
      AddTab(divSectie, 1);
      HtmlHelper.AddTekst(divSectie, "KeyWord1(Par1, Par2, ...)|KeyWord2(Par1, Par2, ...)|...", true); 
      HtmlHelper.AddLineBreak(divSectie);
      HtmlHelper.AddTekst(divSectie, "Merk op: actionstrings kunnen opgevat worden als een (pipe-delimmited) lijst van functie-aanroepen.", true);
      HtmlHelper.AddLineBreak(divSectie);
      HtmlHelper.AddLineBreak(divSectie);


      HtmlHelper.AddBoldTekst(divSectie, "Enkelvoudige actionstrings.", true);
      HtmlHelper.AddTekst(divSectie, "Actionstrings die uit maximaal 1 keyword bestaan worden 'enkelvoudige actionstrings' genoemd.", true);
      HtmlHelper.AddLineBreak(divSectie);
      XmlElement voorbeeld = HtmlHelper.VbStart(divSectie);
      HtmlHelper.VbTitle(voorbeeld, "Voorbeeld: layout en knopactie.");
      // In the sample, Layout holds one keyword with one parameter, while KnopActie holds two
      // keywords joined by a pipe. The notes below use that contrast to explain the terms.
      HtmlHelper.VbCode(voorbeeld, "\r\n    <Voorwerp Hoogte=\"64\" DeltaY=\"-160\" Layout=\"SchuifKnop(links)\" KnopActie=\"VolgendeLevel(menu)|ResetTeller(*)\" />\r\n");

      // These notes are added to the voorbeeld element, not divSectie, so they render inside the
      // example block under the code.
      HtmlHelper.AddTekst(voorbeeld, "Merk op: ",true);
      AddTab(voorbeeld, 1);
      HtmlHelper.AddTekst(voorbeeld, "Layout is een enkelvoudige actionstring: deze moet precies 1 keyword bevatten.", true);
      AddTab(voorbeeld, 1);
      HtmlHelper.AddTekst(voorbeeld, "KnopActie daarentegen mag meerdere keywords bevatten.", true);
      // Writing returns to divSectie here, closing off the example block's content.
      HtmlHelper.AddLineBreak(divSectie);

      HtmlHelper.AddLineBreak(divSectie);



      HtmlHelper.AddLineBreak(divSectie);


      HtmlHelper.AddBoldTekst(divSectie, "Keywords.", true);
      HtmlHelper.AddTekst(divSectie, "Elk keyword definieert een (sub) opdracht/taak/actie/animatie/...", true);
      HtmlHelper.AddTekst(divSectie, "Een actionstring kan bestaan uit meerdere keywords.", true);
      HtmlHelper.AddTekst(divSectie, "Keywords worden gescheiden door een pipe.", true);
      HtmlHelper.AddTekst(divSectie, "Keywords zijn case-insensitive.", true);
      HtmlHelper.AddLineBreak(divSectie);

      HtmlHelper.AddBoldTekst(divSectie, "Parameters.", true);
      HtmlHelper.AddTekst(divSectie, "Keywords worden gevolgd door een parameterlijst.", true);
      HtmlHelper.AddTekst(divSectie, "Deze parameterlijst is een komma-delimited lijst tussen ronde haken.", true);
      HtmlHelper.AddTekst(divSectie, "Het aantal parameters bij een keyword varieert.", true);
      // The parameter rules in text form: empty parentheses may be dropped, required parameters
      // must be given, and optional ones fall back to a default value.
      HtmlHelper.AddTekst(divSectie, "Als bij een keyword geen parameters opgegeven worden zijn de ronde haken optioneel.", true);
      HtmlHelper.AddTekst(divSectie, "Verplichte parameters moeten altijd opgegeven worden.", true);
      HtmlHelper.AddTekst(divSectie, "Parameters kunnen optioneel zijn. In dat geval is er een default waarde.", true);
      HtmlHelper.AddTekst(divSectie, "Elke parameter heeft zijn eigen datatype.", true);


      HtmlHelper.AddLineBreak(divSectie);
      HtmlHelper.AddLineBreak(divSectie);


      HtmlHelper.AddBoldTekst(divSectie, "Hulpmiddelen.", true);
      HtmlHelper.AddTekst(divSectie, "Gebruik de ");
      // The link to the Check tool paragraph uses the same enumMetaParTools.Check target as the
      // check mode's description, so both lead to the same paragraph.
      AddLinkToParagraaf(divSectie, "check-functionaliteit", enumMetaParTools.Check);
      HtmlHelper.AddTekst(divSectie, " voor het opsporen van fouten.", true);
      HtmlHelper.AddTekst(divSectie, "Als je in Visual Studio de configfile edit, kun je in een paar klikken de ActionString definitie vinden.", true);

      // The TIP box holds the step-by-step route from an attribute in the editor to the
      // ActionString definition in the config's XML schema. Lines added to divSectie after it fall
      // outside the box.
      XmlElement advies = HtmlHelper.AdvStart(divSectie);
      HtmlHelper.AddBoldTekst(advies, "TIP");
      HtmlHelper.AddLineBreak(advies);
      HtmlHelper.AddTekst(advies, "Indien mogelijk: vul/wijzig de configfile in Visual Studio.", true);
      HtmlHelper.AddTekst(advies, "Zorg dat aan de configfile een up-to-date xml-schema gekoppeld is.", true);
      HtmlHelper.AddLineBreak(advies);
      HtmlHelper.AddTekst(advies, "Als de intellisense van het attribuut aangeeft dat het datatype van dit attribuut een ActionString is: ", true);
      AddTab(advies, 1);
      HtmlHelper.AddTekst(advies, "Klik met de rechter-muis-knop op de attribuutnaam", true);
      AddTab(advies, 1);
      HtmlHelper.AddTekst(advies, "Selecteer in het context menu: 'Go to definition'.", true);
      AddTab(advies, 1);
      HtmlHelper.AddTekst(advies, "Visual Studio opent nu het xml-schema van de config en springt naar de definitie van het attribuut.", true);
      AddTab(advies, 1);
      HtmlHelper.AddTekst(advies, "Direct boven deze definitie staat in commentaar de definitie van de ActionString ..... ", true);
      HtmlHelper.AddLineBreak(divSectie);
      HtmlHelper.AddLineBreak(divSectie);
      HtmlHelper.AddTekst(divSectie, "Als Visual Studio niet beschikbaar is, ben je aangewezen op de ActionString definities in deze documentatie.", true);
      HtmlHelper.AddTekst(divSectie, "Onderstaand overzicht is een startpunt.", true);
      //**********
      HtmlHelper.AddLineBreak(divSectie);
      // OrderBy sorts by Naam with the default string comparer and is stable, so entries with
      // equal names keep their original relative order. If the collection is empty, the loop
      // writes nothing and only the trailing line breaks appear.
      IOrderedEnumerable<MetaActionString> sortActionStrings = appInfo.ActionStrings.OrderBy(x => x.Naam);
      foreach (MetaActionString meta in sortActionStrings)
        {
        AddTab(divSectie, 1);
        // The link target is the anchor produced by GetAnchorNameFromActionString from the name,
        // not the raw name itself. The visible link text below stays the unmodified Naam.
        string anchor = GetAnchorNameFromActionString(meta.Naam);
        // Each action string gets one indented link followed by a line break, so duplicate names
        // would show up as separate, identical links.
        HtmlHelper.AddAncherLink(divSectie, anchor, meta.Naam);
        HtmlHelper.AddLineBreak(divSectie);
        };

      HtmlHelper.AddLineBreak(divSectie);
      HtmlHelper.AddLineBreak(divSectie);
      }

    }// End of class
  }// End of namespace
