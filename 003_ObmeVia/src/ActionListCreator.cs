/*
 * Builds the plain-text header of the application action list for one release. The header starts
 * with the release key, the current date and time, a fixed monitor version and the number of app
 * registrations. One status block follows. When some apps still need work, the block counts
 * registrations per process status and per action group through the private helpers. Every helper
 * pads its label to a fixed column so that the counts line up.
 */
using System;
using System.Linq;

namespace ObmeVia
{
    public class ActionListCreator
    {
        /// <summary>
        /// Only one block is written, chosen in this order: missing release info, then no
        /// registrations, then all complete, then the detailed counts. Missing or unfound release
        /// info wins even when registrations exist. The result always ends with three extra
        /// newlines, so callers can append the next section directly.
        /// </summary>
        public static string GetAppActionListHeader(string releaseKey, XmlQryReleaseInfo releaseInfo, System.Collections.Generic.IEnumerable<AppReg> regs)
        {
            // now show load action-list for apps
            string retval = "ACTIE LIJST.    --- APPLICATIES ---" + Environment.NewLine + Environment.NewLine;
            retval += "Release:        " + releaseKey + Environment.NewLine;
            retval += "Datum:          " + Lib.GetDateTimeString() + Environment.NewLine;
            retval += "Monitorversie:  5.5.7.5" + Environment.NewLine;
            retval += "Aantal apps:    " + regs.Count().ToString() + Environment.NewLine;
            retval += Environment.NewLine;
            if (releaseInfo == null || !releaseInfo.ReleaseFound)
            {
                retval += "  Geen release info gevonden." + Environment.NewLine;
                retval += "  Waarschijnlijk is nog geen snapshot gemaakt en/of is de backbone nog niet geupload naar de database." + Environment.NewLine;
            }
            else if (regs.Count() == 0)
            {
                retval += "  Geen applicaties gevonden." + Environment.NewLine;
            }
            else if (AppReg.AllAppsComplete(regs))
            {
                retval += "  Alle applicaties hebben een registratie file." + Environment.NewLine;
                retval += "  Er zijn geen conflicten tussen de registratie files en de database gevonden." + Environment.NewLine;
                retval += "  De packages kunnen gecontroleerd worden." + Environment.NewLine;
            }
            else
            {
                // report on actions
                int lblWidth = 65;
                // Indented sub-lines pad to column 55 and top-level lines to column 65. The
                // sub-counts therefore sit ten characters left of their group total.
                int lblWidthInc = 55;
                string cntLine;

                // AddCountLine already ends its text with a newline. Adding another newline here
                // leaves a blank line after the row, which separates it from the next group.
                cntLine = AddCountLine("  (Database) fouten", lblWidth, enumRegProcesStatus.Fout, regs);
                retval += cntLine + Environment.NewLine;

                // This header counts by action group, not by process status, so it gets no status
                // code. The five indented status rows below break it down.
                cntLine = "  Handmatige aanpassing OnwijsRoot nodig".PadRight(lblWidth) + GetCountDesc(regs, enumRegFileActionGroup.ManualAction);
                retval += cntLine + Environment.NewLine;
                cntLine = AddCountLine("        'is-merged' aanpassing nodig => batchfile", lblWidthInc, enumRegProcesStatus.MergedAanpassingAutomatisch, regs);
                retval += cntLine;
                cntLine = AddCountLine("        'is-merged' aanpassing nodig => handmatig", lblWidthInc, enumRegProcesStatus.MergedAanpassingHandmatig, regs);
                retval += cntLine;
                cntLine = AddCountLine("        versie aanpassing nodig", lblWidthInc, enumRegProcesStatus.VersieAanpassing, regs);
                retval += cntLine;
                cntLine = AddCountLine("        versie aanpassing nodig (risico conflict)", lblWidthInc, enumRegProcesStatus.VersieAanpassingConflict, regs);
                retval += cntLine;
                cntLine = AddCountLine("        overige aanpassing", lblWidthInc, enumRegProcesStatus.HandmatigeAanpassing, regs);
                retval += cntLine + Environment.NewLine;

                // The total of registrations in the NewRegFile action group. The "Nieuw" and
                // "Vervang" lines below split this total by whether the registration file was
                // found.
                cntLine = "  Regfiles klaar voor distributie".PadRight(lblWidth) + GetCountDesc(regs, enumRegFileActionGroup.NewRegFile);
                retval += cntLine + Environment.NewLine;
                // No padding is applied, so the parenthesised count follows the label directly,
                // e.g. "    * Nieuw (4)".
                cntLine = "    * Nieuw" + GetTotalNewCountDesc(regs);
                retval += cntLine + Environment.NewLine;
                cntLine = AddCountLine("        merge => meerdere opties", lblWidthInc, enumRegProcesStatus.MergeMeerdereOpties, regs);
                retval += cntLine;
                cntLine = AddCountLine("        merge => naam & seal matchen", lblWidthInc, enumRegProcesStatus.MergeNaamEnSealMatchen, regs);
                retval += cntLine;
                cntLine = AddCountLine("        merge => seal matcht", lblWidthInc, enumRegProcesStatus.MergeSealMatcht, regs);
                retval += cntLine;
                cntLine = AddCountLine("        merge => naam matcht", lblWidthInc, enumRegProcesStatus.MergeNaamMatcht, regs);
                retval += cntLine;
                cntLine = AddCountLine("        onbekende apps", lblWidthInc, enumRegProcesStatus.OnbekendeApp, regs);
                retval += cntLine;

                cntLine = "    * Vervang" + GetTotalReplaceCountDesc(regs);
                retval += cntLine + Environment.NewLine;
                cntLine = AddCountLine("        uitrol merge", lblWidthInc, enumRegProcesStatus.UitrolMerge, regs);
                retval += cntLine;
                cntLine = AddCountLine("        uitrol versie wijziging", lblWidthInc, enumRegProcesStatus.UitrolVersieWijziging, regs);
                retval += cntLine;
                cntLine = AddCountLine("        overig", lblWidthInc, enumRegProcesStatus.OverigVervanging, regs);
                retval += cntLine + Environment.NewLine;

                cntLine = AddCountLine("  Klaar voor release", lblWidth, enumRegProcesStatus.KlaarVoorRelease, regs);
                retval += cntLine;

            }
            retval += Environment.NewLine + Environment.NewLine + Environment.NewLine;

            return retval;
        }

