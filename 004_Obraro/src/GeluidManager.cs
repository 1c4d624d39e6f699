using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Xml;
using Obraro.Sound;
using System;

namespace Obraro
{
  /// <summary>
  /// Keeps the registered sounds by code and tracks one main level sound whose end may trigger a
  /// follow-up action.
  /// </summary>
  public static class GeluidManager
  {
    public static List<string> GeluidDirFiles = new List<string>();

    private static Grid _mediaElementGrid;
    private static string _geluidDir;

    // -------- Globals -----------------------------
    private static List<Geluid> _geluiden = new List<Geluid>();
    private static List<string> _geluidCodes = new List<string>();

    #region Functions to be called by user

    public static bool GeluidIsAan
    {
      get { return _geluidVlag; }
      set
      {
        // Only a change from on to off stops the sounds; setting the same value again does
        // nothing.
        var wasAan = _geluidVlag && !value;
        var herStartenVrijeAchtergrondGeluid = false;
        if (!_geluidVlag && value)
        {
          var levelBase = LevelBase.Current;
          if (levelBase != null)
          {
            // The background sound is restarted on switching on only while the level is in its
            // play phase.
            herStartenVrijeAchtergrondGeluid = levelBase.IsSpeelFase;
          }
        }

        _geluidVlag = value;
        if (wasAan)
        {
          StopGeluiden();
        }

        if (herStartenVrijeAchtergrondGeluid)
          StartAchtergrondGeluid();
      }
    }

    //Het geluid alleen als deze flag aan staat.
    private static bool _geluidVlag = true;

    // -------- Globals -----------------------------
    #endregion

    #region Functions to be called by user

    /// <summary>
    /// Deze mediaElementGrid wordt bijgehouden en gebruikt voor het starten van geluid.
    /// </summary>
    /// <param name="mediaElementGrid"></param>
    public static void Init(Grid mediaElementGrid)
    {
      _mediaElementGrid = mediaElementGrid;
      GeluidIsAan = true;
      // The file list is taken from the loose sound directory only, not from the packed index.
      _geluidDir = Path.Combine(StartupPars.DataDir, XmlHelper.GeluidDir);

      GeluidDirFiles.Clear();
      if (Directory.Exists(_geluidDir))
      {
        string[] q = Directory.GetFiles(_geluidDir);
        GeluidDirFiles.AddRange(q);
      }
    }

    /// <summary>
    /// Start de gegeven geluiden na elkaar: het volgende geluid wordt gestart nadat het vorige geluid afgelopen is.
    /// Wanneer het laatste geluid klaar is, wordt de eindeGeluidActie uitgevoerd.
    /// </summary>
    /// <param name="geluidCodes">De lijst met geluiden</param>
    /// <param name="eindeGeluidActie">Actie die uitgevoerd moet worden nadat het laatste geluid afgelopen is.</param>
    public static void StartGeluid(string[] geluidCodes, Action eindeGeluidActie)
    {
      if (geluidCodes.Length == 0)
      {
        if (eindeGeluidActie != null)
          eindeGeluidActie();
      }
      else if (geluidCodes.Length == 1)
      {
        StartGeluid(geluidCodes[0], eindeGeluidActie);
      }
      else
      {
        // The remaining codes are copied into a new queue so each finished sound starts the next;
        // the final action runs after the last one.
        var codes = geluidCodes.Length - 1;
        var wachtrij = new string[codes];
        for (int i = 0; i < codes; i++)
          wachtrij[i] = geluidCodes[i + 1];

        Action actie = (() => { StartGeluid(wachtrij, eindeGeluidActie); });
        StartGeluid(geluidCodes[0], actie);
      }
    }

    public static bool IsRepeatGeluid(string geluidCode)
    {
      bool retval = false;
      Geluid geluid = GeluidFromCode(geluidCode);
      if (geluid != null)
      {
        retval = geluid.GeluidType == enumGeluidType.Repeat;
      }
      return retval;
    }

    public static void StartGeluid(string geluidCode, Action eindeGeluidActie)
    {
      Geluid geluid = GeluidFromCode(geluidCode);

      // With sound off or an unknown code the end action still runs at once, so callback chains
      // never stall.
      if (GeluidIsAan && geluid != null)
      {

        geluid.StartGeluid(eindeGeluidActie);

      }
      else
      {
        if (eindeGeluidActie != null)
          eindeGeluidActie();
      }
    }

