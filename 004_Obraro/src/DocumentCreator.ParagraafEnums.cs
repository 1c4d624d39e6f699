/*
 * Lists, for three documentation sections of DocumentCreator, the paragraphs each one contains,
 * with one enum member per paragraph.
 */
namespace Obraro
{
    using System.Dynamic;
    using Obraro;

	public static partial class DocumentCreator
	{
		public enum enumMetaSpelTellerParagraaf
		{
			Introductie,
			TellerSets,
			Startwaarde,
			ModuloAttribute,
			TellersNaarFile,
			Scope,
			SpelSpecifiek
		}
	    public enum enumMetaXamlObsoleteParagraaf
	    {
	        Inleiding,
	        Vullen,
	        HistorischOverzicht,
	        CsBestanden,
	    }
	    public enum enumMetaXamlParagraaf
		{
			Inleiding,
			DataBinding,
			CommentaarBlokken,
			CommentCommandos,
			VoorbeeldAftelKlok,
			VoorbeeldHelpKnop,
			VoorbeeldStaafdiagram,
        }
    }
}
