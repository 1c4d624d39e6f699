/*
 * Reads a text and its layout settings from an XML node for one pipe number and holds them for
 * ObraroTextControl, which turns the relative values into sizes. Each attribute may carry two
 * values separated by '|'; GetPipeValues parses both and GetPipeValue picks one by pipe number, by
 * the same rules as DefObraroTextControl. Unlike that class it has no font size attribute. Its
 * properties are set once in the constructor, except the centre, which has public setters. Clone
 * copies every value into a new instance.
 */
using System;
using System.Xml;

namespace Obraro
{
    public class ObraroTextControlFeeder : IOnwijsTextControlFeeder
    {
        public string Tekst { get; private set; }

        public string FontFace { get; private set; }
        public string FontKleur { get; private set; }
        public bool IsSingleLine { get; private set; }

        public enumAlign RegelAlignment { get; private set; }
        public enumAlign TotalAlignment { get; private set; }

        public double RelRegelHoogte { get; private set; }
        public double RelTekstBreedte { get; private set; }
        public double RelTekstHoogte { get; private set; }
        /// <summary>
        /// Public setters: the centre alone can be changed after construction.
        /// </summary>
        public double RelTekstCenterX { get; set; }
        public double RelTekstCenterY { get; set; }

        public const string attFontFace = "FontFace";
        public const string attFontKleur = "FontKleur";
        public const string attIsSingleCenteredLine = "IsSingleLine";
        public const string attTotalAlignment = "TotalAlignment";
        public const string attRegelAlignment = "RegelAlignment";
        public const string attRelRegelHoogte = "RelRegelHoogte";
        public const string attRelTekstBreedte = "RelTekstBreedte";
        public const string attRelTekstHoogte = "RelTekstHoogte";
        public const string attRelTekstCenterX = "RelTekstCenterX";
        public const string attRelTekstCenterY = "RelTekstCenterY";

        /// <summary>
        /// Used only by Clone, which sets every property itself.
        /// </summary>
        private ObraroTextControlFeeder()
        {
            
        }

        /// <summary>
        /// A missing or unparsable attribute falls back to the defaults written here, which match
        /// the constants in DefObraroTextControl.
        /// </summary>
        public ObraroTextControlFeeder(string tekst, XmlNode node, int pipeNumber)
        {
           
            Tekst = tekst;
            FontFace = GetPipeValue<string>(XmlHelper.GetStringAttribute(node, attFontFace, "Times New Roman"), pipeNumber, "Times New Roman");
            FontKleur = GetPipeValue<string>(XmlHelper.GetStringAttribute(node, attFontKleur, "#FFFFFF"), pipeNumber, "#FFFFFF");

            // The boolean fallback is passed as the text "false" and parsed by GetPipeValues like
            // any attribute value.
            IsSingleLine = GetPipeValue<bool>(XmlHelper.GetStringAttribute(node, attIsSingleCenteredLine, "false"), pipeNumber, false);

            // Alignments are read as the codes L, R or C; an unknown code gives Left for lines and
            // Center for the block.
            string regelAlign = GetPipeValue<string>(XmlHelper.GetStringAttribute(node, attRegelAlignment, "L"), pipeNumber, "L");
            RegelAlignment = AlignmentFromCode(regelAlign, enumAlign.Left);

            string totalAlign = GetPipeValue<string>(XmlHelper.GetStringAttribute(node, attTotalAlignment, "C"), pipeNumber, "C");
            TotalAlignment = AlignmentFromCode(totalAlign, enumAlign.Center);

            // Relative values are percentages of the control's size. Example:
            // RelRegelHoogte="8|12" gives 8 for pipe 0 and 12 for pipe 1 and above.
            RelRegelHoogte = GetPipeValue<double>(XmlHelper.GetStringAttribute(node, attRelRegelHoogte, "10"), pipeNumber, 10);

            RelTekstBreedte = GetPipeValue<double>(XmlHelper.GetStringAttribute(node, attRelTekstBreedte, "80"), pipeNumber, 80);
            RelTekstHoogte = GetPipeValue<double>(XmlHelper.GetStringAttribute(node, attRelTekstHoogte, "80"), pipeNumber, 80);

            RelTekstCenterX = GetPipeValue<double>(XmlHelper.GetStringAttribute(node, attRelTekstCenterX, "50"), pipeNumber, 50);
            RelTekstCenterY = GetPipeValue<double>(XmlHelper.GetStringAttribute(node, attRelTekstCenterY, "50"), pipeNumber, 50);
        }