    /// <summary>
    /// Start het geluid met de gegeven geluidCode. Het geluid zelf moet tijdens de Init aangemaakt en aan de lijst toegevoegd zijn.
    /// </summary>
    /// <param name="geluidCode">unieke ID van geluid</param>
    public static void StartGeluid(string geluidCode)
    {
      StartGeluid(geluidCode, null);
    }

    /// <summary>
    /// Stopt het geluidobject zonder de CallBackmethodeop te roepen.
    /// </summary>
    /// <param name="geluidCode">unieke ID van geluid</param>
    public static void StopGeluid(string geluidCode)
    {
      StopGeluid(geluidCode, false);
    }

    /// <summary>
    /// Stopt het geluidobject met de mogelijkheid om de callbackmethode wel of niet aan te roepen.
    /// </summary>
    /// <param name="geluidCode">unieke ID van geluid</param>
    /// <param name="metCallBack">flag gegeven of CallbackMethode opgeroepen moet worden.</param>
    public static void StopGeluid(string geluidCode, bool metCallBack)
    {
      Geluid geluid = GeluidFromCode(geluidCode);

      if (geluid != null)
      {
        geluid.StopGeluid(metCallBack);
      }
    }

    public static void StopGeluidMetCallBack()
    {
      foreach (Geluid geluid in _geluiden)
      {
        geluid.StopGeluid(true);
      }
    }

    public static void StopGeluiden()
    {
      foreach (Geluid geluid in _geluiden)
      {
        geluid.StopGeluid();
      }
    }

    /// <summary>
    /// Voegt het gegeven geluid toe mits het nog niet bestaat en de geluidnode minstens een kanaal oplevert.
    /// </summary>
    /// <param name="code">Id van het toe te voegen geluid</param>
    /// <param name="geluidNode">De xmlNode met de definitie van het geluid.</param>
    /// <returns>De code als het geluid beschikbaar is, anders een lege string</returns>
    public static string AddGeluid(string code, XmlNode geluidNode)
    {
      bool isGereed = false;

      if (code != string.Empty)
      {
        if (!_geluidCodes.Contains(code))
        {
          if (geluidNode != null)
          {
            var geluidObj = new Geluid(geluidNode, _mediaElementGrid, _geluidDir);
            // A sound without any channel is not registered, and the empty string is returned as
            // its code.
            if (geluidObj.Kanalen.Count > 0)
            {
              _geluiden.Add(geluidObj);
              // The list is indexed with the same position as the sounds list; both must always be
              // changed together.
              _geluidCodes.Add(geluidObj.GeluidCode);
              isGereed = true;
            }
          }
        }
        else
        {
          isGereed = true;
        }
      }

      return isGereed ? code : string.Empty;
    }

    public static string AddGeluid(string code)
    {
      return AddGeluid(code, XmlHelper.GetGeluidNode(code));
    }

    public static bool IsToegevoegd(string code)
    {
      return !string.IsNullOrEmpty(code) && _geluidCodes.Contains(code);
    }

    public static void WisGeluiden(bool excludeIfPlaying)
    {
      int i = 0;
      // The index only advances when a sound is kept, because removing shifts the next item into
      // position i.
      while (i < _geluiden.Count)
      {
        Geluid geluid = _geluiden[i];
        // A null entry reaches WisGeluid and throws there.
        if (geluid != null && excludeIfPlaying && geluid.IsPlaying)
        {
          i++;
        }
        else
        {
          WisGeluid(geluid);
        }
      }
    }

    public static void WisGeluid(Geluid item)
    {
      _geluidCodes.Remove(item.GeluidCode);
      _geluiden.Remove(item);
      item.Close();
    }

    #endregion

    #region intern
    private static Geluid GeluidFromCode(string code)
    {
      Geluid retVal = null;
      if (_geluidCodes.Contains(code))
      {
        retVal = _geluiden[_geluidCodes.IndexOf(code)];
      }
      return retVal;
    }
    #endregion
    #region hulpfuncties aanroepers leveldef
    #region Hoofdgeluid
    public static string BeginAnimatieGeluidCode;
    public static string AchtergrondGeluidCode;
    public static string LevelCompletedGeluidCode;
    public static string EindAnimatieGeluidCode;

    private static string _curHoofdGeluidCode = string.Empty;
    private static Action _curHoofdGeluidVervolg = null;

