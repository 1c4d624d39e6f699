/*
 * A WPF Canvas that fits a text into a rectangular text area. It steps the font size down by 1
 * from a starting line height until the text fits, then draws each line as its own TextBlock
 * child. The constructors take the area from relative percentages (a feeder or a definition) or
 * from absolute numbers: DefineTekstVlak sets the geometry, and DefineTekstFont sets up
 * _ctrlOpmaak, a TextBlock whose font is used to measure strings and is copied to every drawn
 * line. DoFill clears the children and redraws. Single-line text is shrunk to fit the width only,
 * while other text is split at spaces, '|' hyphenation points and '\$' line breaks and wrapped
 * greedily. SetSize rescales the area by the ratio of new to old size and redraws.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace Obraro
{
    public class ObraroTextControl : Canvas
    {
        /// <summary>
        /// Carries the font family, size and brush used for measuring and for each drawn line. Its
        /// FontSize is the working size that CalcRegelHoogte lowers, while this control's FontSize
        /// keeps the starting size. It is created only in DefineTekstFont, so that method must run
        /// before any fill.
        /// </summary>
        private TextBlock _ctrlOpmaak;


        public bool IsSingleLine { get; private set; }
        public enumAlign RegelAlign { get; private set; }
        public enumAlign TotalAlign { get; private set; }

        /// <summary>
        /// Another name for FontSize: the starting line height from which fitting begins.
        /// </summary>
        public double DefaultRegelHoogte
        {
            get { return this.FontSize; }
            set { this.FontSize = value; }
        }

        public double TekstVlakBreedte { get; private set; }
        public double TekstVlakHoogte { get; private set; }
        public double TekstVlakCenterX { get; private set; }
        public double TekstVlakCenterY { get; private set; }

        public string CurrentTekst { get; private set; }

        /// <summary>
        /// True when the size came from SetFont, a format, or a definition with FontSize above 1.0;
        /// DefineTekstVlak then leaves the size alone.
        /// </summary>
        public bool IsFontSizeExplicit { get; private set; }
        public double FontSize { get; private set; }
        public string FontName { get; private set; }
        public string FontKleur { get; private set; }

        /// <summary>
        /// Width of the widest line at the last fitted size, set by CalcRegelHoogte; DoFill uses it
        /// to place and align the lines.
        /// </summary>
        public double MaxRegelLengte { get; private set; }

        /// <summary>
        /// Scales the starting line height, the area size and the area centre by the ratio of new
        /// to old size, then redraws with the given text unless skipFill is set. Width and Height
        /// are NaN until first set, and then the ratio is 1. Example: height 100 changed to 50
        /// gives h = 0.5, so a line height of 10 becomes 5 and a centre Y of 50 becomes 25.
        /// </summary>
        public void SetSize(double breedte, double hoogte, string tekst, bool skipFill)
        {
            double w = 1.0;
            double h = 1.0;

            if (!double.IsNaN(this.Width))
            {
                w = breedte / this.Width;
            }

            if (!double.IsNaN(this.Height))
            {
                h = hoogte / this.Height;
            }

            this.Width = breedte;
            this.Height = hoogte;

            // The starting size is scaled even when it was set explicitly.
            this.DefaultRegelHoogte *= h;
            
            this.TekstVlakBreedte *= w;
            this.TekstVlakHoogte *= h;

            this.TekstVlakCenterX *= w;
            this.TekstVlakCenterY *= h;

            if (!skipFill)
            {
                this.DoFill(tekst);
            }
        }

        public void SetSize(double breedte, double hoogte, string tekst)
        {
            SetSize(breedte, hoogte, tekst, false);
        }

        public void SetSize(double breedte, double hoogte)
        {
            SetSize(breedte, hoogte, this.CurrentTekst, false);

        }

        public void SetSize(double breedte, double hoogte, bool skipFill)
        {
            SetSize(breedte, hoogte, this.CurrentTekst, skipFill);

        }

        public static ObraroTextControl Clone(ObraroTextControl src)
        {
            return new ObraroTextControl(src);
        }

        /// <summary>
        /// Copies src, then rescales the copy and redraws it with the source's text.
        /// </summary>
        public static ObraroTextControl Clone(ObraroTextControl src, double breedte, double hoogte)
        {
            ObraroTextControl orig = new ObraroTextControl(src);
            orig.SetSize(breedte, hoogte, src.CurrentTekst);
            return orig;
        }

        /// <summary>
        /// Marks the size explicit, so it is clamped to at least 1 and stored as the starting line
        /// height. Nothing is redrawn here.
        /// </summary>
        public void SetFont(string fontName, double fontSize, string fontKleur)
        {
            this.DefineTekstFont(fontName, fontSize, fontKleur, true);
        }

        /// <summary>
        /// The canvas is cleared first, so a null or empty text leaves it blank while the text is
        /// still recorded for later SetSize calls.
        /// </summary>
        private void DoFill(string tekst)
        {
            this.CurrentTekst = tekst;

            this.Children.Clear();

            if (!string.IsNullOrEmpty(tekst))
            {
                if (this.IsSingleLine)
                {
                    CalcRegelHoogte(tekst);

                    // The line is placed by its centre, so for Left or Right alignment the centre
                    // moves by half the unused width and the line reaches that edge of the area.
                    // Example: area width 160 and line width 100 give an offset of 30, leftward
                    // for Left and rightward for Right.
                    double offset = 0.0;
                    if (this.TotalAlign == enumAlign.Left)
                    {
                        offset = -(0.5 * (this.TekstVlakBreedte - this.MaxRegelLengte));
                    }
                    else if (this.TotalAlign ==  enumAlign.Right)
                    {
                        offset = 0.5 * (this.TekstVlakBreedte - this.MaxRegelLengte);
                    }


                    TextBlock oneLine = AddTextBlock(tekst, 0.0, this.MaxRegelLengte , 0);
                    Point center = new Point(this.TekstVlakCenterX + offset, this.TekstVlakCenterY);
                    Lib.Controls.SetCenter(oneLine, center);
                }
                else
                {
                    // The two arrays run in parallel: splitterArray[n] tells what followed word n
                    // in the text.
                    string[] wordArray = GetWordArray(tekst);
                    enumTekstSplitter[] splitterArray = getLineBreakArray(tekst, wordArray);

                    double nlines = CalcRegelHoogte(wordArray, splitterArray);

                    double maxRegelLengte = this.MaxRegelLengte;
                    double activeWidth = this.TekstVlakBreedte;
                    double totalHeight = this._ctrlOpmaak.FontSize * nlines;

                    double left;
                    if (this.TotalAlign == enumAlign.Left)
                    {
                        left = this.TekstVlakCenterX - 0.5 * activeWidth;
                    }
                    else if(this.TotalAlign == enumAlign.Center)
                    {
                        left = this.TekstVlakCenterX - 0.5 * maxRegelLengte;
                    }
                    else //Right:
                    {
                        left = (this.TekstVlakCenterX + 0.5 * activeWidth) - maxRegelLengte;
                    }
                    // The block is centred vertically and lifted by a tenth of the font size.
                    // Example: centre Y 100 with three lines at size 20 gives 100 - 30 - 2 = 68.
                    double top = (this.TekstVlakCenterY - 0.5 * totalHeight) - (0.1 * this._ctrlOpmaak.FontSize);

                    wrapTekst(wordArray, splitterArray, left, maxRegelLengte, top);
                }
            }
        }

        /// <summary>
        /// Greedy wrap that must match InventLines step for step, since the line count used for
        /// fitting and centring comes from there. A word joins the current line unless the trimmed
        /// line plus the word plus an extra "X" is wider than the area, or the separator before it
        /// is a line break; then the current line is drawn and the word starts the next one. Lines
        /// are stacked one font size apart.
        /// </summary>
        private void wrapTekst(string[] woorden, enumTekstSplitter[] isSpace, double left, double availableWidth, double top)
        {
            string regel = string.Empty;

            double x = left;
            double y = top;


            int n = -1;
            while (n < woorden.Length - 1)
            {
                n++;
                string testString = regel + " " + woorden[n];
                double wStringSize = MeasureStringWidth(testString.Trim() + "X");

                if (wStringSize > this.TekstVlakBreedte ||
                    (n > 0 && isSpace[n - 1] == enumTekstSplitter.newline))
                {
                    // A first word that is too wide on its own starts the first line, and no empty
                    // line is drawn before it.
                    if (n > 0)
                    {
                        // A line broken at a '|' point ends with a hyphen.
                        if (isSpace[n-1] == enumTekstSplitter.lettergreep)
                        {
                            regel = regel + "-";
                        }

                        this.AddTextBlock(regel, x, availableWidth, y);
                        y = y + this._ctrlOpmaak.FontSize;
                    }

                    regel = woorden[n];

                }
                else
                {
                    // A '|' separator joins the parts with nothing between them, so a hyphenation
                    // point only shows when the line breaks there.
                    string space = (n > 0 && isSpace[n - 1] == enumTekstSplitter.spatie) ? " " : string.Empty;
                    regel = regel + space + woorden[n];
                }
            }

            // The last line is always drawn, even if empty, and its trailing space counts in its
            // measured width.
            this.AddTextBlock(regel + " ", x, availableWidth, y);

        }

        /// <summary>
        /// Draws one line as a TextBlock in the current font, 3 units wider than the measured text
        /// and not hit-testable, then aligns it by RegelAlign within availableWidth from left.
        /// Example: available width 100 and text width 60 put Center at left + 20 and Right at left
        /// + 40.
        /// </summary>
        private TextBlock AddTextBlock(string tekst, double left, double availableWidth, double top)
        {
            TextBlock myText = new TextBlock();

            Size stringSize = MeasureStringSize(tekst);

            myText.Background = Brushes.Transparent;
            myText.Foreground = this._ctrlOpmaak.Foreground;
            myText.FontFamily = this._ctrlOpmaak.FontFamily;
            myText.FontSize = this._ctrlOpmaak.FontSize;
            myText.IsHitTestVisible = false;

            myText.Text = tekst;
            myText.Width = stringSize.Width + 3;
            myText.Height = stringSize.Height;

            double deltax = left;
            if (this.RegelAlign == enumAlign.Center)
            {
                deltax = left + 0.5 * (availableWidth - stringSize.Width);
            }
            else if (this.RegelAlign == enumAlign.Right)
            {
                deltax = left + (availableWidth - stringSize.Width);
            }

            Canvas.SetLeft(myText, deltax);
            Canvas.SetTop(myText, top);

            this.Children.Add(myText);

            return myText;
        }

        /// <summary>
        /// First lowers the working size until every single word fits the area width, then keeps
        /// lowering it until the wrapped lines, each one font size high, fit the area height.
        /// Example: size 20, area height 50 and three lines at each size give 60, 57, 54 and 51,
        /// all too tall, then 48 at size 16; 16 is kept and 3 is returned.
        /// </summary>
        private double CalcRegelHoogte(string[] woorden, enumTekstSplitter[] isSpace)
        {
            int nlines = 1;   //aantal regels

            this._ctrlOpmaak.FontSize = this.FontSize;

            this.MaxRegelLengte = 0;

            foreach (string woord in woorden)
            {
                while (this._ctrlOpmaak.FontSize > 1.0 && this.MeasureStringWidth(woord) > this.TekstVlakBreedte)
                {
                    this._ctrlOpmaak.FontSize -= 1.0;
                }

            }

            double actualRegelhoogte = double.MaxValue;
            // The +1 lets the first pass of the next loop run at the size the width loop found.
            this._ctrlOpmaak.FontSize += 1.0;
            while (this._ctrlOpmaak.FontSize > 1.0 && actualRegelhoogte > this.TekstVlakHoogte)
            {
                this._ctrlOpmaak.FontSize -= 1.0;

                // Reset on each pass so MaxRegelLengte reflects only the wrap at the current size.
                this.MaxRegelLengte = 0;
                nlines = InventLines(woorden, isSpace);
                actualRegelhoogte = nlines * this._ctrlOpmaak.FontSize;
            }

            return nlines;
        }

        /// <summary>
        /// Shrinks from DefaultRegelHoogte in steps of 1 until the whole text fits the width,
        /// stopping once the size is no longer above 1. Always reports one line.
        /// </summary>
        private double CalcRegelHoogte(string tekst)
        {
            // Starting one above the default makes the first pass measure at DefaultRegelHoogte
            // itself.
            this._ctrlOpmaak.FontSize = this.DefaultRegelHoogte + 1.0;

            double totalLength = double.MaxValue;
            while (this._ctrlOpmaak.FontSize > 1.0 && totalLength > this.TekstVlakBreedte)
            {
                this._ctrlOpmaak.FontSize -= 1.0;
                totalLength = MeasureStringWidth(tekst);

            }

            // The width measured at the final size becomes the line width used for the single-line
            // offset.
            this.MaxRegelLengte = totalLength;

            return 1;
        }
        
        /// <summary>
        /// Counts the lines wrapTekst would draw at the current working size, by the same break
        /// rules, and records the widest line in MaxRegelLengte. The count starts at one, so empty
        /// input still counts as one line.
        /// </summary>
        private int InventLines(string[] woorden, enumTekstSplitter[] isSpace)
        {
            int nregels = 1;
            string candidate = "";

            int n = -1;
            while (n < woorden.Length - 1)
            {
                n++;
                string testString = candidate + " " + woorden[n];
                double w = MeasureStringWidth(testString.Trim() + "X");

                if (w > this.TekstVlakBreedte ||
                    (n > 0 && isSpace[n - 1] == enumTekstSplitter.newline))
                {
                    // Records the width of the line being closed; at the first word the candidate
                    // is empty and measures 0.
                    this.MaxRegelLengte = Math.Max(this.MaxRegelLengte, MeasureStringWidth(candidate));

                    if (n > 0)
                    {
                        nregels++;
                    }
                    candidate = woorden[n];
                }
                else
                {
                    // Like wrapTekst, this reads the separator before the current word.
                    string space = (n > 0 && isSpace[n - 1] == enumTekstSplitter.spatie) ? " " : string.Empty;
                    candidate = candidate + space + woorden[n];
                }
            }

            // The last line is never closed inside the loop, so its width is taken here.
            this.MaxRegelLengte = Math.Max(this.MaxRegelLengte, this.MeasureStringWidth(candidate));
            return nregels;
        }

        /// <summary>
        /// Splits on a space, a '|' or the two characters '\$'. Example: "one two|three\$four"
        /// gives one, two, three and four; two separators in a row give an empty word.
        /// </summary>
        private string[] GetWordArray(string tekst)
        {
            string[] wordArray = Regex.Split(tekst, " |\\||\\\\\\$");
            return wordArray;
        }

        /// <summary>
        /// Walks the original text in step with the words. After each word the pointer sits on the
        /// separator that Regex.Split removed and moves past it: one character for ' ' or '|', two
        /// for '\$'. The last word is marked as a space. Example: in "one two|three", one is
        /// followed by ' ' at index 3, two by '|' at index 7, and three is last.
        /// </summary>
        private enumTekstSplitter[] getLineBreakArray(string tekst, string[] woorden)
        {
            enumTekstSplitter[] spaceArray = new enumTekstSplitter[woorden.Length];

            int apointer = 0;

            int n = -1;
            while (n < woorden.Length - 1)
            {
                n++;

                string woord = woorden[n];

                if (n == woorden.Length - 1)
                {
                    spaceArray[n] = enumTekstSplitter.spatie;
                }
                else
                {
                    apointer += (woord.Length);

                    if (tekst[apointer] == ' ')
                    {
                        spaceArray[n] = enumTekstSplitter.spatie;
                        apointer++;
                    }
                    else if (tekst[apointer] == '|')
                    {
                        spaceArray[n] = enumTekstSplitter.lettergreep;
                        apointer++;
                    }
                    else if (tekst[apointer] == '\\' && tekst[apointer + 1] == '$')
                    {
                        spaceArray[n] = enumTekstSplitter.newline;
                        apointer = apointer + 2;
                    }

                }
            }

            return spaceArray;
        }

        /// <summary>
        /// Width of the string in the working font and size; every fit test uses it, and
        /// MeasureStringSize adds the height.
        /// </summary>
        private double MeasureStringWidth(string candidate)
        {
            FormattedText formattedText = new FormattedText(
                candidate,
                System.Globalization.CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(this._ctrlOpmaak.FontFamily, this._ctrlOpmaak.FontStyle, this._ctrlOpmaak.FontWeight, this._ctrlOpmaak.FontStretch),
                this._ctrlOpmaak.FontSize,
                Brushes.Black);

            return formattedText.Width;
        }

        

        private Size MeasureStringSize(string candidate)
        {
            FormattedText formattedText = new FormattedText(
                candidate,
                System.Globalization.CultureInfo.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface(this._ctrlOpmaak.FontFamily, this._ctrlOpmaak.FontStyle, this._ctrlOpmaak.FontWeight, this._ctrlOpmaak.FontStretch),
                this._ctrlOpmaak.FontSize,
                Brushes.Black);

            return new Size(formattedText.Width, formattedText.Height);
        }

        /// <summary>
        /// DefineTekstVlak must run before DefineTekstFont: the size is not explicit here, so the
        /// font takes the line height that DefineTekstVlak derived from RelRegelHoogte. The text is
        /// drawn at once.
        /// </summary>
        public ObraroTextControl(IOnwijsTextControlFeeder feeder, double breedte, double hoogte)
        {
            this.DefineTekstVlak(feeder, breedte, hoogte);
            DefineTekstFont(feeder, hoogte);
            this.DoFill(feeder.Tekst);
        }

        /// <summary>
        /// Sets the geometry only and no font, so SetFont must be called before Fill or SetSize
        /// draws anything.
        /// </summary>
        public ObraroTextControl(bool isSingleLine, double defaultRegelHoogte, double tekstVlakBreedte, double tekstVlakHoogte, 
            double tekstVlakCenterX, double tekstVlakCenterY, enumAlign regelAlign, enumAlign totalAlign)
        {
            this.DefineTekstVlak(isSingleLine, defaultRegelHoogte, tekstVlakBreedte, tekstVlakHoogte, tekstVlakCenterX, tekstVlakCenterY,
                regelAlign,  totalAlign);
        }

        /// <summary>
        /// The area covers the whole control and is centred in it; the format's FontSize is the
        /// starting line height and is marked explicit.
        /// </summary>
        public ObraroTextControl(IOnwijsTextControlFormat format, double breedte, double hoogte)
        {
            this.Width = breedte;
            this.Height = hoogte;

            this.DefineTekstVlak(format.IsSingleLine, format.FontSize, breedte, hoogte, 0.5 * breedte, 0.5 * hoogte, format.RegelAlignment, format.TotalAlignment);
            this.DefineTekstFont(format.FontFace, format.FontSize, format.FontKleur, true);

        }

        /// <summary>
        /// IsFontSizeExplicit is still false at this point, so DefineTekstVlak copies the source's
        /// FontSize before DefineTekstFont copies its explicit flag.
        /// </summary>
        public ObraroTextControl(ObraroTextControl src)
        {
            this.Width = src.Width;
            this.Height = src.Height;

            DefineTekstVlak(src);
            DefineTekstFont(src);
            DoFill(src.CurrentTekst);

        }

        /// <summary>
        /// Nothing is drawn here; the text comes later through Fill or SetSize.
        /// </summary>
        public ObraroTextControl(IDefOnwijsTextControl def, double breedte, double hoogte)
        {
            this.Width = breedte;
            this.Height = hoogte;
            DefineTekstVlak(def, breedte, hoogte);
            DefineTekstFont(def);
        }

        public void Fill(string tekst)
        {
            this.DoFill(tekst);
        }


        /// <summary>
        /// Creates _ctrlOpmaak on first use, clamps the size to at least 1, and stores it as
        /// FontSize only when explicit; otherwise the working size is the FontSize DefineTekstVlak
        /// already set. The font name and colour are kept for cloning.
        /// </summary>
        private void DefineTekstFont(string fontName, double fontSize, string fontKleur, bool isFontSizeExplicit)
        {
            if (this._ctrlOpmaak == null)
            {
                this._ctrlOpmaak = new TextBlock();
                this._ctrlOpmaak.Foreground = Brushes.Black;
            }

            fontSize = Math.Max(1, fontSize);
            if (isFontSizeExplicit)
            {
                this.FontSize = fontSize;
            }

            this._ctrlOpmaak.FontFamily = FontLoader.GetFont(fontName);
            
            FontLoader.TestFont(this._ctrlOpmaak.FontFamily, fontName);

            this._ctrlOpmaak.FontSize = this.FontSize;

            SolidColorBrush brush = new SolidColorBrush(Lib.GetColorFromString(fontKleur));
            this._ctrlOpmaak.Foreground = brush;

            this.FontName = fontName;
            this.FontKleur = fontKleur;
            this.IsFontSizeExplicit = isFontSizeExplicit;

        }

        private void DefineTekstFont(IOnwijsTextControlFeeder feeder, double controlHoogte)
        {
            // The size is passed as not explicit, so this value is not stored; the size in effect
            // is the equal value that DefineTekstVlak derived.
            double fontSize = controlHoogte * feeder.RelRegelHoogte / 100.0;

            DefineTekstFont(feeder.FontFace, fontSize, feeder.FontKleur, false);
        }

        private void DefineTekstFont(ObraroTextControl src)
        {
            DefineTekstFont(src.FontName, src.FontSize, src.FontKleur, src.IsFontSizeExplicit);
        }

        private void DefineTekstFont(IDefOnwijsTextControl def)
        {
            // A definition's FontSize counts as explicit only above 1.0, so the default of -1
            // keeps the line height derived from RelRegelHoogte.
            bool isFontSizeExplicit = (def.FontSize > 1.0);
            DefineTekstFont(def.FontFace, def.FontSize, def.FontKleur, isFontSizeExplicit);
        }

        private void DefineTekstVlak(bool isSingleLine, double defaultRegelHoogte, double tekstVlakBreedte, double tekstVlakHoogte,
           double tekstVlakCenterX, double tekstVlakCenterY, enumAlign regelAlign, enumAlign totalAlign)
        {
            this.IsSingleLine = isSingleLine;
            this.RegelAlign = regelAlign;
            this.TotalAlign = totalAlign;

            // An explicit font size survives later geometry changes.
            if (!this.IsFontSizeExplicit)
            {
                this.DefaultRegelHoogte = defaultRegelHoogte;
            }
            this.TekstVlakBreedte = tekstVlakBreedte;
            this.TekstVlakHoogte = tekstVlakHoogte;
            this.TekstVlakCenterX = tekstVlakCenterX;
            this.TekstVlakCenterY = tekstVlakCenterY;
        }

        private void DefineTekstVlak(IOnwijsTextControlFeeder feeder, double breedte, double hoogte)
        {
            this.Width = breedte;
            this.Height = hoogte;

            // Percentages become absolute units. Example: width 400 with RelTekstBreedte 80 gives
            // an area 320 wide, centred at 200 when RelTekstCenterX is 50.
            double defaultRegelHoogte = hoogte * feeder.RelRegelHoogte / 100.0;
            double tekstVlakBreedte = breedte * feeder.RelTekstBreedte / 100.0;
            double tekstVlakHoogte = hoogte * feeder.RelTekstHoogte / 100.0;
            double tekstVlakCenterX = breedte * feeder.RelTekstCenterX / 100.0;
            double tekstVlakCenterY = hoogte * feeder.RelTekstCenterY / 100.0;

            DefineTekstVlak(feeder.IsSingleLine, defaultRegelHoogte, tekstVlakBreedte, tekstVlakHoogte,
                tekstVlakCenterX, tekstVlakCenterY, feeder.RegelAlignment, feeder.TotalAlignment);
        }

        private void DefineTekstVlak(ObraroTextControl src)
        {
            this.Width = src.Width;
            this.Height = src.Height;

            // src.FontSize is the source's starting line height, passed on as DefaultRegelHoogte.
            DefineTekstVlak(src.IsSingleLine, src.FontSize, src.TekstVlakBreedte, src.TekstVlakHoogte, src.TekstVlakCenterX, src.TekstVlakCenterY,
                src.RegelAlign, src.TotalAlign);
        }

        private void DefineTekstVlak(IDefOnwijsTextControl def, double breedte, double hoogte)
        {
            this.Width = breedte;
            this.Height = hoogte;

            // A FontSize below 1.0 means none was given, so the line height comes from
            // RelRegelHoogte. Example: height 200 with RelRegelHoogte 10 gives 20.
            double regelHoogte = def.FontSize;
            if (regelHoogte < 1.0)
            {
                regelHoogte = hoogte * (def.RelRegelHoogte / 100.0);
            }

            double tekstVlakBreedte = breedte * def.RelTekstBreedte / 100.0;
            double tekstVlakHoogte = hoogte * def.RelTekstHoogte / 100.0;
            double tekstVlakCenterX = breedte * def.RelTekstCenterX / 100.0;
            double tekstVlakCenterY = hoogte * def.RelTekstCenterY / 100.0;

            DefineTekstVlak(def.IsSingleLine, regelHoogte, tekstVlakBreedte, tekstVlakHoogte,
                tekstVlakCenterX, tekstVlakCenterY, def.RegelAlignment, def.TotalAlignment);
        }

    }
}
