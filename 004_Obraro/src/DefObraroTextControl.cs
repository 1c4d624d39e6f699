/*
 * Holds the look of a text area and fills any IDefOnwijsTextControl from an XML node: font face,
 * colour and size, single-line mode, line and block alignment, and the relative line height,
 * width, height and centre. Init must run first because it writes the constant defaults, and Read
 * then uses each current value as the fallback for its attribute, so a missing attribute keeps the
 * default. An attribute may hold two values separated by '|'; GetPipeValues parses both and
 * GetPipeValue picks one by pipe number. Alignments travel through the XML as the codes L, R and
 * C.
 */
using System;
using System.Xml;

namespace Obraro
{
    public class DefObraroTextControl : IDefOnwijsTextControl
    {
        public const string cDefaultFontFace = "Times New Roman";
        public const string cDefaultFontKleur = "#FFFFFF";
        /// <summary>
        /// A size of -1 means no font size was given. ObraroTextControl treats a FontSize above 1.0
        /// as explicit, and derives the line height from RelRegelHoogte when FontSize is below 1.0.
        /// </summary>
        public const double cDefaultFontSize = -1.0;
        public const bool cDefaultIsSingleLine = false;
        public const enumAlign cDefaultRegelAlignment = enumAlign.Left;
        public const enumAlign cDefaultTotalAlignment = enumAlign.Center;
        /// <summary>
        /// Relative values are percentages of the control's width or height. With these defaults
        /// the text area is 80% by 80% and centred, and the line height is 10% of the height.
        /// </summary>
        public const double cDefaultRelRegelHoogte = 10.0;
        public const double cDefaultRelTekstBreedte = 80.0;
        public const double cDefaultRelTekstHoogte = 80.0;
        public const double cDefaultRelTekstCenterX = 50.0;
        public const double cDefaultRelTekstCenterY = 50.0;
   
        /// <summary>
        /// Attribute names looked up on the XML node; ObraroTextControlFeeder reads the same names,
        /// apart from FontSize.
        /// </summary>
        public const string attFontSize = "FontSize";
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



        //Implementaion of interface

        public string FontFace { get; set; }
        public string FontKleur { get; set; }
        public double FontSize { get; set; }
        public bool IsSingleLine { get; set; }
        public enumAlign RegelAlignment { get; set; }
        public enumAlign TotalAlignment { get; set; }

        public double RelRegelHoogte { get; set; }
        public double RelTekstBreedte { get; set; }
        public double RelTekstHoogte { get; set; }
        public double RelTekstCenterX { get; set; }
        public double RelTekstCenterY { get; set; }

        /// <summary>
        /// Reachable only through CreateDefault, so an instance made without XML still carries
        /// every default from Init.
        /// </summary>
        private DefObraroTextControl()
        {
            this.Init();            
        }

        /// <summary>
        /// Reads with pipe number 0, so a value like "12|14" yields its first part.
        /// </summary>
        public DefObraroTextControl(XmlNode node)
        {
            Init();
            Read(this, node);
        }

        public DefObraroTextControl(XmlNode node, int pipeNumber)
        {
            // Init runs before Read because Read falls back to the current property values.
            Init();
            Read(this, node, pipeNumber);
        }

        private void Init()
        {
            Init(this);
        }

        public static DefObraroTextControl CreateDefault()
        {
            DefObraroTextControl def = new DefObraroTextControl();
            return def;
        }

        /// <summary>
        /// Every property is read the same way: its current value, turned into a string, is the
        /// fallback for the attribute and also the default for GetPipeValue, so an absent or empty
        /// attribute leaves the property unchanged. Numbers and booleans go through ToString here
        /// and are parsed back in GetPipeValues.
        /// </summary>
        public static void Read(IDefOnwijsTextControl def, XmlNode node, int pipeNumber)
        {
            def.FontFace = GetPipeValue<string>(XmlHelper.GetStringAttribute(node, attFontFace, def.FontFace),
                pipeNumber, def.FontFace);
            def.FontKleur = GetPipeValue<string>(XmlHelper.GetStringAttribute(node, attFontKleur, def.FontKleur),
                pipeNumber, def.FontKleur);
            def.FontSize = GetPipeValue<double>(XmlHelper.GetStringAttribute(node, attFontSize, def.FontSize.ToString()),
                pipeNumber, def.FontSize);

            def.IsSingleLine = GetPipeValue<bool>(XmlHelper.GetStringAttribute(node, attIsSingleCenteredLine, def.IsSingleLine.ToString()),
                pipeNumber, def.IsSingleLine);

            // Alignment has no string form of its own, so the current value becomes a code first,
            // and an unknown code from the XML leaves the alignment unchanged. Example:
            // RegelAlignment="C|R" with pipe number 1 gives "R" and so Right.
            string regelAlign = CodeFromAlignment(def.RegelAlignment, "L");
            regelAlign = GetPipeValue<string>(XmlHelper.GetStringAttribute(node, attRegelAlignment, regelAlign), pipeNumber, regelAlign);
            def.RegelAlignment = AlignmentFromCode(regelAlign, def.RegelAlignment);

            string totAlign = CodeFromAlignment(def.TotalAlignment, "C");
            totAlign = GetPipeValue<string>(XmlHelper.GetStringAttribute(node, attTotalAlignment, totAlign), 
                pipeNumber, totAlign);
            def.TotalAlignment = AlignmentFromCode(totAlign, def.TotalAlignment);

            def.RelRegelHoogte = GetPipeValue<double>(XmlHelper.GetStringAttribute(node, attRelRegelHoogte, def.RelRegelHoogte.ToString()),
                pipeNumber, def.RelRegelHoogte);

            def.RelTekstBreedte = GetPipeValue<double>(XmlHelper.GetStringAttribute(node, attRelTekstBreedte, def.RelTekstBreedte.ToString()),
                pipeNumber, def.RelTekstBreedte);
            def.RelTekstHoogte = GetPipeValue<double>(XmlHelper.GetStringAttribute(node, attRelTekstHoogte, def.RelTekstHoogte.ToString()),
                pipeNumber, def.RelTekstHoogte);

            def.RelTekstCenterX = GetPipeValue<double>(XmlHelper.GetStringAttribute(node, attRelTekstCenterX, def.RelTekstCenterX.ToString()),
                pipeNumber, def.RelTekstCenterX);
            def.RelTekstCenterY = GetPipeValue<double>(XmlHelper.GetStringAttribute(node, attRelTekstCenterY, def.RelTekstCenterY.ToString()),
                pipeNumber, def.RelTekstCenterY);

        }