    public static void AddHoofdGeluiden(XmlElement herhalingNode)
    {
      if (herhalingNode != null)
      {
        BeginAnimatieGeluidCode = XmlHelper.GetGeluidCodeAttributeValue(
                 herhalingNode, "BeginAnimatieGeluidCode", String.Empty);
        AchtergrondGeluidCode = XmlHelper.GetGeluidCodeAttributeValue(
                 herhalingNode, "AchtergrondGeluidCode", String.Empty);
        LevelCompletedGeluidCode = XmlHelper.GetGeluidCodeAttributeValue(
                 herhalingNode, "LevelCompletedGeluidCode", String.Empty);
        EindAnimatieGeluidCode = XmlHelper.GetGeluidCodeAttributeValue(
                 herhalingNode, "EindAnimatieGeluidCode", String.Empty);

        // Toevoegen aan lijst met geluiden
        BeginAnimatieGeluidCode = GeluidManager.AddGeluid(BeginAnimatieGeluidCode);
        // Each code is replaced by the result of AddGeluid, so a code that could not be added
        // becomes empty and never matches a playing main sound.
        AchtergrondGeluidCode = GeluidManager.AddGeluid(AchtergrondGeluidCode);
        LevelCompletedGeluidCode = GeluidManager.AddGeluid(LevelCompletedGeluidCode);
        EindAnimatieGeluidCode = GeluidManager.AddGeluid(EindAnimatieGeluidCode);
      }
    }

    public static bool IsHoofdgeluidPlaying
    {
      get { return _curHoofdGeluidCode != string.Empty; }
    }
    public static bool IsBeginAnimatieGeluidPlaying
    {
      get { return IsHoofdgeluidPlaying && _curHoofdGeluidCode == BeginAnimatieGeluidCode; }
    }
    public static bool IsEindAnimatieGeluidPlaying
    {
      get { return IsHoofdgeluidPlaying && _curHoofdGeluidCode == EindAnimatieGeluidCode; }
    }
    public static bool IsAchtergrondGeluidPlaying
    {
      get { return IsHoofdgeluidPlaying && _curHoofdGeluidCode == AchtergrondGeluidCode; }
    }
    public static bool IsLevelCompletedGeluidPlaying
    {
      get { return IsHoofdgeluidPlaying && _curHoofdGeluidCode == LevelCompletedGeluidCode; }
    }


    public static void StartBeginAnimatieGeluid(Action vervolgActie)
    {
      StartHoofdGeluid(BeginAnimatieGeluidCode, vervolgActie);
    }

    public static void StartBeginAnimatieGeluid()
    {
      StartBeginAnimatieGeluid(null);
    }

    public static void StartAchtergrondGeluid()
    {
      StartHoofdGeluid(AchtergrondGeluidCode);
    }

    public static void StartLevelCompletedGeluid(Action eindeGeluidActie)
    {
      StartHoofdGeluid(LevelCompletedGeluidCode, eindeGeluidActie);
    }

    public static void StartEindAnimatieGeluid(Action vervolgActie)
    {
      StartHoofdGeluid(EindAnimatieGeluidCode, vervolgActie);
    }

    public static void StartEindAnimatieGeluid()
    {
      StartEindAnimatieGeluid(null);
    }

    public static void StartHoofdGeluid(string geluidCode, Action vervolgActie)
    {
      // The previous main sound is stopped without callback so its follow-up action does not run
      // when it is replaced.
      StopGeluid(_curHoofdGeluidCode); // zonder callback.
      _curHoofdGeluidCode = geluidCode;
      _curHoofdGeluidVervolg = vervolgActie;
      GeluidManager.StartGeluid(_curHoofdGeluidCode, EindeHoofdGeluid);
    }

    private static void EindeHoofdGeluid()
    {
      // A repeating sound stays the current main sound and its follow-up is not run, since it
      // keeps playing until stopped.
      if (!IsRepeatGeluid(_curHoofdGeluidCode))
      {
        _curHoofdGeluidCode = string.Empty;
        // Pas nu mag vervolgactie uitgevoerd worden.
        if (_curHoofdGeluidVervolg != null)
        {
          _curHoofdGeluidVervolg();
        }
      }
    }
    public static void StartHoofdGeluid(string geluidCode)
    {
      StartHoofdGeluid(geluidCode, null);
    }

    public static void StopHoofdGeluid()
    {
      // Stops without callback, so the pending follow-up action is dropped.
      GeluidManager.StopGeluid(_curHoofdGeluidCode);
      _curHoofdGeluidCode = string.Empty;
    }
    #endregion
    #endregion
  }
}
