/*
 * One playable question built from an item definition. It copies texts, text controls, size
 * arrays, media name, group and timing, plus its own list of options, which may be shuffled.
 * ActiveerVraag and DeactiveerVraag register and unregister the question's popup images with the
 * players' levels. The scoring methods treat any option with the highest OptieWaarde as a right
 * answer, and static helpers return size arrays, falling back to DefItem defaults when there is no
 * question.
 */
using System.Linq;
using System.Collections.Generic;

namespace Obraro
{
  public class Vraag
  {
    public string StapelPlaatjeFilePad { get; private set; }
    public string VraagTekst { get; private set; }
    public string UitlegTekst { get; private set; }
    public string MediaNaam { get; private set; }
    public string GroepNaam { get; private set; }
    public double LeesTijd { get; private set; }
    public double WachtTijdGeluid { get; private set; }
    public bool GeluidInSync { get; private set; }
    public IDefOnwijsTextControl VraagFeeder { get; private set; }
    public double[] VraagMaatArray { get; private set; }
    public IDefOnwijsTextControl UitlegFeeder { get; private set; }
    public double[] UitlegMaatArray { get; private set; }
    public double[] AntwoordMaatArray { get; private set; }
    /// <summary>
    /// This list belongs to the question: entries start as the item's own DefOptie objects, and
    /// shuffled entries are replaced by clones.
    /// </summary>
    public List<DefOptie> Opties = new List<DefOptie>();
    public string[] PopUpImageIDs { get; private set; }

    public List<RegPopUpImage> _popUpRegs = new List<RegPopUpImage>();

    public Vraag(DefItem item, HerhalingDef herhaling)
    {
      this.StapelPlaatjeFilePad = item.PlaatjeFilePad;
      this.MediaNaam = item.MediaNaam;
      this.GroepNaam = item.Groep;
      this.LeesTijd = item.LeesTijd;
      this.WachtTijdGeluid = item.WachtTijdGeluid;
      this.GeluidInSync = item.GeluidInSync;
      this.PopUpImageIDs = item.PopUpImageIDs;
      this.VraagTekst = item.VraagTekst;
      this.VraagFeeder = item.VraagFeeder;
      this.VraagMaatArray = item.VraagMaatArray;
      this.UitlegTekst = item.UitlegTekst;
      this.UitlegFeeder = item.UitlegFeeder;
      this.UitlegMaatArray = item.UitlegMaatArray;
      this.Opties.AddRange(item.Opties);
      this.AntwoordMaatArray = item.AntwoordMaatArray;
      // Shuffling runs once, during construction, and only when the repetition settings ask for
      // it.
      if (herhaling.SchudOpties)
      {
        this.ShudOpties();
      }
    }

    /// <summary>
    /// Registrations from every player's level are gathered in _popUpRegs, so DeactiveerVraag can
    /// remove them in one call.
    /// </summary>
    public void ActiveerVraag(List<SpelerManager> spelers)
    {
      foreach (var speler in spelers)
      {
        var keys = DefPopUpImage.ItemKeys(speler.Index, GroepNaam);
        var regs = speler.ParentLevel.PopUpManager.Register(this.PopUpImageIDs, keys, speler.StartPopUpImageItem);
        _popUpRegs.AddRange(regs);
      }
    }

    public void DeactiveerVraag(Level level)
    {
      // With a null level, the registrations stay in place.
      if (level != null)
      {
        level.PopUpManager.UnRegister(_popUpRegs);
      }
    }

    /// <summary>
    /// Only options without OptieVastePlaats move, and only among their own slots. A copy of each
    /// moved option takes the OptieMaatArray of the slot it lands in, so the layout stays tied to
    /// the position and the item's own options keep theirs. Example: A is fixed and B, C, D sit at
    /// 1 to 3; shuffled slots [3,1,2] put B at 3, C at 1 and D at 2, while A stays at 0. swapList
    /// keeps the original order because Opties is overwritten inside the loop.
    /// </summary>
    private void ShudOpties()
    {
      var correctIndexes = (from s in this.Opties.Select((s, i) => new { s, i }) where !s.s.OptieVastePlaats select s.i).ToList();
      var swapList = new List<DefOptie>();
      swapList.AddRange(this.Opties);
      var maatArraysInwendig = this.Opties.Select(s => s.OptieMaatArray).ToList();
      var mooiArraysUitwendig = new List<int>();
      mooiArraysUitwendig.AddRange(correctIndexes);
      Lib.RandomFuncs.Shuffle(mooiArraysUitwendig);
      for (int index = 0; index < correctIndexes.Count(); index += 1)
      {
        var i1 = correctIndexes[index];
        var i2 = mooiArraysUitwendig[index];
        var sw = swapList[i1].Clone();
        this.Opties[i2] = sw;
        sw.OptieMaatArray = maatArraysInwendig[i2];
      }
    }

    /// <summary>
    /// Out-of-range indexes, including -1, score 0 instead of throwing.
    /// </summary>
    public double GetScore(int optieIndex)
    {
      double retval = 0;
      if ((optieIndex > -1) && (optieIndex < this.Opties.Count))
      {
        retval = this.Opties[optieIndex].OptieWaarde;
      }
      return retval;
    }

    /// <summary>
    /// Several options count as right when they share the highest value.
    /// </summary>
    public bool IsGoed(int optieIndex)
    {
      return this.GetScore(optieIndex) == this.HoogsteScore;
    }

    public double HoogsteScore
    {
      get
      {
        // LINQ Max throws InvalidOperationException when Opties is empty.
        return this.Opties.Max(x => x.OptieWaarde);
      }
    }

    /// <summary>
    /// Unlike IsGoed, an index outside Opties gives null instead of a comparison, so callers can
    /// tell no choice from a wrong one.
    /// </summary>
    public bool? BesteAntwoord(int index)
    {
      bool? retval = null;
      if ((index > -1) && (index < this.Opties.Count))
      {
        var max = this.Opties.Select(x => x.OptieWaarde).Max();
        retval = (this.Opties[index].OptieWaarde == max);
      }
      return retval;
    }

    /// <summary>
    /// A null question gets the array GetMaatArray returns for a null node and this attribute; the
    /// other two helpers follow the same rule.
    /// </summary>
    public static double[] GetVraagMaatArray(Vraag vrg)
    {
      return vrg == null ? DefItem.GetMaatArray(null, DefItem.attVraagMaatArray) : vrg.VraagMaatArray;
    }

    public static double[] GetAntwoordMaatArray(Vraag vrg)
    {
      return vrg == null ? DefItem.GetMaatArray(null, DefItem.attAntwoordMaatArray) : vrg.AntwoordMaatArray;
    }

    public static double[] GetUitlegMaatArray(Vraag vrg)
    {
      return vrg == null ? DefItem.GetMaatArray(null, DefItem.attUitlegMaatArray) : vrg.UitlegMaatArray;
    }
  }
}
