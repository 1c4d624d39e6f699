/*
 * Declares, inside the partial DocumentCreator class, enums that list paragraph sections for
 * several documentation topics, and adds a base class whose overridable WriteUitleg appends a
 * default placeholder notice to an XML element.
 */
using System;
using System.Xml;

namespace Obraro
{
    public static partial class DocumentCreator
    {
        //Tools
        public enum enumMetaParTools
        {
            /// <summary>
            /// Members carry implicit integer values starting at zero in declaration order, so
            /// inserting or reordering names changes the values of those after them.
            /// </summary>
            Testing, Check, SilentCheck, Scan, Schema, SettingSchema, Documentatie, Migreer, PakIn, PakUit, ScenarioStart, ThemaFile, ScenaWiz
        }

        //Voorwerpen
        public enum enumMetaParVoorwerpen
        {
            Inleiding, LayOut, Plaatjes, Knoppen, Tellers, Invoerpad, Animaties, Xaml
        }

        //PopUpImages
        public enum enumMetaPopUpImageParagraaf
        {
            Inleiding, Definitie, Tree, Aanroep, Trigger, Componenten,
            Tekenbreedte, Animaties, Parameters, LaagType, Knoppen, PlaatsTriggers
        }

        //Tellers
        public enum enumMetaSpelTellerParagraaf
        {
            Introductie, BasisID, TellerSets, Startwaarde, ModuloAttribute,
            TellersNaarFile, Scope, SpelSpecifiek
        }

        //Xaml Obsolete
        public enum enumMetaXamlObsoleteParagraaf
        {
            Inleiding, Vullen, HistorischOverzicht, CsBestanden
        }

        //Xaml
        public enum enumMetaXamlParagraaf
        {
            Inleiding, DataBinding, CommentaarBlokken, CommentCommandos, VoorbeeldAftelKlok, VoorbeeldHelpKnop, VoorbeeldStaafdiagram
        }
    }

    public class SpelUitlegManagerBase
    {
        /// <summary>
        /// Derived managers can override this; without an override, every app gets the same bold
        /// notice followed by a line break.
        /// </summary>
        public virtual void WriteUitleg(XmlElement parent, MetaAppInfo appInfo)
        {
            // appInfo is dereferenced directly for WerkNaam, so a null appInfo throws here.
            HtmlHelper.AddBoldTekst(parent, "Nog geen toelichting voor " + appInfo.WerkNaam + " toegevoegd.");
            HtmlHelper.AddLineBreak(parent);
        }
    }
}
