/*
 * Collects a section's counter definitions by kind and makes sure each player index has a score
 * counter.
 */
using System.Collections.Generic;
using System.Xml;

namespace Obraro
{
  public class TellerDefs
  {
    public List<DefVraagTeller> VraagTellers = new List<DefVraagTeller>();
    public List<DefAntwoordTeller> AntwoordTellers = new List<DefAntwoordTeller>();
    public List<DefScoreTeller> ScoreTellers = new List<DefScoreTeller>();
    public List<DefGroepTeller> GroepTellers = new List<DefGroepTeller>();

    public TellerDefs(XmlNode sectie, int aantalSpelers)
    {
      this.VraagTellers = DefVraagTeller.GetVraagTellers(sectie);
      this.AntwoordTellers = DefAntwoordTeller.GetAntwoordTellers(sectie);
      this.ScoreTellers = DefScoreTeller.GetScoreTellers(sectie);
      this.GroepTellers = DefGroepTeller.GetGroepTellers(sectie);
      // The bound is inclusive, so aantalSpelers + 1 names are checked. With 2 players,
      // ScoreSpeler0, ScoreSpeler1 and ScoreSpeler2 are each created unless TellerBestaat finds
      // that name among the section's score counters.
      for (int a = 0; a <= aantalSpelers; a += 1)
      {
        var naamStr = "ScoreSpeler" + a;
        if (!DefBaseTeller.TellerBestaat<DefScoreTeller>(this.ScoreTellers, naamStr))
        {
          var defTeller = DefScoreTeller.Create(naamStr, a, string.Empty);
          this.ScoreTellers.Add(defTeller);
        }
      }
    }
  }
}
