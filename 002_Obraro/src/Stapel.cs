/*
 * A stack of questions for one group. Questions wait in a to-do list and move one at a time to a
 * done list as the current question. GotoNextVraag deactivates the previous question's popups
 * before activating the next one's, and the stack picture shows the next waiting question.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Obraro
{
  public class Stapel
  {
    string _groepNaam;
    int _stapelNr;
    Vraag _curVraag = null;
    List<Vraag> _vragenTeDoen = new List<Vraag>();
    List<Vraag> _vragenGedaan = new List<Vraag>();

    public Stapel(int stapelNr, string groepNaam)
    {
      _stapelNr = stapelNr;
      _groepNaam = groepNaam;
    }

    public BitmapImage StapelPlaatje
    {
      get
      {
        BitmapImage retval = null;
        // The picture is loaded through LeesBitmapImage on every access, taken from the next
        // waiting question rather than the current one.
        if (_vragenTeDoen.Count > 0)
        {
          retval = Lib.Images.LeesBitmapImage(_vragenTeDoen[0].StapelPlaatjeFilePad);
        }
        return retval;
      }
    }

    public int Nr { get { return _stapelNr; } }

    public Vraag CurrentVraag
    {
      get { return _curVraag; }
    }
    public void GotoNextVraag(Level level, List<SpelerManager> spelers)
    {
      if (_curVraag != null)
      {
        _curVraag.DeactiveerVraag(level);
      }
      // Once the to-do list is empty, the current question becomes null.
      _curVraag = null;
      if (_vragenTeDoen.Count > 0)
      {
        _curVraag = _vragenTeDoen[0];
        _vragenGedaan.Add(_curVraag);
        _vragenTeDoen.Remove(_curVraag);
        _curVraag.ActiveerVraag(spelers);
      }
    }

    public Vraag NextVraagPreview
    {
      get
      {
        Vraag retval = null;
        if (_vragenTeDoen.Count > 0)
        {
          retval = _vragenTeDoen[0];
        }
        return retval;
      }
    }

    /// <summary>
    /// Counts only waiting questions; the current one has already moved to the done list.
    /// </summary>
    public int VragenOpStapel { get { return _vragenTeDoen.Count; } }
    public bool AlleVragenGedaan
    {
      get
      {
        return _vragenTeDoen.Count == 0;
      }
    }

    public void AddVraag(Vraag vraag)
    {
      _vragenTeDoen.Add(vraag);
    }
  }
}
