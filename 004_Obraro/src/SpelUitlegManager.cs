/*
 * Writes the game explanation into a document element. The base class writes only a bold notice
 * naming the work. SpelUitlegManager overrides it with the explanation for a matching-halves game,
 * linking to the two attributes that decide how pieces are joined.
 */
using System.Xml;

namespace Obraro
{
    public class SpelUitlegManagerBase
    {
        public virtual void WriteUitleg(XmlElement parent, MetaAppInfo appInfo)
        {
            parent.AddBoldTekst( "Nog geen toelichting voor " 
				+ appInfo.WerkNaam + " toegevoegd.", false);
            parent.AddLineBreak();
        }
    }
    public class SpelUitlegManager : SpelUitlegManagerBase
    {
		public override void WriteUitleg(XmlElement parent, MetaAppInfo appInfo)
		{
			parent.AddBoldTekst("Onderstaande uitleg is nog niet compleet. Moet nog verder uitgewerkt worden.", true);
			parent.AddLineBreak();
			parent.AddLineBreak();
			parent.AddBoldTekst("Doel spel.", true);
			parent.AddTekst("Doel van het spel is helften bij elkaar zoeken.", true);
			parent.AddLineBreak();
			parent.AddBoldTekst("Klik mechanisme", true);
			parent.AddTekst("De bij elkaar gezochte \"helften\" of tegels moeten aan elkaar geklikt worden.", true);
			parent.AddTekst("Het klik mechanisme wordt ingesteld m.b.v. de vlaggen: ");
			
			// The two flag names are inserted as attribute links between plain text pieces, so the
			// sentence reads "flag en flag." with both names clickable.
			DocumentCreator.AddLinkToAttribuut(parent,"CombineerDoorPlakken", 
				"ndHerhaling", "CombineerDoorPlakken");
			
			 parent.AddTekst(" en ");
			
			DocumentCreator.AddLinkToAttribuut(parent,"CombineerDoorStapelen", 
				"ndHerhaling", "CombineerDoorStapelen");
			
			parent.AddTekst(".", true);
			parent.AddTekst("Merk op: beide mechanismes kunnen tegelijkertijd (naast elkaar) actief zijn.", true);
			parent.AddTekst("Als beiden false zijn, wordt CombineerDoorPlakken gebruikt.", true);
			parent.AddLineBreak();   			
		}
    }
}
