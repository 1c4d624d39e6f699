using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Obraro
{
  /// <summary>
  /// Fills templates whose tokens are written as _{name}_. A token naming a known template is
  /// replaced by that sub-template, filled once per matching record; any other token is a record
  /// field, filled by its position in the token list.
  /// </summary>
  public class TemplateMerger
  {
    #region Private data / Constructor / ResetData

    private const string cStartChar1 = "$";
    private const string cStartChar2 = ">";
    private const char   cParentChar = '+';
    /// <summary>
    /// A record file line starting with $X&gt; marks a section boundary. Each '+' after it raises
    /// the level by one: $X&gt; is level 1, $X&gt;+ is level 2.
    /// </summary>
    private const string cAfdelingMarker = "$X" + cStartChar2;
    /// <summary>
    /// Only reached after the section marker test, so lines starting with $&gt; that are not $X&gt;
    /// are comments.
    /// </summary>
    private const string cCommentaar     = "$" + cStartChar2;
    
    private Dictionary<string, string> _templates;
    private Dictionary<string, List<CMergeRecord>> _records; 

    public TemplateMerger()
    {
      _templates = new Dictionary<string, string>();
      _records = new Dictionary<string, List<CMergeRecord>>();
    }

    #endregion Private data / Constructor / ResetData

    #region Public interface

    public string GetTekst(string rootTemplateNaam)
    {
      // The root is filled at depth 0 with an empty section path, which selects only the first
      // record of the root template.
      return GetTekst(rootTemplateNaam, 0, new int[0], _templates, _records);
    }
  
    public void AddRecord(string templateNaam, string[] velden, int[] afdeling)
    {
      // Alleen als recordset niet null is
      if (velden != null)
      {
        // Afdeling is optioneel
        var afdel = (afdeling ?? new int[0]);
        // The record is given exactly as many fields as were passed in. Fields beyond the
        // template's token count stay unused when merging.
        var record = new CMergeRecord(velden.Count(), afdel);
  
        // Voeg ze toe
        var i = -1;
        foreach (var veld in velden)
        {
          i += 1;
          record.Add(i, velden[i]);
        }

        // Templatenamen, zoek bestaande records voor template
        var templateNaamKey = _records.Keys.FirstOrDefault(x => Lib.IsGelijk(x, templateNaam));
        // Niet gevonden, voeg nu toe
        if (templateNaamKey == null)
        {
          // Keys are matched with Lib.IsGelijk, so the first spelling added for a template name is
          // kept as the key.
          templateNaamKey = templateNaam;
          _records.Add(templateNaamKey, new List<CMergeRecord>());
        }
        // Voeg record toe
        _records[templateNaamKey].Add(record);
      }
    }

    public static TemplateMerger Create(ScenarioBase scenario, string inputDir, bool leesRecordFiles)
    {
      TemplateMerger templMerger = null;
      if (scenario != null)
      {
        /*
         * Lees scenario templates
         * Lees (ingegeven) templatefiles
         * Lees records (template data)
         * Lever sjabloon-object op
         */

        // Nieuwe merger
        templMerger = new TemplateMerger();

        // Lees templates
        templMerger._templates = LeesTemplateFiles(scenario, inputDir);

        // Lees records
        if (leesRecordFiles)
        {
          // Record files replace the empty record store from the constructor. Records added
          // earlier through AddRecord would be dropped here, so AddRecord belongs after Create.
          templMerger._records = LeesRecordFiles(templMerger._templates, inputDir);
        }
      }
      // Null when scenario is null; MergeAll would then fail on the Create result, which is why it
      // checks scenario first.
      return templMerger;
    }

    public static string MergeAll(ScenarioBase scenario, string inputDir)
    {
      // Output
      string  outData  = null;
      if (scenario != null)
      {
        var merger = Create(scenario, inputDir, true);

        // Roottemplate naam
        string rootTemplateNaam = scenario.ScenarioName;

        // Doe het echte werk
        outData = merger.GetTekst(rootTemplateNaam);
      }
      return outData;
    }

    #endregion Public interface

    #region GetTekst

    private enum enumTokenFilter
    {
      Alle,
      AlleenRecordTokens,
      AlleenTemplateTokens
    }

    private static List<string> GetTokens(string templateTekst, IEnumerable<string> templateNamen, enumTokenFilter tokenSoort)
    {
      // Lever alle tokens uit het template op, afhankelijk van filter
      var tokenResultSet = new List<string>();
      if (!string.IsNullOrEmpty(templateTekst))
      {
        var allTokens = GetTokensFromTemplate(templateTekst);
        // Filter op record tokens
        if (tokenSoort == enumTokenFilter.AlleenRecordTokens)
        {
          // Record tokens keep their order in the template, because that position is the field
          // index used in MergeRecord and LeesRecordFile.
          tokenResultSet.AddRange(allTokens.Where(x => ! Lib.BevatString(templateNamen, x)));
        }
        // Filter op template tokens (dus sub-templates)
        else if (tokenSoort == enumTokenFilter.AlleenTemplateTokens)
        {
          tokenResultSet.AddRange(allTokens.Where(x => Lib.BevatString(templateNamen, x)));
        }
        // Alles toevoegen
        else
        {
          tokenResultSet.AddRange(allTokens);
        }
      }
      return tokenResultSet;
    }

    private static List<string> GetTokensFromTemplate(string templateTekst)
    {
      // Resultaat-lijst
      var tokenLijst = new List<string>();

      if (!string.IsNullOrEmpty(templateTekst))
      {
        // Haal tokens op die tussen _{ en }_ staan
        var tokens = Lib.Tekst.GetBlokken(templateTekst, "_{", "}_");

        // Voeg toe aan lijst
        tokenLijst.AddRange(tokens);
      }
      return tokenLijst;
    }

    private static bool FilePadBestaat(string pad)
    {
      return (!string.IsNullOrEmpty(pad)) && File.Exists(pad);
    }

    // Levert het level vanaf waar de afdelingen verschillen
    // alleen -1 als ze gelijk zijn
    private static int GetAfdelingVerschil(int[] afdeling1, int[] afdeling2)
    {
      int res = -1;
      var maxAantal = Math.Max(afdeling1.Length, afdeling2.Length);
      var level = -1;
      // Compares up to the longer array, and missing positions count as 0. So [1] and [1,0] are
      // equal (-1), while [1,2] and [1,3] first differ at level 1.
      while (level < maxAantal - 1)
      {
        level += 1;
        var item1 = Lib.GetItemFromIndex(afdeling1, level, 0);
        var item2 = Lib.GetItemFromIndex(afdeling2, level, 0);
        // Only the first differing level is kept; later levels are still walked but do not change
        // res.
        if ((res == -1) && (item1 != item2))
        {
          res = level;
        }
      }
      return res;
    }

    private static string GetTekst(string templateNaam, int diepte, int[] afdeling, Dictionary<string, string> allTemplates, Dictionary<string, List<CMergeRecord>> allRecords)
    {
      /*
       * Master template tekst bevat r0 tokens
       * Lees alle record sets
       * Zolang er nog te mergen data is in recordset(s):
       * - Merge
       * Lever resultaat op
       */

      // Resultaat
      var curResult = string.Empty;
      
      // Het template dat we nu gaan vullen
      var curTemplateTekst = GetTemplateTekst(templateNaam, allTemplates);

      /*
       * Haal de tokens van het template op die van hetzelfde type zijn als het template
       */
      var recordTokens = GetTokens(curTemplateTekst, allTemplates.Keys, enumTokenFilter.AlleenRecordTokens);

      /*
       * Haal de tokens van het template op die tot een onder-template gaan
       */
      var templateTokens = GetTokens(curTemplateTekst, allTemplates.Keys, enumTokenFilter.AlleenTemplateTokens);
      
      /*
       * Haal de velden-recordsets op voor het huidige template
       * - Indien root, haal recordset 0 op
       * - Indien niet-root haal recordsets op doormiddel van de meegegeven afdeling-array.
       */
      var curRecordSet = new List<CMergeRecord>();
      // Roottemplate heeft geen afdelingen-array maar record 0
      if (diepte <= 0)
      {
        var mergeRecord = GetRootRecord(templateNaam, allRecords);
        curRecordSet.Add(mergeRecord);
      }
      // Niet-root template heeft een afdelingen-array. Zolang er nog records zijn die daarop matchen, blijf verder met dat record matchen
      else
      {
        var recs = GetRecords(templateNaam, afdeling, allRecords);
        curRecordSet.AddRange(recs);
      }

      /*
       * Maak een array die ruimte heeft voor een stuk record en een nieuw item toevoegt in het veld 'curAfdeling'
       * Als dit een root record is vullen wij curAfdeling niet
       * -> Geen nieuwe records in curAfdeling
       * 
       * Zet -1 op het volgende label zodat in de loop een +1 van het laatste record wordt gemaakt
       */
      // Staan we wel onder een afdeling?
      int[] curAfdeling;
      // Depth 0 is the root and has no section counter. Every deeper call extends the parent path
      // by one slot, so the path length equals the depth.
      if (diepte == 0)
      {
        curAfdeling = new int[0];
      }
      else
      {
        curAfdeling = new int[afdeling.Length + 1];
        afdeling.CopyTo(curAfdeling, 0);
        // Starts at -1 so that the first record raises it to 0. The counter slot written by the
        // loop is the one at diepte-1.
        curAfdeling[afdeling.Length] = -1;
      }

      /*
       * Vul de token-lijst met recordsets
       */
      // Voor iedere set recordsets
      foreach (var rec in curRecordSet)
      {
        /*
         * Muteer bij ieder recordset het verkregen aantal afdeling-items (indien niet root) en merge de file
         */
        // Eerst record mergen
        string curOutput = MergeRecord(curTemplateTekst, recordTokens, rec);
        // Verhoog de afdelingsteller alleen wanneer we niet bij de root zijn
        if ((diepte > 0) && (diepte <= curAfdeling.Length))
        {
          // The counter is raised per record and passed to children, so children are selected by
          // the running index of this record. Example: parent path [2] gives [2,0] for the first
          // record and [2,1] for the second.
          curAfdeling[diepte - 1] += 1;
        }
        // Nu Kinderen erbij mergen
        curOutput = MergeSubTemplates(curOutput, templateTokens, diepte + 1, curAfdeling, allTemplates, allRecords);
        
        // Output for each record is appended with no separator, so a sub-template with no matching
        // records contributes an empty string.
        curResult += curOutput;
      }

      return curResult;
    }

    private static string MergeRecord(string templateTekst, List<string> recordTokens, CMergeRecord record)
    {
      var curOutput = templateTekst;

      if (recordTokens != null)
      {
        var index = -1;
        while (index < recordTokens.Count - 1)
        {
          index += 1;
          var curToken     = recordTokens[index];
          var curFullToken = TokenHelper.GetFullToken(curToken);
          // The field comes from the token's position, not its name. A null record (no root data)
          // turns every record token into an empty string.
          var data         = record == null ? string.Empty : record.GetVeld(index);

          // Mergen
          templateTekst = templateTekst.Replace(curFullToken, data);
        }
      }
      return templateTekst;
    }

    private static string MergeSubTemplates(string templateTekst, List<string> templateTokens, int diepte, int[] afdeling, Dictionary<string, string> allTemplates, Dictionary<string, List<CMergeRecord>> allRecords)
    {
      var curOutput = templateTekst;

      if (templateTokens != null)
      {
        var index = -1;
        while (index < templateTokens.Count - 1)
        {
          index += 1;
          var curTempToken     = templateTokens[index];
          var curTempFullToken = TokenHelper.GetFullToken(curTempToken);

          // Terugkeren om sub-template te patchen
          var subTemplateTekst = GetTekst(curTempToken, diepte, afdeling, allTemplates, allRecords);

          // Mergen
          templateTekst = templateTekst.Replace(curTempFullToken, subTemplateTekst);
        }
      }
      return templateTekst;
    }

    #endregion GetTekst

    #region Records

    private static CMergeRecord GetRootRecord(string rootTemplateName, Dictionary<string, List<CMergeRecord>> records)
    {
      CMergeRecord resultSet = null;

      // Guard
      if ((records != null) && (!string.IsNullOrEmpty(rootTemplateName)))
      {
        // Zoek op key
        var curTemplateNaam = records.Keys.FirstOrDefault(x => Lib.IsGelijk(x, rootTemplateName));

        // Gevonden?
        if (curTemplateNaam != null)
        {
          // Lijst van records
          var lstMergeRecords = records[curTemplateNaam];
          // Neem het eerste er uit
          resultSet = lstMergeRecords.FirstOrDefault();
        }
      }
      return resultSet;
    }

    private static List<CMergeRecord> GetRecords(string templateNaam, int[] afdeling, Dictionary<string, List<CMergeRecord>> allRecords)
    {
      var lstRecord = new List<CMergeRecord>();

      // Guard
      if (!string.IsNullOrEmpty(templateNaam))
      {
        // Zoek op key
        var curTemplateNaam = allRecords.Keys.FirstOrDefault(x => Lib.IsGelijk(templateNaam, x));

        // Gevonden?
        if (!string.IsNullOrEmpty(curTemplateNaam))
        {
          // Lijst van records
          lstRecord = allRecords[curTemplateNaam].Where(x => x.IsInafdeling(afdeling)).ToList();
        }
      }
      return lstRecord;
    }

    private static Dictionary<string, List<CMergeRecord>> LeesRecordFiles(Dictionary<string, string> templates, string inputDir)
    {
      // Resultaat nieuw instantieren
      var res = new Dictionary<string, List<CMergeRecord>>(); // allRecords

      /*
       * Per template in de dict met templates:
       * - Pak template
       * - Tel tokens
       * - Haal records op
       * - Gooi ze in de resultaatset
       */
      foreach (var naam in templates.Keys)
      {
        // Haal template op
        var templBlock = templates[naam];

        // Tel tokens
        var tokens = GetTokens(templBlock, templates.Keys, enumTokenFilter.AlleenRecordTokens);

        // Pak Filenaam
        var recordFilePad = GetRecordFilePad(naam, inputDir);

        // Als er geen file is, geen hit, dan niet verder zoeken
        if (FilePadBestaat(recordFilePad))
        {
          // Leeslevel vastzetten
          int parentDiepte = GetParentDiepte(recordFilePad, tokens.Count);

          // Lees met afdelingdiepte
          var records = LeesRecordFile(recordFilePad, tokens.Count, parentDiepte);

          // Voeg toe
          res.Add(naam, records);
        }
      }
      return res;
    }

    private static string GetRecordFilePad(string templateNaam, string inputDir)
    {
      var res = string.Empty;
      if (!string.IsNullOrEmpty(inputDir) && (!string.IsNullOrEmpty(templateNaam)))
      {
        // ChangeExtension replaces any extension in the template name; "a.txt" and "a" both map to
        // a.dat.
        var newFileNaam = Path.ChangeExtension(templateNaam, ".dat");
        return Path.Combine(inputDir, newFileNaam);
      }
      return res;
    }

    private static string GetXmlRecordFilePad(string templateNaam, string inputDir)
    {
      var res = string.Empty;
      if (!string.IsNullOrEmpty(inputDir) && (!string.IsNullOrEmpty(templateNaam)))
      {
        var newFileNaam = Path.ChangeExtension(templateNaam, ".xml");
        return Path.Combine(inputDir, newFileNaam);
      }
      return res;
    }

    private static List<CMergeRecord> LeesRecordFile(string recordFilePad, int tokenCount, int parentDiepte)
    {
      var resLijst = new List<CMergeRecord>();
      
      // Guards
      if ((!string.IsNullOrEmpty(recordFilePad)) && (File.Exists(recordFilePad)) && (tokenCount > 0))
      {
        using (var sr = new StreamReader(recordFilePad))
        {
          string regel;

            // Laatst geladen index met tag-data
          var laatsteIndex = -1;
          // Huidige geplaatste tag-data index
          var huidigIndex = -1;
          // Minimale afdelingsdiepte
          // Guard op diepte van 0
          // Diepte betekent hier het aantal keer dat een afdelingsmarker voorkomt
          // Diepte 0 is mogelijk en ook in orde
          // Diepte 1 = sub-records (hier niet nu vullen)
          // Diepte 2 = subsub-records (zelfde als boven)
          // Diepte 3..N = subsubsub..subsubsubsubsubsub.. -records (zelfde als boven)
          // Negatieven niet mogelijk in combi met Math.max(0...)
          var minFaDi = Math.Max(1, parentDiepte);
          // The path has at least one slot even when the file has no markers, so those records get
          // the path [0].
          var curAfdeling  = Enumerable.Repeat(0, minFaDi).ToArray();
          CMergeRecord curMergeRecord = null;

          // Lees regel voor regel en maak iedere keer een nieuw record met lege velden aan
          while ((regel = sr.ReadLine()) != null)
          {
            // Haal markeringstag info uit de regel
            huidigIndex = GetTokenIndex(regel);

            // Nieuwe afdelingmarkering
            if (IsAfdelingGrens(regel))
            {
              // Haal afdelingdiepte en index op
              // 0 = geen marker erin
              // 1 = enkele marker erin
              // 2 = dubbele marker erin
              // 3+ = drievoudige marker erin etc
              var curFaDi = GetAfdelingDiepte(regel);

              // De te verhogen index is 1 lager
              var incFaDi = curFaDi - 1;

              // Zit 'm in, verhoog teller.
              if (incFaDi >= 0 && incFaDi < curAfdeling.Length)
              {
                // Raising one level resets the deeper levels to 0. With [1,3], a $X> line gives
                // [2,0].
                curAfdeling[incFaDi] = curAfdeling[incFaDi] + 1;
                for (var j = incFaDi + 1; j < curAfdeling.Length; j++)
                {
                  curAfdeling[j] = 0;
                }
              }
            }
            else if (IsCommentaar(regel))
            {
              // Do nothing
            }
              // Record begin, eerste index
            else if (huidigIndex == 0)
            {
              // Sla lege data op
              curMergeRecord = new CMergeRecord(tokenCount, curAfdeling);
              resLijst.Add(curMergeRecord);
              // Laad eerste data
              RegelNaarRecord(curMergeRecord, 0, regel);
              // Onthoud laatst geplaatste veld-index
              laatsteIndex = huidigIndex;
            }
              // Record bevestig, letter erachter.
            else if (curMergeRecord != null)
            {
              // Tweede tag-data en volgende
              // Guards
              if ((huidigIndex >= tokenCount) ||
                  // Records en indexen lopen af en bijv. index 12 met een array van 12 (0-11) wordt negatief -> check
                  (huidigIndex < 1))
                // Laat alles naar er bij
              {
                // Multiline check
                if (huidigIndex < 0 && laatsteIndex >= 0)
                {
                  // Zelfde vorige index met doorregelen
                  curMergeRecord.Add(laatsteIndex, regel);
                }
                else
                {
                  // Niet valide, skip
                }
              }
              else
              {
                // Geldige waarde
                // Laat laatste data zien
                RegelNaarRecord(curMergeRecord, huidigIndex, regel);
                // Onthoud laatst geplaatste veld-index
                laatsteIndex = huidigIndex;
              }
            }
          }
        }
      }
      return resLijst;
    }

    private static int GetParentDiepte(string recordFilePad, int tokenCount)
    {
      var maxFaDi = 0;
      if ((!string.IsNullOrEmpty(recordFilePad)) && (File.Exists(recordFilePad)) && (tokenCount > 0))
      {
        using (var sr = new StreamReader(recordFilePad))
        {
          string regel;

          while ((regel = sr.ReadLine()) != null)
          {
            // Nieuwe afdelingmarkering
            if (IsAfdelingGrens(regel))
            {
              // Haal afdelingdiepte dus
              var curFaDi = GetAfdelingDiepte(regel);

              // Te lezen diepte op dit moment
              maxFaDi = Math.Max(curFaDi, maxFaDi);
            }
          }
        }
      }
      return maxFaDi;
    }

    private static int GetAfdelingDiepte(string regel)
    {
      var res = 0;
      if (!string.IsNullOrEmpty(regel))
      {
        // One more than the number of '+' anywhere in the line, not only those right after the
        // marker.
        res = 1 + regel.Count(x => x == cParentChar);
      }
      return res;
    }

    private static void RegelNaarRecord(CMergeRecord target, int veldIndex, string regel)
    {
      // Haal data op.
      var data = GetDataFromRegel(regel);
      // Data toekennen
      target.Add(veldIndex, data);
    }
    
    private static bool IsAfdelingGrens(string regel)
    {
      return regel.StartsWith(cAfdelingMarker, StringComparison.Ordinal);
    }

    private static bool IsCommentaar(string regel)
    {
      return regel.StartsWith(cCommentaar, StringComparison.Ordinal);
    }

    /// <summary>
    /// Reads N from a line starting with "$N&gt;". Returns -1 when the line has no such tag or N is
    /// not a number.
    /// </summary>
    private static int GetTokenIndex(string regel)
    {
      int result = -1;

      // $1 tot x
      if (!string.IsNullOrEmpty(regel) && regel.Substring(0, cStartChar1.Length) == cStartChar1)
      {
        var sIdx = regel.IndexOf(cStartChar2);
        // Minimale tag-grootte
        if (sIdx > cStartChar1.Length)
        {
          var start = cStartChar1.Length;
          var len   = sIdx - cStartChar1.Length;
          var dat   = regel.Substring(start, len);
          // Indien negatief, dan ook negatief
          result = XmlHelper.GetIntValue(dat, -1);
        }
      }
      return result;
    }

    private static string GetDataFromRegel(string regel)
    {
      var res = string.Empty;

      // Guard
      if (!string.IsNullOrEmpty(regel))
      {
        // Zoek eerste index op.
        var sIdx = regel.IndexOf(cStartChar2);
        // Eerste gevonden index?
        if (regel.Length > sIdx + 1)
        {
          // Pak alles na de start-tag
          res = regel.Substring(sIdx + 1);
        }
      }
      return res;
    }

    public void SaveRecords(string targetDir)
    {
      foreach (var naam in _records.Keys)
      {
        /*
         * Eigenschappen van het te schrijven bestand
         * - Welk pad
         * - Welke afdeling als hoogste index
         * - Hoeveel velden heeft het bestaande record
         */
        var tekstBestandsPad = GetRecordFilePad(naam, targetDir);

        // Writer instantieren
        using (var writer = new StreamWriter(tekstBestandsPad, false))
        {
          // Onthoud de laatst geschreven afdeling(-waarden) om te kunnen beoordelen of er een markering geplaatst moet worden
          int[] lastWrittenAfdeling = null;

          // Voor alle records binnen de key zoals template-naam
          foreach (var record in _records[naam])
          {
            // Wanneer de afdeling niet gelijk aan laatst geschreven -> Afdelingsmarkering plaatsen

            // Als er nog een afdelingsmarker uitgeschreven 
            //   (er dus afdelingmarkering gemaakt moet worden, ook voor het eerste record)
            // Dan schrijven we per verhoging een regel zonder records waarbij het aantal keer de parentteken
            //   het level aangeeft, vanaf het level waar de afdelingen verschillen
            var vorigeAfdeling = lastWrittenAfdeling ?? new int[0];
            // Diepte
            var diepte = GetAfdelingVerschil(vorigeAfdeling, record.Afdeling);
            if (diepte != -1)
            {
              var level = diepte - 1;
              while (level < record.Afdeling.Length - 1)
              {
                level += 1;
                // Deeper levels restart at 0 when read back
                var vanaf = (level == diepte) ? Lib.GetItemFromIndex(vorigeAfdeling, level, 0) : 0;
                // Onderliggende afdelingsmarkering
                var aftag  = cAfdelingMarker + new string(cParentChar, level);

                // Onderliggende afdeling schrijven
                for (var n = vanaf; n < record.Afdeling[level]; n++)
                {
                  writer.WriteLine(aftag);
                }
              }
            }

            // Maak een kopie van de afdeling
            lastWrittenAfdeling = (int[]) record.Afdeling.Clone();


            // Loop door alle velden heen
            var i = -1;
            // Writes every stored field, including any beyond the template's token count, in the
            // $i> format that LeesRecordFile reads back.
            foreach (var veld in record.Velden)
            {
              i += 1;

              // Maak een tag 
              // ${IDX}> + ${data}
              var tag  = cStartChar1 + i.ToString() + cStartChar2;
              // Data van veld erbij.
              var data = record.GetVeld(i);

              // Schrijf de regels
              writer.WriteLine(tag + data);
            }
          }
        }
      }
    }

    public void SaveRecordsToXml(string targetDir)
    {
      foreach (var naam in _records.Keys)
      {
        /*
         * Eigenschappen van het te schrijven bestand
         * - Welk pad
         * - Welke afdeling als hoogste index
         * - Hoeveel velden heeft het bestaande record
         */
        var tekstBestandsPad = GetXmlRecordFilePad(naam, targetDir);

        // Instantieer document
        var saveDoc  = new XmlDocument();
        // Root-element en toevoegen
        var rootNode = saveDoc.CreateElement("TemplateData");
        saveDoc.AppendChild(rootNode);

        // Voor alle records binnen de key zoals template-naam
        foreach (var record in _records[naam])
        {
          var recordNode = saveDoc.CreateElement("Record");
          // Element toevoegen
          rootNode.AppendChild(recordNode);

          // Afdelingwaardes opslaan
          var afdWaarde = string.Join(",", record.Afdeling.Select(x => x.ToString()));

          recordNode.SetAttribute("Afdeling", afdWaarde);

          // Velden opslaan
          var i = -1;
          foreach (var veld in record.Velden)
          {
            i += 1;
            // Fields become attributes Veld0, Veld1 and so on; the section path is saved as a
            // comma-separated list.
            var veldNaam = "Veld" + i.ToString();
            // Data van veld erbij.
            var veldwaarde = veld.ToString();

            // Toevoegen
            recordNode.SetAttribute(veldNaam, veldwaarde);
          }
        }
        XmlHelper.SaveDocument(tekstBestandsPad, rootNode);
      }
    }

    #endregion Records

    #region Templates

    private static string GetTemplateTekst(string templateNaam, Dictionary<string, string> templates)
    {
      var result = string.Empty;

      if (!string.IsNullOrEmpty(templateNaam))
      {
        var curTemplateKey = templates.Keys.FirstOrDefault(x => Lib.IsGelijk(templateNaam, x));
        if (!string.IsNullOrEmpty(curTemplateKey))
        {
          result = templates[curTemplateKey];
        }
      }
      return result;
    }

    private static Dictionary<string, string> LeesTemplateFiles(ScenarioBase scenario, string inputDir)
    {
      // Opbouwen template-resultset
      var templates = new Dictionary<string, string>();

      if (scenario != null)
      {
        // Roottemplate naam
        string rootTemplateNaam = scenario.ScenarioName;
        
        // Recursief opbouwen
        // Root toevoegen en recursief alle child-tokens toevoegen
        LeesTemplateBoom(templates, rootTemplateNaam, inputDir, scenario);
      }

      return templates;
    }

    private static void LeesTemplateBoom(Dictionary<string, string> resultset, string curTemplateName, string inputDir, ScenarioBase scenario)
    {
      if (resultset != null)
      {
        // Lees template tekst
        var curTemplate = LeesTemplateTekst(curTemplateName, inputDir, scenario);
        // Indien ok
        if (curTemplate != null)
        {
          // Indien nog niet in resultset
          if (! Lib.BevatString(resultset.Keys, curTemplateName))
          {
            // Toevoegen
            resultset.Add(curTemplateName, curTemplate);
            
            // Haal tokens op van dit template
            var tokens = GetTokensFromTemplate(curTemplate);

            // Voor ieder token onderliggende mergen
            foreach (var tempToken in tokens)
            {
              // Recursieve actie
              LeesTemplateBoom(resultset, tempToken, inputDir, scenario);
            }
          }
          
        }
      }
    }

    private static string LeesTemplateTekst(string templateNaam, string inputDir, ScenarioBase scenario)
    {
      string res = null;

      // Lees het gekozen tekst-bestand
      var tempPad = GetTemplatePad(templateNaam, inputDir);
      // A .txt file in inputDir takes priority over the template stored in the scenario.
      if ((!string.IsNullOrEmpty(tempPad)) && File.Exists(tempPad))
      {
        res = File.ReadAllText(tempPad);
      }
      else if (scenario != null)
      {
        // lees 'm uit het scenario
        if (scenario != null)
        {
          var curTemplate = scenario.Templates.FirstOrDefault(x => Lib.IsGelijk(x.TemplateName, templateNaam));
          if (curTemplate != null)
          {
            res = curTemplate.TemplateTekst;
          }
        }
      }

      return res;
    }

    private static string GetTemplatePad(string naam, string inputDir)
    {
      var res = string.Empty;
      if (!string.IsNullOrEmpty(inputDir) && (!string.IsNullOrEmpty(naam)))
      {
        var newFileNaam = Path.ChangeExtension(naam, ".txt");
        return Path.Combine(inputDir, newFileNaam);
      }
      return res;
    }

    #endregion Templates

    #region Sub-classes
    
    private class CMergeRecord
    {
      public int[] Afdeling { get; private set; }
      public StringBuilder[] Velden { get; private set; }

      #region Constructor

      public CMergeRecord(int aantalVelden, int[] afdeling)
      {
        Afdeling = (int[]) afdeling.Clone();
        // The Repeat values are not used; each field gets its own StringBuilder.
        Velden = Enumerable.Repeat(false, aantalVelden).Select(x => new StringBuilder()).ToArray();
      }

      #endregion Constructor

      #region Public interface

      public bool Add(int veldIndex, string regel)
      {
        var result = ((veldIndex >= 0) && (veldIndex < Velden.Length));
        if (result)
        {
          // A later value for the same field is appended on a new line instead of replacing it.
          if (! string.IsNullOrEmpty(Velden[veldIndex].ToString()))
          {
            Velden[veldIndex].AppendLine();
          }
          Velden[veldIndex].Append(regel);
        }
        return result;
      }

      public bool IsInafdeling(int[] afdeling)
      {
        var curr = true;

        var i = -1;
        // An empty path matches every record.
        while (i < afdeling.Length - 1)
        {
          i += 1;
          var val = afdeling[i];
          var cur = Lib.GetItemFromIndex(Afdeling, i, 0);

          curr = curr && (val == cur);
        }
        return curr;
      }

      public string GetVeld(int index)
      {
        var veld = Lib.GetItemFromIndex(Velden, index, (StringBuilder)null);
        return veld != null ? veld.ToString() : string.Empty;
      }
  
      #endregion Public interface
    }

    #endregion Sub-classes
  }
}