        /// <summary>
        /// Copies field by field through the private constructor, so no XML is read again.
        /// </summary>
        public ObraroTextControlFeeder Clone()
        {
            ObraroTextControlFeeder result = new ObraroTextControlFeeder();
            result.Tekst = this.Tekst;
            result.FontFace = this.FontFace;
            result.FontKleur = this.FontKleur;
            result.IsSingleLine = this.IsSingleLine;
            result.RegelAlignment = this.RegelAlignment;
            result.TotalAlignment = this.TotalAlignment;
            result.RelRegelHoogte = this.RelRegelHoogte;
            result.RelTekstBreedte = this.RelTekstBreedte;
            result.RelTekstHoogte = this.RelTekstHoogte;
            result.RelTekstCenterX = this.RelTekstCenterX;
            result.RelTekstCenterY = this.RelTekstCenterY;
            return result;
        }

        /// <summary>
        /// Empty text returns the default; otherwise pipe 0 or 1 selects that part, and any higher
        /// number selects the last part.
        /// </summary>
        private T GetPipeValue<T>(string configValue, int pipeNr, T defaultValue)
        {
            T result = defaultValue;

            if (configValue != string.Empty)
            {
                T[] configArray = GetPipeValues(configValue, defaultValue);

                if (configArray.Length == 0)
                {
                    result = defaultValue;
                }
                else if (pipeNr < configArray.Length)
                {
                    result = configArray[pipeNr];
                }
                else
                {
                    result = configArray[configArray.Length - 1];
                }
            }

            return result;
        }

        /// <summary>
        /// Splits on '|', keeps the first two parts, and repeats the first when there is no second.
        /// Each part is parsed as a string, bool, int or double with the default as fallback; for
        /// any other type both slots stay at the default.
        /// </summary>
        private T[] GetPipeValues<T>(string configValue, T defaultValue)
        {
            T[] result = new T[] { defaultValue, defaultValue };

            //1 |2
            string[] arr = configValue.Split('|');

            string configValue1 = string.Empty;
            string configValue2 = string.Empty;
            if (arr.Length != 0)
            {
                configValue1 = arr[0];
            }

            if (arr.Length > 1)
            {
                configValue2 = arr[1];
            }
            else
            {
                configValue2 = configValue1;
            }

            if (typeof(T) == typeof(string))
            {
                result[0] = (T)(object)configValue1.ToString();
                result[1] = (T)(object)configValue2.ToString();
            }
            else if (typeof(T) == typeof(bool))
            {
                bool val1 = XmlHelper.GetBoolValue(configValue1, (bool)Convert.ChangeType(defaultValue, typeof(bool)));
                bool val2 = XmlHelper.GetBoolValue(configValue2, (bool)Convert.ChangeType(defaultValue, typeof(bool)));

                result[0] = (T)Convert.ChangeType(val1, typeof(T));
                result[1] = (T)Convert.ChangeType(val2, typeof(T));
            }
            else if (typeof(T) == typeof(int))
            {
                int val1 = XmlHelper.GetIntValue(configValue1, (int)Convert.ChangeType(defaultValue, typeof(int)));
                int val2 = XmlHelper.GetIntValue(configValue2, (int)Convert.ChangeType(defaultValue, typeof(int)));

                result[0] = (T)Convert.ChangeType(val1, typeof(T));
                result[1] = (T)Convert.ChangeType(val2, typeof(T));

            }
            else if (typeof(T) == typeof(double))
            {
                double val1 = XmlHelper.GetDoubleValue(configValue1, (double)Convert.ChangeType(defaultValue, typeof(double)));
                double val2 = XmlHelper.GetDoubleValue(configValue2, (double)Convert.ChangeType(defaultValue, typeof(double)));

                result[0] = (T)Convert.ChangeType(val1, typeof(T));
                result[1] = (T)Convert.ChangeType(val2, typeof(T));

            }

            return result;
        }

        /// <summary>
        /// Upper-cases and trims the code, so "r " gives Right; anything else returns defaultValue.
        /// </summary>
        private enumAlign AlignmentFromCode(string value, enumAlign defaultValue)
        {
            enumAlign result = defaultValue;

            string val = value.ToUpper().Trim();

            if (val == "L")
            {
                result = enumAlign.Left;
            }
            if (val == "R")
            {
                result = enumAlign.Right;
            }
            if (val == "C")
            {
                result = enumAlign.Center;
            }
            return result;
        }

    }
}
