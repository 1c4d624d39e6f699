/*
 * Maps numbered tags to four text fields and to the item they belong to, in static dictionaries
 * shared by every item. setupTagList reads one item's tag file, showTag copies a tag's fields into
 * that item's row of ItemToolbox.iTextBox, and saveTagData appends that item's tags back to its
 * file. setupTagList must have run for an item before either of the others is used for it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZentaTra
{
    class TagManager
    {
        private static bool _init = false;
        public static bool tagListPresent;
        public static Dictionary<long, string> tagNaam;
        public static Dictionary<long, string> tagBedrijf;
        public static Dictionary<long, string> tagMail;
        public static Dictionary<long, string> tagTel;
        public static Dictionary<long, int> tagSVInr;
        public static Dictionary<long, string> tagFiles;

        /// <summary>
        /// Tag currently shown by showTag, or -1 while none is shown or a showTag call is under
        /// way.
        /// </summary>
        public static long tagDown = -1;

        public static void setupTagList(string lijstPad, int misanorNr)
        {
            if (!_init)
            {
                tagNaam = new Dictionary<long, string>();
                tagBedrijf = new Dictionary<long, string>();
                tagMail = new Dictionary<long, string>();
                tagTel = new Dictionary<long, string>();
                tagSVInr = new Dictionary<long, int>();
                tagFiles = new Dictionary<long, string>();
                _init = true;
            }


            // For the list "data\list.txt" the tag file is "tags_list.txt", read from the list's
            // folder unless a copy exists in C:\Users\Public\.
            string fileAfter = Path.GetFileName(lijstPad);
            string dir = Path.GetDirectoryName(lijstPad);
            string test = "tags_" + fileAfter;
            string tagPath = Path.Combine(dir, test);

            string tagPath2 = Path.Combine("C:\\Users\\Public\\", test);
            // The recorded save path is the public-folder one even when the tags were read from
            // the list's folder.
            tagFiles[misanorNr] = tagPath2;
            if (File.Exists(tagPath2))
                tagPath = tagPath2;
          
            try
            {
                // A missing file throws here and lands in the catch, which reports it and clears
                // tagListPresent; the flag reflects only the latest call.
                using (StreamReader sr = new StreamReader(tagPath))
                {
                    tagListPresent = true;
                    String line;

                    int iTag = 0;
                    int doText = -1;
                    // A line "tag = N" starts a record and the next four lines become tagNaam,
                    // tagBedrijf, tagMail and tagTel for N; further lines, such as a blank
                    // separator, are skipped until the next header. Since doText starts at -1,
                    // lines before the first header skip two and then file the following ones
                    // under tag 0.
                    while ((line = sr.ReadLine()) != null)
                    {
                        Console.WriteLine(line);
                        
                        if (line.StartsWith("tag = "))
                        {
                            line = line.Substring(6);
                            // int.Parse throws on a malformed number, which ends the read; records
                            // read before it stay in the dictionaries.
                            iTag = int.Parse(line);
                            // A tag listed earlier for another item is moved to this item.
                            tagSVInr[iTag] = misanorNr;
                            doText = 1;
                        }
                        else
                        {
                            if (doText == 1) tagNaam[iTag] = line;
                            if (doText == 2) tagBedrijf[iTag] = line;
                            if (doText == 3) tagMail[iTag] = line;
                            if (doText == 4) tagTel[iTag] = line;
                            doText++;
                        }
                    }
                }
            }
            catch (Exception er)
            {
                Obraro.BugReporter.ReportBug(802, er);
                tagListPresent = false;
            }

        }

        /// <summary>
        /// Throws KeyNotFoundException if the tag was never read or lacks any of the four fields,
        /// leaving tagDown at -1.
        /// </summary>
        public static void showTag(long tagNr)
        {
            tagDown = -1;
            int sNr = tagSVInr[tagNr];
           ItemToolbox.iTextBox[sNr, 0].Text = tagNaam[tagNr];
           ItemToolbox.iTextBox[sNr, 1].Text = tagBedrijf[tagNr];
           ItemToolbox.iTextBox[sNr, 2].Text = tagMail[tagNr];
           ItemToolbox.iTextBox[sNr, 3].Text = tagTel[tagNr];
            tagDown = tagNr;
        }

        public static void saveTagData(int misanorNr)
        {

            String Path = tagFiles[misanorNr];

            // Opens in append mode, so earlier records remain; on reading back, later records
            // replace earlier ones with the same tag.
            using (StreamWriter outputFile = new StreamWriter(Path, true))
            {
                // Only tags 0 to 255 are written, in ascending order and in the layout
                // setupTagList reads.
                for (int tg = 0; tg < 256; tg++)
                {
                    if (tagSVInr.ContainsKey(tg) && tagSVInr[tg] == misanorNr)
                    {
                        outputFile.WriteLine("tag = " + tg.ToString());
                        outputFile.WriteLine(tagNaam[tg]);
                        outputFile.WriteLine(tagBedrijf[tg]);
                        outputFile.WriteLine(tagMail[tg]);
                        outputFile.WriteLine(tagTel[tg]);
                        outputFile.WriteLine("");
                    }
                }
            }
        }
    }
}
