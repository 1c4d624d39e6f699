/*
 * Describes one path to be checked: whether it exists on disk as a file or directory, whether it
 * lies in the preference directory, and which preference path VariantManager would use instead.
 * Instances come only from Create, which runs the disk checks once. SetParentDir can then link the
 * entry to a parent directory entry. Callers set the usage flags afterwards, and Gebruikt combines
 * them.
 */
namespace Obraro
{
  public class CheckDataPadInfo
  {
    public string Pad { get; private set; }
    public string VoorkeurPad { get; private set; }
    public string ParentDir { get; private set; }
    public string VoorkeurParentDir { get; private set; }
    public enumCheckPadSoort Soort { get; set; }
    public bool FysiekAanwezig { get; private set; }

    public bool? GebruiktInConfig { get; set; }// Als true: het pad wordt in een referentie gebruikt (geconverteerd pad kan dat zijn, maar dan is GebruiktViaConversie ook true). 
    public bool? GebruiktViaConversie { get; set; }
    public bool? GebruiktViaVoorkeur { get; set; }// Als true: Gebruikt via de voorkeurdirectory.
    public bool? GebruiktViaParentDir { get; set; }// Als true: Gebruikt via het patchpad.
    public bool IsInVoorkeursDir { get; set; }
    public bool IsPlaatjesDir { get; set; }
    public string AlternatiefPad { get; set; }
    public bool Onverwacht { get; set; }

    private CheckDataPadInfo(string pad, enumCheckPadSoort soort)
    {
      Pad = pad;
      Soort = soort;
      GebruiktInConfig = null;
      Onverwacht = false;

      if (soort == enumCheckPadSoort.file)
        FysiekAanwezig = ObraroFile.Exists(pad);
      else if (soort == enumCheckPadSoort.dir)
        FysiekAanwezig = ObraroDirectory.Exists(pad);
      else if (soort == enumCheckPadSoort.onbekend)
      {
        // For an unknown kind, the disk decides: Soort becomes dir or file, and stays onbekend
        // with FysiekAanwezig false when neither exists.
        if (ObraroDirectory.Exists(pad))
        {
          FysiekAanwezig = true;
          Soort = enumCheckPadSoort.dir;
        }
        else if (ObraroFile.Exists(pad))
        {
          FysiekAanwezig = true;
          Soort = enumCheckPadSoort.file;
        }
        else
          FysiekAanwezig = false;
      }

      IsInVoorkeursDir = VariantManager.IsPadInVoorkeurDir(pad);
      VoorkeurPad = GetVoorkeurPad(pad);
    }

    /// <summary>
    /// Returns an empty string when the path is already in the preference directory, or when
    /// CorrectPlaatjePad gives back a path that Lib.IsGelijk treats as equal. Otherwise it returns
    /// the corrected path.
    /// </summary>
    private static string GetVoorkeurPad(string pad)
    {
      string voorkeurPad = string.Empty;

      if (!VariantManager.IsPadInVoorkeurDir(pad))
      {
        string locPad = VariantManager.CorrectPlaatjePad(pad);

        if (Lib.IsGelijk(pad, locPad) == false)
          voorkeurPad = locPad;
      }

      return voorkeurPad;
    }

    /// <summary>
    /// A null flag counts the same as false, so an entry with no flags set is unused.
    /// </summary>
    public bool Gebruikt { get { return (GebruiktInConfig.HasValue && GebruiktInConfig.Value) || (GebruiktViaVoorkeur.HasValue && GebruiktViaVoorkeur.Value) || (GebruiktViaConversie.HasValue && GebruiktViaConversie.Value) || (GebruiktViaParentDir.HasValue && GebruiktViaParentDir.Value); } }
    /// <summary>
    /// True when either this path or its parent directory has a preference alternative.
    /// </summary>
    public bool VoorkeurHeeftVoorrang { get { return !string.IsNullOrEmpty(VoorkeurPad) || !string.IsNullOrEmpty(VoorkeurParentDir); } }

    /// <summary>
    /// Expects a non-null parent. The entry's own VoorkeurPad is cleared, so the preference is then
    /// carried only by VoorkeurParentDir.
    /// </summary>
    public static void SetParentDir(CheckDataPadInfo info, CheckDataPadInfo parent)
    {
      if (info == null) return;

      info.ParentDir = parent.Pad;
      info.VoorkeurParentDir = GetVoorkeurPad(parent.Pad);
      info.VoorkeurPad = string.Empty;
    }

    /// <summary>
    /// A null or empty path gives null instead of an instance, so callers must check the result.
    /// </summary>
    public static CheckDataPadInfo Create(string pad, enumCheckPadSoort soort)
    {
      CheckDataPadInfo info = null;
      if (!string.IsNullOrEmpty(pad))
      {
        info = new CheckDataPadInfo(pad, soort);
      }

      return info;
    }
  }
}
