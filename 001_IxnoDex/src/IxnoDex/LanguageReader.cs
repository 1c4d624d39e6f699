/*
 * Holds interface texts as attributes of the root "Language" element of an XML file, and resolves
 * each text key to the file's value or to a built-in default. The constructor either loads an
 * existing file or builds a new document from the static langStrings defaults and saves it.
 * GetTranslation checks the key against langStrings, picks its default and passes both to
 * ReadString, which prefers a non-blank attribute from the file. SetTranslation and
 * ChangeTranslation change the document in memory only, so their changes reach disk only through a
 * later SaveXML call.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace IxnoDex
{
  /// <summary>
  /// Reads and writes only attributes of the root element, so any child elements in a loaded file
  /// are ignored.
  /// </summary>
  public class LanguageReader
  {
    /// <summary>
    /// All reads and writes go through this document, and each needs its DocumentElement. Every
    /// constructor branch provides one, because a file without a root element makes Load throw and
    /// lands in the fallback.
    /// </summary>
    private readonly XmlDocument _doc;
    /// <summary>
    /// The path passed to the constructor, exposed by XmlPath and used in bug reports. SaveXML can
    /// still write the document to any other path.
    /// </summary>
    private string _xmlPath;

    /// <summary>
    /// A null or blank path takes the new-document branch, because File.Exists returns false for
    /// it. Saving is then skipped, so the reader works from memory alone with every default written
    /// in.
    /// </summary>
    public LanguageReader(string xmlPath)
    {
      _doc = new XmlDocument();
      _xmlPath = xmlPath;

      // An existing file is loaded as it is, and keys added to langStrings later are not written
      // into it. They are served from the defaults through GetTranslation. If the load fails, _doc
      // gets an empty "Language" root in memory only, so texts fall back to the defaults and the
      // file is left as it is.
      if (File.Exists(_xmlPath))
      {
        try { _doc.Load(_xmlPath); }
        catch
        {
          Obraro.BugReporter.ReportBug(931, _xmlPath);
          // RemoveAll clears whatever a partial load left behind, so appending the new root cannot
          // clash with an existing document element.
          _doc.RemoveAll();
          _doc.AppendChild(_doc.CreateElement("Language"));
        }
        return;
      }

      // The declaration is appended before the root so that it heads the saved file.
      XmlNode declaration = _doc.CreateXmlDeclaration("1.0", "UTF-8", null);
      _doc.AppendChild(declaration);
      XmlNode root = _doc.CreateElement("Language");
      _doc.AppendChild(root);

      // Writes every entry with its default text, including the triple-underscore note keys, so a
      // new file lists all keys ready for translating.
      foreach (var item in langStrings) SetTranslation(item.Key);

      if (!string.IsNullOrWhiteSpace(_xmlPath)) { SaveXML(_xmlPath); }
    }

    public string XmlPath { get => _xmlPath; }

    /// <summary>
    /// GetAttribute returns an empty string for a missing attribute, so missing, empty and
    /// whitespace-only values all yield defValue, and a translation cannot be set to blank text.
    /// For example, with no "Yes" attribute, ReadString("Yes", "Ja") returns "Ja".
    /// </summary>
    public string ReadString(string att, string defValue)
    {
      string value = _doc.DocumentElement.GetAttribute(att);
      if (string.IsNullOrWhiteSpace(value)) { value = defValue; }
      return value;
    }

    /// <summary>
    /// Creates the attribute or replaces its value, in memory only.
    /// </summary>
    private void WriteString(string att, string value) { _doc.DocumentElement.SetAttribute(att, value); }

    /// <summary>
    /// Returns false instead of throwing when saving fails, after reporting bug 932. The document
    /// stays unchanged in memory either way.
    /// </summary>
    public bool SaveXML(string xmlPath)
    {
      try
      {
        Utils.SaveXML(_doc, xmlPath, true);
        return true;
      }
      catch
      {
        Obraro.BugReporter.ReportBug(932);
        return false;
      }
    }

    /// <summary>
    /// An unknown key is reported as bug 934 with the key and file name, then read with an empty
    /// default, so it returns the file's value or an empty string. For example, with no "Yes"
    /// attribute in the file, the result is "Ja", or "" when UseDefault is false.
    /// </summary>
    public string GetTranslation(string line, bool UseDefault = true)
    {
      string defValue = "";
      if (langStrings.ContainsKey(line))
      {
        defValue = langStrings[line];
        // Falls back to the shared text when a key starting with "ZentaTra" has an empty default.
        // For example "ZentaTraTitle" has a non-empty default, so it keeps its own text. Without
        // the prefix, "ZentaTraX" would look up "X", and langStrings["X"] throws if that key is
        // absent.
        if (string.IsNullOrWhiteSpace(defValue) && line.StartsWith("ZentaTra"))
        {
          // Replace removes every occurrence of "ZentaTra", not only the prefix, and the stripped
          // key is also the attribute name that ReadString reads from the file.
          line = line.Replace("ZentaTra", "");
          defValue = langStrings[line];
        }
      }
      else Obraro.BugReporter.ReportBug(934, line + " - " + Path.GetFileName(_xmlPath));
      // Cleared only after the lookup, so an unknown key is still reported and a ZentaTra key is
      // still stripped before ReadString runs.
      if (!UseDefault) defValue = "";
      return ReadString(line, defValue);
    }

    /// <summary>
    /// Overwrites any existing value with the built-in default, discarding a translation already in
    /// the document. A key not in langStrings gets an empty attribute, which ReadString then treats
    /// as missing, and unlike GetTranslation nothing is reported.
    /// </summary>
    public void SetTranslation(string line)
    {
      string defValue = "";
      if (langStrings.ContainsKey(line))
      {
        defValue = langStrings[line];
      }
     
      WriteString(line, defValue);

    }

    /// <summary>
    /// Stores any key and value without checking langStrings. A blank value makes later reads fall
    /// back to the default, and the change is kept only if SaveXML follows.
    /// </summary>
    public void ChangeTranslation(string line, string value)
    {
      WriteString(line, value);
    }

    /// <summary>
    /// Built-in default texts, keyed by the attribute names used in the file, so each key must be a
    /// valid XML name. The collection initializer calls Add, so a duplicate key throws when the
    /// class is first used. Keys wrapped in triple underscores hold notes for translators and are
    /// written to new files like any other key. GetTranslation reads this table too, so a key
    /// removed here is reported as unknown.
    /// </summary>
    public static readonly Dictionary<string, string> langStrings = new Dictionary<string, string>()
    {
      {"___Note_1___", "Lines with triple underscores on both ends are comments"},
      {"___Note_2___", "A backslash with an n indicates a line break (does not apply to the LanguageEditor)"},
      {"___Note_3___", "$$$ is used as a placeholder"},

      // Generic

      {"___Generic___", "Miscellaneous texts"},
      {"AskForPinCode", "Geef de pincode om het scherm af te sluiten:"},
      {"ConfirmShutdown", "Weet je zeker dat je het apparaat wilt uitschakelen?"},
      {"InfoShutdown", "Heeft uw tafel een stekker met schakelaar in het stopcontact? Zet deze dan uit als de tafel afgesloten is."},
      {"ConfirmCloseApp", "Weet je zeker dat je dit menu wilt afsluiten?"},
      {"Lift", "Lift"},
      {"Volume", "Volume"},
      {"Yes", "Ja"},
      {"No", "Nee"},
      {"OK", "OK"},
      {"Cancel", "Nu even niet"},
      {"Change", "Wijzig"},
      {"Apply", "Pas toe"},
      {"Finished", "Klaar"},
      {"Close", "Sluit"},
      {"EnterServiceTag", "Voer hier de servicetag in"},
      {"Backgrounds", "Achtergronden"},
      {"CloseScreen", "Afsluitscherm"},
      {"Ready", "Klaar"},
      {"UpdateAvailable", "Er is een update beschikbaar, deze wordt automatisch gedownload en geïnstalleerd"},
      {"DemoVersion", "Proefversie - nog $$$ dagen*"},
      {"DemoExplanation", "*Dit is het aantal dagen dat het menu gebruikt wordt."},
      {"DemoOver", "Proefversie - de proeftijd is voorbij"},
      {"WebWarning", "Geen internetverbinding gevonden"},
      {"ConfigWarning", "Het configuratie-bestand voor dit menu kon niet geladen worden"},
      {"NoApps", "Geen apps gevonden.\nInstalleer apps vanuit AppMaker\nof sluit het menu."},
      {"ShutdownMessage", "Sluit het systeem af met: "},
      {"BackgroundAppWarning", "Kan het progamma $$$ niet (her)starten\nSluit het menu af en probeer om het programma te starten vanuit het Windows Startmenu."},

      // AppModes

      {"___AppModes___", "Texts for the app mode screen"},
      {"ScreenMode", "Scherminstelling"},
      {"ModeFlat", "Plat (tafel)"},
      {"ModeUp", "Rechtop (overbed/kantelbaar)"},
      {"ModeTranquil", "Prikkelarm"},
      {"ModeStandard", "Standaard"},
      {"ModeChanging", "Instellingen worden aangepast . . ."},

      // License

      {"___Licenses___", "License related texts"},
      {"InvalidServiceTag", "De softwarelicentie op dit apparaat is uitgeschakeld\nvanwege een ongeldige ServiceTag. "},
      {"LicenseExpired", "De softwarelicentie op dit apparaat is verlopen op $$$."},
      {"LicenseAboutToExpire", "De softwarelicentie op dit apparaat zal op $$$ verlopen."},
      {"LicenseInvalid", "Er is geen geldige licentie voor dit apparaat gevonden."},
      {"LicenseExplanation", "Applicaties zullen niet meer starten. Verbind met internet om de licentiedatum te updaten."},
      {"LicenseWarning", "Applicaties zullen na die datum niet meer starten."},
      {"LicenseMessage", "Licentie geldig tot: "},

      // Settings

      {"___Settings___", "Texts for the settings screen"},
      {"SettingsTitle", "MenuEditor"},
      {"SettingsCaptionInit", " --- Er zijn nog geen gegevens gevonden. ---"},
      {"Delete", "Verwijder"},
      {"DeleteApp", "Weet je zeker dat je dit programma wilt verwijderen?"},
      {"AppDeleted", "Het programma is verwijderd"},
      {"Restore", "Zet terug"},
      {"RestoreApp", "Weet je zeker dat je dit programma terug wilt zetten?"},
      {"AppRestored", "Dit programma is terug gezet."},
      {"GiveAppName", "Geef dit programma een naam."},
      {"ChangeAppName", "Verander de naam van dit programma."},
      {"DeleteErrorMessage", "Er is iets mis gegaan bij het verwijderen van "},
      {"DeleteErrorAdvice", "Herstart het menu en probeer het opnieuw \nof sluit het menu af en verwijder de applicatie handmatig."},
      {"Hide", "Verberg"},
      {"CloseButtons", "Sluitknoppen"},
      {"VolumeButtons", "Volumeknoppen"},
      {"SettingsButtons", "Instellingsknoppen"},
      {"InfoButtons", "Infoknoppen"},
      {"ShutDownButton", "Afsluitknop"},
      {"RoundIcon", "Ronde iconen"},
      {"RoundText", "Ronde tekst"},
      {"UseCamera", "Gebruik webcam"},
      {"ShowDate", "Toon de datum"},
      {"ShowTime", "Toon de tijd"},
      {"ShowMenuName", "Toon de naam van het menu"},
      {"ChangeBackground", "Kies achtergrond afbeelding"},
      {"ShowShutDownCode", "Toon de afsluit code"},
      {"SettingRestart", "Herstart het menu om alle wijzigingen te zien"},

      // NewApplications

      {"___NewApplications___", "[Not used yet]"},
      {"SettingsCaptionFiles", "Beschikbare applicaties: "},
      {"NewZentaTra", "Nieuwe ZentaTra"},
      {"NewApp", "Nieuwe App"},
      {"NewMapView", "Nieuwe MapView"},
      {"NewBookView", "Nieuwe BookView"},
      {"NewPDFView", "Nieuwe PDFView"},
      {"NewRouteView", "Nieuwe RouteView"},
      {"NewSlideView", "Nieuwe SlideView"},
      {"NewVideoView", "Nieuwe VideoView"},
      {"NewWebView", "Nieuwe WebView"},
      {"ExistingApp", "Bestaande applicatie"},
      {"NewMenu", "Nieuw menu"},
      {"Name", "Naam"},
      {"PickIconFile", "Kies een afbeelding als icoon"},
      {"InvalidCharacters", "Deze tekens kun je niet gebruiken: \\ / : * ? \" < > |"},
      {"DirectoryExists", "Er is al een applicatie met deze naam. \nWil je die overschrijven?"},
      {"OverwriteProblem", "Er was een probleem met het verwijderen van de applicatie"},
      {"AppInstalled", "De nieuwe $$$ is geïnstalleerd.\nStart de applicatie om de inhoud toe te voegen."},

      // Update

      {"UpdateHeader", "Goed nieuws"},
      {"UpdateMessage", "Er staat een update klaar om geïnstalleerd te worden.\nDit duurt hooguit enkele minuten.\n\nWilt u de update nu installeren of nog even wachten tot later?"},
      {"UpdateOK", "OK"},
      {"UpdateLater", "Later"},

      // ZentaTra (obsolete)

      {"___ZentaTra___", "Texts for the ZentaTra loader [obsolete]"},
      {"ZentaTraTitle", "ZentaTra Lader"},
      {"ZentaTraCaption", "Voeg een ZentaTra toe aan het menu."},
      {"Login", "Log in bij TeldeRo AppMaker"},
      {"Account", "Account"},
      {"AccountHint", "(Gebruikersnaam of e-mailadres)"},
      {"Password", "Wachtwoord"},
      {"LoginButton", "Log in"},
      {"LogoutButton", "Log uit"},
      {"InstallButton", "Installeer"},
      {"LoginError1", "Er is iets misgegaan bij het inloggen. Probeer het nog een keer."},
      {"LoginError2", "Vul in het bovenste vak het e-mailadres in."},
      {"LoginError3", "Vul in het onderste vak het wachtwoord in."},
      {"LoginError4", "Het e-mailadres is ongeldig."},
      {"LoginError5", "Er is iets misgegaan bij het laden. Probeer het nog een keer."},
      {"LoginError6", "Kan niet inloggen. Er is geen internetverbinding."},
      {"LoginError7", "Inloggen mislukt, er is geen gebruiker gevonden met deze gegevens."},
      {"DataError1", "Het ophalen van de gegevens is mislukt. Probeer het nog een keer."},
      {"DataError2", "Het verwerken van de gegevens is mislukt. Probeer het nog een keer."},
      {"AvailableZentaTras", "Beschikbare ZentaTras"},
      {"AddZentaTra", "Wil je deze ZentaTra toevoegen aan het menu?"},
      {"ReplaceZentaTra", "De map bestaat al. \nWil je de ZentaTra overschrijven?"},
      {"DownloadError1", "Er is een probleem opgetreden bij het downloaden van het programma."},
      {"DownloadError2", "Er is een probleem opgetreden bij het downloaden van de ZentaTra."},
      {"ZentaTraInstalled", "De ZentaTra is geïnstalleerd."},
      {"OwnZentaTras", "Eigen ZentaTras"},
      {"ExtraZentaTras", "Obraro ZentaTras"},
      {"SharedZentaTras", "Gedeelde ZentaTras"},

      // AppMaker	

      {"___AppMaker___", "Texts for the app installer (including ZentaTra)"},
      {"AppMakerTitle", "AppMaker overzicht"},
      {"AppMakerCaption", "Voeg een app toe aan het menu."},
      {"AvailableApps", "Beschikbare apps"},
      {"AddNewApp", "Wil je deze $$$ toevoegen aan het menu?"},
      {"ReplaceNewApp", "De map voor deze $$$ bestaat al. \nWil je de app overschrijven?"},
      {"DownloadError3", "Er is een probleem opgetreden bij het downloaden van de $$$."},
      {"NewAppInstalled", "De $$$ is geïnstalleerd."},
      {"InstallAborted", "Er is iets mis gegaan met de installatie"},
      {"CreatingDirectories", "Mappen worden gemaakt"},
      {"DownloadingApp", "De app wordt gedownload"},
      {"ReadingExtra", "Extra informatie wordt opgehaald"},
      {"ReadingExtraFiles", "Extra bestanden worden opgehaald"},
      {"ReadingContentFiles", "Inhoud wordt opgehaald"},
      {"DownloadingFiles", "Bestanden worden gedownload"},
      {"InstallationComplete", "Klaar!"},
      {"ShowAppList", "Naar App Overzicht"},
      {"AddMapView", "-[Voeg een nieuwe MapView toe]-"},
      {"AddMenu", "-[Voeg een nieuw menu toe]-"},

      // AppNames

      {"___AppNames___", "These don't have to be changed (yet?)"},
      {"PdfView", "PdfView"},
      {"SlideView", "SlideView"},
      {"VideoView", "VideoView"},
      {"WebView", "WebView"},
      {"Memory", "Memory"},
      {"KlikSpel", "CombiGame"},
      {"CombiGame", "CombiGame"},
      {"MapView", "MapView"},
      {"IxnoDex", "Menu"},
      {"InstallHangs", "De installatie lijkt niet te voltooien. Probeer het nog een keer, of neem contact op met support."},


    };

  }
}