        public static void Read(IDefOnwijsTextControl def, XmlNode node)
        {
            Read(def, node, 0);
        }

        /// <summary>
        /// Sets every property to its constant default; Read depends on this having run, since it
        /// uses the current values as fallbacks.
        /// </summary>
        public static void Init(IDefOnwijsTextControl def)
        {
            def.FontFace = cDefaultFontFace;
            def.FontKleur = cDefaultFontKleur;
            def.FontSize = cDefaultFontSize;

            def.IsSingleLine = cDefaultIsSingleLine;
            def.RegelAlignment = cDefaultRegelAlignment;
            def.RelRegelHoogte = cDefaultRelRegelHoogte;
            def.RelTekstBreedte = cDefaultRelTekstBreedte;
            def.RelTekstCenterX = cDefaultRelTekstCenterX;
            def.RelTekstCenterY = cDefaultRelTekstCenterY;
            def.RelTekstHoogte = cDefaultRelTekstHoogte;
            def.TotalAlignment = cDefaultTotalAlignment;

        }

        /// <summary>
        /// Picks one entry of the parsed pair. An empty string returns the default at once; pipe
        /// number 0 or 1 takes that entry, and any higher number takes the last one, so two values
        /// cover every pipe. Example: "12|14" gives 12 for pipe 0 and 14 for pipe 1, 2 and up.
        /// </summary>
        private static T GetPipeValue<T>(string configValue, int pipeNr, T defaultValue)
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
        /// Splits on '|' and keeps at most the first two parts, so a third part is ignored. Each
        /// part is parsed as a string, bool, int or double, with the default handed to the
        /// XmlHelper parser as its fallback; for any other type both slots stay the default.
        /// Example: "true" read as bool gives {true, true}.
        /// </summary>
        private static T[] GetPipeValues<T>(string configValue, T defaultValue)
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
                // Without a second part, pipe 1 gets the same value as pipe 0.
                configValue2 = configValue1;
            }

            if (typeof(T) == typeof(string))
            {
                // The cast through object is how a string is returned as T; when T is string it
                // changes nothing.
                result[0] = (T)(object)configValue1.ToString();
                result[1] = (T)(object)configValue2.ToString();
            }
            else if(typeof(T) == typeof(bool))
            {
                // defaultValue is already a bool in this branch; Convert.ChangeType only converts
                // it out of the generic T.
                bool val1 = XmlHelper.GetBoolValue(configValue1, (bool)Convert.ChangeType(defaultValue, typeof(bool)));
                bool val2 = XmlHelper.GetBoolValue(configValue2, (bool)Convert.ChangeType(defaultValue, typeof(bool)));

                result[0] = (T)Convert.ChangeType(val1, typeof(T));
                result[1] = (T)Convert.ChangeType(val2, typeof(T));
            }
            else if(typeof(T)== typeof(int))
            {
                int val1 = XmlHelper.GetIntValue(configValue1, (int)Convert.ChangeType(defaultValue, typeof(int)));
                int val2 = XmlHelper.GetIntValue(configValue2, (int)Convert.ChangeType(defaultValue, typeof(int)));
                
                result[0] = (T)Convert.ChangeType(val1, typeof(T));
                result[1] = (T)Convert.ChangeType(val2, typeof(T));

            }
            else if(typeof(T)== typeof(double))
            {
                double val1 = XmlHelper.GetDoubleValue(configValue1, (double)Convert.ChangeType(defaultValue, typeof(double)));
                double val2 = XmlHelper.GetDoubleValue(configValue2, (double)Convert.ChangeType(defaultValue, typeof(double)));

                result[0] = (T)Convert.ChangeType(val1, typeof(T));
                result[1] = (T)Convert.ChangeType(val2, typeof(T));

            }

            return result;
        }

        /// <summary>
        /// Case and surrounding spaces are ignored, so " l " gives Left; any other code returns
        /// defaultValue.
        /// </summary>
        private static enumAlign AlignmentFromCode(string value, enumAlign defaultValue)
        {
            enumAlign result = defaultValue; 

            string val = value.ToUpper().Trim();

            if(val == "L")
            {
                result = enumAlign.Left;
            }
            if(val == "R")
            {
                result = enumAlign.Right;
            }
            if(val == "C")
            {
                result = enumAlign.Center;
            }
            return result;
        }

        /// <summary>
        /// Inverse of AlignmentFromCode; an enum value other than Left, Right or Center yields
        /// defaultValue.
        /// </summary>
        private static string CodeFromAlignment(enumAlign value, string defaultValue)
        {
            string result = defaultValue;

            if(value == enumAlign.Left)
            {
                result = "L";
            }
            if(value == enumAlign.Right)
            {
                result = "R";
            }
            if(value == enumAlign.Center)
            {
                result = "C";
            }

            return result;
        }

    }
}