        /// <summary>
        /// Builds one row as label, a space, the status code from AppReg.GetRegProcesCode, then
        /// padding to breedte and the matching count right-aligned in five characters. For example,
        /// label "  Klaar voor release" with width 65 and 3 matches gives a 65-character padded
        /// prefix followed by "    3". A label longer than breedte is not cut, so its count shifts
        /// right. With breedte of zero or less, or null regs, the row has no count but still ends
        /// with a newline.
        /// </summary>
        private static string AddCountLine(string labelTekst, int breedte, enumRegProcesStatus status, System.Collections.Generic.IEnumerable<AppReg> regs)
        {
            string cntLine = labelTekst + " " + AppReg.GetRegProcesCode(status);
            if (breedte > 0)
            {
                cntLine = cntLine.PadRight(breedte);
                if (regs != null)
                {
                    int aantal = regs.Where(x => x.ProcesStatus == status).Count();
                    cntLine += aantal.ToString().PadLeft(5);
                }
            }
            cntLine += Environment.NewLine;
            return cntLine;
        }

        /// <summary>
        /// Counts registrations whose ActionGroup equals groep, right-aligned in five characters to
        /// match AddCountLine. Null input gives an empty string, so the header line shows no
        /// number.
        /// </summary>
        private static string GetCountDesc(System.Collections.Generic.IEnumerable<AppReg> appRegs, enumRegFileActionGroup groep)
        {
            string retval = "";
            if (appRegs != null)
            {
                retval = appRegs.Where(x => x.ActionGroup == groep).Count().ToString().PadLeft(5);
            }
            return retval;
        }

        /// <summary>
        /// Counts NewRegFile registrations whose RegFileStatus is NotFound and returns the number
        /// as " (n)". Null input gives an empty string.
        /// </summary>
        private static string GetTotalNewCountDesc(System.Collections.Generic.IEnumerable<AppReg> appRegs)
        {
            string retval = "";
            if (appRegs != null)
            {
                int tmp = appRegs.Where(n => n.ActionGroup == enumRegFileActionGroup.NewRegFile).Where(t => t.RegFileStatus == enumRegFileStatus.NotFound).Count();
                retval = " (" + tmp.ToString() + ")";

            }
            return retval;
        }

        /// <summary>
        /// The complement of GetTotalNewCountDesc within the NewRegFile group: it counts those
        /// whose RegFileStatus is anything other than NotFound. The two numbers therefore add up to
        /// the "klaar voor distributie" total.
        /// </summary>
        private static string GetTotalReplaceCountDesc(System.Collections.Generic.IEnumerable<AppReg> appRegs)
        {
            string retval = "";
            if (appRegs != null)
            {
                int tmp = appRegs.Where(n => n.ActionGroup == enumRegFileActionGroup.NewRegFile).Where(t => t.RegFileStatus != enumRegFileStatus.NotFound).Count();
                retval = " (" + tmp.ToString() + ")";
            }
            return retval;
        }
    }
}
