/*
 * Holds the question stacks of one wheel and the media stores their questions refer to, and tracks
 * which stack and media store are current. Init replaces both lists. SelectStapel advances a stack
 * to its next question and looks up, prepares and registers that question's media by name. The
 * clip getters return a stack's images for its standard, passive and selected looks, with
 * backgrounds chosen from three preloaded pictures by how many questions the stack has left.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Obraro
{
  public class SpelVragen : IWisbaar
  {
    public DefWiel Defintion { get; private set; }
    List<Stapel> _stapels = new List<Stapel>();
    Stapel _curStapel = null;
    List<MediaStore> _mediaStores = new List<MediaStore>();
    MediaStore _curMediaStore = null;
    /// <summary>
    /// Three backgrounds in fixed order, loaded from Plaatje0, Plaatje1 and PlaatjeN: index 0 for
    /// an empty stack, 1 for a single question, 2 for more.
    /// </summary>
    List<BitmapImage> _ondergronden = new List<BitmapImage>();

    public SpelVragen(DefWiel def)
    {
      Defintion = def;
      _ondergronden.Add(Lib.Images.LeesBitmapImage(def.Stapels.Plaatje0));
      _ondergronden.Add(Lib.Images.LeesBitmapImage(def.Stapels.Plaatje1));
      _ondergronden.Add(Lib.Images.LeesBitmapImage(def.Stapels.PlaatjeN));
    }

    public void Vernietig()
    {
      Defintion = null;
      this.Clear();
    }

    public int StapelCount { get { return _stapels.Count; } }

    /// <summary>
    /// Clear runs first, so a repeated Init does not accumulate entries. The items are copied into
    /// this object's own lists, so later changes to the caller's lists do not reach it.
    /// </summary>
    public void Init(List<Stapel> stapels, List<MediaStore> mediaStores)
    {
      this.Clear();
      foreach (var stapel in stapels)
      {
        _stapels.Add(stapel);
      }
      foreach (var media in mediaStores)
      {
        _mediaStores.Add(media);
      }
    }

    /// <summary>
    /// The current media store is reset before its reference is dropped, so its registered video
    /// images are cleared.
    /// </summary>
    public void Clear()
    {
      this.ResetCurMediaStore();
      _curStapel = null;
      _stapels.Clear();
      _curMediaStore = null;
      _mediaStores.Clear();
    }

    /// <summary>
    /// The List indexer throws ArgumentOutOfRangeException for nr outside 0 to StapelCount - 1; the
    /// other stapelNr methods behave the same way.
    /// </summary>
    public int StapelHoogte(int nr)
    {
      return _stapels[nr].VragenOpStapel;
    }

    public int NrOfCurrentStapel
    {
      get
      {
        // Returns -1 while no stack is selected.
        return _stapels.IndexOf(_curStapel);
      }
    }

    public Stapel CurrentStapel { get { return _curStapel; } }
    public MediaStore CurrentMediaStore { get { return _curMediaStore; } }

    /// <summary>
    /// Requires every stack to be empty and a current question to exist. With no stacks, the loop
    /// does not run and the result is true.
    /// </summary>
    public bool AlleVragenBeantwoord()
    {
      var retval = true;
      foreach (var stapel in _stapels)
      {
        retval = retval && stapel.AlleVragenGedaan && this.CurrentVraag != null;
      }
      return retval;
    }

    /// <summary>
    /// The stack moves on first, deactivating the previous question and activating the next, and
    /// only then is the old media store reset. The media search does not stop at the first hit:
    /// each store whose Naam matches is prepared and given every player's video image and drawing,
    /// and the last match becomes current. PreparePlay comes before Register so the drawings
    /// receive the new player.
    /// </summary>
    public void SelectStapel(Level level, int nr, List<SpelerManager> spelers)
    {
      _curStapel = _stapels[nr];
      _curStapel.GotoNextVraag(level, spelers);
      this.ResetCurMediaStore();
      _curMediaStore = null;
      if (this.CurrentVraag != null)
      {
        foreach (var media in _mediaStores)
        {
          if (media.Naam == this.CurrentVraag.MediaNaam)
          {
            _curMediaStore = media;
            _curMediaStore.PreparePlay();
            foreach (var speler in spelers)
            {
              media.Register(speler.ContentVideoImage, speler.ContentVideoDrawing);
            }
          }
        }
      }
    }

    void ResetCurMediaStore()
    {
      if (_curMediaStore != null)
      {
        _curMediaStore.Reset();
      }
    }

    public BitmapImage GetClipStandaard(int stapelNr)
    {
      return _stapels[stapelNr].StapelPlaatje;
    }

    public BitmapImage GetBackClipStandaard(int stapelNr)
    {
      return this.GetAchtergrond(stapelNr, true);
    }

    public BitmapImage GetClipPassief(int stapelNr)
    {
      return _stapels[stapelNr].StapelPlaatje;
    }

    public BitmapImage GetBackClipPassief(int stapelNr)
    {
      return this.GetAchtergrond(stapelNr, true);
    }

    /// <summary>
    /// Returns the still of the media for that stack's current question, or null when there is no
    /// question, no matching media or no still.
    /// </summary>
    public BitmapImage GetClipGeselecteerd(int stapelNr)
    {
      BitmapImage retval = null;
      MediaStore med = this.GetMediaStore(stapelNr);
      if (med != null && med.Still != null)
      {
        retval = med.Still;
      }
      return retval;
    }

    /// <summary>
    /// Unlike the standard and passive variants, this passes false, so the remaining count is used
    /// without subtracting one.
    /// </summary>
    public BitmapImage GetBackClipGeselecteerd(int stapelNr)
    {
      BitmapImage retval = null;
      MediaStore med = this.GetMediaStore(stapelNr);
      if (med != null)
      {
        retval = this.GetAchtergrond(stapelNr, false);
      }
      return retval;
    }

    public Vraag CurrentVraag
    {
      get
      {
        Vraag retval = null;
        if (this.CurrentStapel != null)
        {
          retval = this.CurrentStapel.CurrentVraag;
        }
        return retval;
      }
    }

    private MediaStore GetMediaStore(int stapelNr)
    {
      MediaStore retval = null;
      Stapel stapel = _stapels[stapelNr];
      if (stapel.CurrentVraag != null)
      {
        foreach (var mediaStore in _mediaStores)
        {
          if (mediaStore.Naam == stapel.CurrentVraag.MediaNaam)
          {
            retval = mediaStore;
            break;
          }
        }
      }
      return retval;
    }

    /// <summary>
    /// Worked example: with isMinEen, 3 questions left give nr 2 and index 2, and 2 questions give
    /// nr 1 and index 1. Without it, 1 question gives index 1. Zero or negative counts use index 0.
    /// </summary>
    private BitmapImage GetAchtergrond(int stapelNr, bool isMinEen)
    {
      BitmapImage retval = null;
      Stapel stapel = _stapels[stapelNr];
      int nr = stapel.VragenOpStapel;
      if (isMinEen)
      {
        nr -= 1;
      }
      if (nr <= 0)
      {
        retval = _ondergronden[0];
      }
      else if (nr == 1)
      {
        retval = _ondergronden[1];
      }
      else
      {
        retval = _ondergronden[2];
      }
      return retval;
    }
  }
}
