/*
 * Builds and runs an on-screen input pad. InvoerPadManager finds a pad definition read from XML,
 * and InvoerPadBuilder turns it into a Viewbox that holds an InvoerPadCanvas with input fields,
 * labels and key images, then wires mouse and touch handlers to each key. A key press climbs from
 * the key to its canvas and applies the key's value and command text to the active field. It then
 * refreshes which keys are visible and enabled for the current shift and field lengths. Return
 * succeeds only when every field meets its minimum length, and then passes the '|'-joined field
 * texts to the IInvoerPad context. ActieManager separately counts started and finished actions and
 * runs its callbacks once waiting has begun and the count reaches zero.
 */
namespace Obraro
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Xml;

    public static class InvoerPadBuilder
    {
        // Voor de highscore tonen
        public static void setScore(Viewbox vb, string value)
        {
            // Only a Viewbox whose child is an InvoerPadCanvas has a score field; any other child
            // is left untouched.
            if (vb.Child is InvoerPadCanvas) (vb.Child as InvoerPadCanvas).SetScore(value);
        }

        public static Viewbox CreateControl(DefInvoerPad def, IInvoerPad context)
        {
            Viewbox vb = null;
            // A missing definition gives a null Viewbox, so callers must handle null when the pad
            // ID is unknown.
            if (def != null) vb = CreateViewBox(def, context);
            return vb;
        }

        private static Viewbox CreateViewBox(DefInvoerPad def, IInvoerPad context)
        {
            Viewbox vb = new Viewbox();
            vb.Width = def.Breedte;
            vb.Height = def.Hoogte;
            var canvas = new InvoerPadCanvas(def.MaxShift, def.StartInvoerIndex);
            canvas.Width = def.Breedte;
            canvas.Height = def.Hoogte;
            // The marker image is added before any field, so the SetActief(0) call made when the
            // first field is drawn can find it and position it.
            canvas.TekenActiefMarkering(def.ActieveInvoerPlaatje);
            Lib.Images.ImageToCanvas(canvas, def.Achtergrond);
            if (def.DisplayScore != null) canvas.TekenScoreDisplay(def.DisplayScore);
            foreach (var label in def.Labels)
            {
                canvas.TekenLabel(label);
            }
            // Each field appends its length limits and default shift to the canvas lists and is
            // named after its position, so the definition order fixes the display indices.
            foreach (var invoervak in def.InvoerVelden)
            {
                canvas.TekenInvoerDisplay(invoervak);
            }
            // Tabbing to the start field comes after all fields exist and before the keys, because
            // TekenToets reads the field count and the current shift that this tab may set.
            canvas.DoTabStart();
            foreach (var toetsn in def.Toetsen)
            {
                canvas.TekenToets(toetsn, context);
            }
            // Keys were drawn one by one against a partly built pad, so a final pass makes their
            // visibility and enabled state consistent.
            canvas.SetVisibleAndEnableToetsen();
            vb.Child = canvas;
            return vb;
        }

        public static void SetValue(Viewbox invoerPad, string value)
        {
            if (invoerPad != null)
            {
                // Parts map to fields by position: "12|ab" writes "12" into field 0 and "ab" into
                // field 1. A part without a matching TextBox is skipped by the null check in
                // SetInvoer.
                string[] values = value.Split('|');
                int i=-1;
                foreach (var invoer in values)
                {
                    i++;
                    SetInvoer(invoerPad, i, invoer);
                }
                var invoerPadCanvas = invoerPad.Child as InvoerPadCanvas;
                // Refreshing is needed because keys that check field lengths may change state
                // after the texts are replaced.
                if (invoerPadCanvas != null) invoerPadCanvas.SetVisibleAndEnableToetsen();
            }
        }

        private static void SetInvoer(Viewbox invoerPad, int displayIndex,string invoer)
        {
            if (invoerPad != null)
            {
                var invoerPadCanvas = invoerPad.Child as InvoerPadCanvas;
                if (invoerPadCanvas != null)
                {
                    var tb = invoerPadCanvas.GetInvoerTB(displayIndex);
                    if (tb != null) tb.Text = invoer;
                }
            }
        }

        private static void ScaleToets(InvoerToets toets, double newWidth, double newHeight)
        {
            if (toets != null)
            {
                // The center is read before resizing and restored after it, so the key shrinks and
                // grows around its own midpoint instead of its top-left corner.
                var curCenter = Lib.Controls.GetCenter(toets);
                toets.Width = newWidth;
                toets.Height = newHeight;
                Lib.Controls.SetCenter(toets, curCenter);
            }
        }

        private static void GrayOutToetsen(Visual parent)
        {
            if (parent != null)
            {
                int count = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    var toets = child as InvoerToets;
                    // Recursion stops at a key and does not descend into it. Only the opacity
                    // changes, so grayed keys still accept hits.
                    if (toets != null) toets.Opacity = 0.5;
                    else GrayOutToetsen(child as Visual);
                }
            }
        }

        // Toets kan worden ingedrukt en vastgehouden (als IsHitTestVisible = false dan veroorzaakt een toets-event
        // naderhand een indrukken van de achterliggende toets)
        public static void AddEvents(InvoerToets img, string tekst, string commando)
        {
            if (StartupPars.IsMouseEnabled)
            {
                // Sizes are captured once, when the handlers are attached, so Width and Height
                // must already be set; TekenToets sets them before calling this method.
                double smallWidth = 0.7 * img.Width;
                double smallHeight = 0.7 * img.Height;
                double orgWidth = img.Width;
                double orgHeight = img.Height;
                img.PreviewMouseDown += (sender, e) =>
                {
                    ScaleToets(sender as InvoerToets, smallWidth, smallHeight);
                    e.Handled = true;
                };
                img.PreviewMouseUp += (sender, e) =>
                {
                    var toets = sender as InvoerToets;
                    // The key counts as pressed only while it is shrunk below the midpoint of both
                    // sizes. For example, width 100 gives a small width of 70 and a threshold of
                    // 85, so a release at width 70 fires but a release at 100 does not.
                    if (toets.Width < 0.5 * (orgWidth + smallWidth))
                    {
                        ScaleToets(toets, orgWidth, orgHeight);
                        VerwerkToetsAanslag(toets);
                        e.Handled = true;
                    }
                };
                img.MouseLeave += (sender, e) =>
                {
                    var toets = sender as InvoerToets;
                    // Leaving a shrunk key restores its size without processing it, so dragging
                    // off a key cancels the press.
                    if (toets.Width < 0.5 * (orgWidth + smallWidth))
                    {
                        ScaleToets(img, orgWidth, orgHeight);
                        e.Handled = true;
                    }
                };
            }
            // Touch uses capture. Touch-down captures the device on the key, gaining capture
            // shrinks the key, and losing capture (on lift) restores its size and processes the
            // key.
            img.PreviewTouchDown += img_PreviewTouchDown;
            img.GotTouchCapture += GetContactCapturedHandler(img);
            img.LostTouchCapture += GetContactLostHandler(img, tekst, commando);
        }

        private static void img_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            var toets = sender as InvoerToets;
            if (toets != null) { e.TouchDevice.Capture(toets); e.Handled = true; }
        }

        private static EventHandler<TouchEventArgs> GetContactCapturedHandler(Image img)
        {
            // The reduced size is computed from the image size at the moment the handler is
            // created, just as in the mouse path.
            double newWidth = img.Width * 0.7;
            double newHeight = img.Height * 0.7;
            return (sender, e) =>
            {
                ScaleToets(sender as InvoerToets, newWidth, newHeight);
            };
        }

        private static EventHandler<TouchEventArgs> GetContactLostHandler(Image img, string tekst, string commando)
        {
            double newWidth = img.Width;
            double newHeight = img.Height;
            string pressedText = tekst;
            return (sender, e) =>
            {
                InvoerToets toets = sender as InvoerToets;
                if (toets != null) 
                {
                    ScaleToets(toets, newWidth, newHeight);
                    // The touch path processes the key on every capture loss, because it has no
                    // size threshold check like the mouse path.
                    VerwerkToetsAanslag(toets);
                }
            };
        }

        public static void VerwerkToetsAanslag(InvoerToets toets)
        {
            if (toets != null)
            {   
                var value = toets.Value;
                var commando = toets.Commando;
                // The parent chain matches the layout built by TekenToets: key image, inner
                // Canvas, Viewbox, then the InvoerPadCanvas.
                var invoerCanvas = (((((toets.Parent as Canvas).Parent as Viewbox).Parent) as InvoerPadCanvas));
                // A key whose Value is null is ignored entirely, including any Commando it
                // carries.
                if (invoerCanvas != null && value != null)
                {
                    var context = (toets.DataContext as IInvoerPad);
                    // The plain value is applied first and the command text second, so one key
                    // can, for example, append a character and then tab.
                    ProcessToetsValue(invoerCanvas, value, context);
                    ProcessToetsCommando(invoerCanvas, commando, context);
                    // Refreshing after a press that leaves a field active re-evaluates keys whose
                    // CheckDisplayIndices depend on field lengths that this press may have changed.
                    if (invoerCanvas.CurInvoerDisplayIndex > -1) invoerCanvas.SetVisibleAndEnableToetsen();
                }
            }
        }

        private static void ProcessToetsCommando(InvoerPadCanvas invoerCanvas, string commando, IInvoerPad context)
        {
            if (!String.IsNullOrEmpty(commando))
            {
                // The command text is parsed into items of enumInvoerPadToetsCommando, which run
                // in order. The integer and boolean parameters are read by position, with the
                // given defaults.
                var actionString = ActionString.Create<enumInvoerPadToetsCommando>(commando);
                foreach (var item in actionString.Items)
                {
                    if (item.ValueIs(enumInvoerPadToetsCommando.Backspace))
                    {
                        invoerCanvas.DoBackSpace();
                    }
                    else if (item.ValueIs(enumInvoerPadToetsCommando.Clear))
                    {
                        // Parameter 0 picks a field to clear. The default -1 clears the active
                        // field.
                        var displayIndex = item.GetIntParValue(0, -1);
                        invoerCanvas.DoClear(displayIndex);
                    }
                    else if (item.ValueIs(enumInvoerPadToetsCommando.Return))
                    {
                        DoReturn(invoerCanvas, context);
                    }
                    else if (item.ValueIs(enumInvoerPadToetsCommando.Shift))
                    {
                        var shiftIndex = item.GetIntParValue(0, -1);
                        invoerCanvas.DoShift(shiftIndex);
                    }
                    else if (item.ValueIs(enumInvoerPadToetsCommando.Tab))
                    {
                        var displayIndex = item.GetIntParValue(0, -1);
                        bool doTab = true;
                        // With the optional second parameter set to true, the tab happens only if
                        // the active field already meets its minimum length. With no active field
                        // that check is false, so no tab happens.
                        if (item.GetBoolParValue(1, false)) doTab = invoerCanvas.InputCurInvoerDisplayOK();
                        if (doTab) invoerCanvas.DoTab(displayIndex);
                    }
                    else if (item.ValueIs(enumInvoerPadToetsCommando.Value))
                    {
                        // Parameter 0 is the text to append and parameter 1 is the target field,
                        // where -1 means the active field.
                        var value = item.GetParValue(0, String.Empty);
                        var displayIndex = item.GetIntParValue(1, -1);
                        invoerCanvas.AddToetsValue(displayIndex, value);
                    }
                }
            }
        }

        private static void ProcessToetsValue(InvoerPadCanvas invoerCanvas, string value, IInvoerPad context)
        {
            // The keywords return, backspace, tab and shift match in any letter case. Any other
            // value, including an empty one, is appended as text to the active field.
            if (value.ToLower() == "return")
            {
                DoReturn(invoerCanvas, context);
            }
            else if (value.ToLower() == "backspace")
            {
                invoerCanvas.DoBackSpace();
            }
            else if (value.ToLower() == "tab")
            {
                invoerCanvas.DoTab(-1);
            }
            else if (value.ToLower() == "shift")
            {
                invoerCanvas.DoShift(-1);
            }
            else
            {
                invoerCanvas.AddToetsValue(-1, value);
            }
        }

        private static void DoReturn(InvoerPadCanvas invoerCanvas, IInvoerPad context)
        {
            if (invoerCanvas.InputOK())
            {
                // Clearing the active index hides the marker and leaves CurInvoerDisplayIndex at
                // -1. VerwerkToetsAanslag then skips its refresh, so the grayed keys stay gray
                // until DoTabStart runs.
                invoerCanvas.SetActief(-1);
                GrayOutToetsen(invoerCanvas);
                // The context gets the joined texts only after all fields pass their minimum
                // lengths; otherwise nothing changes.
                if (context != null) context.InputDone(invoerCanvas.GetInvoer());
            }
        }

    }

    /// <summary>
    /// The canvas holds the pad's state: the active field index, the current shift, and three
    /// per-field lists indexed by display index. Fields are TextBoxes named "invoer" plus their
    /// index, found by name. Each key sits in its own Viewbox, with the InvoerToets as the first
    /// child of an inner Canvas.
    /// </summary>
    public class InvoerPadCanvas : Canvas
    {
        /// <summary>
        /// -1 means no field is active. Commands that act on the active field then find no TextBox
        /// and do nothing.
        /// </summary>
        public int CurInvoerDisplayIndex { get; private set; }
        public int CurShiftNr { get; private set; }
        public int MaxShiftNr { get; private set; }
        public int StartInvoerIndex { get; private set; }

        private string _scoreName = "score";
        private string _invoerName = "invoer";
        private string _actiefName = "actief";
        private string _toetsName = "toets";
        
        /// <summary>
        /// These lists grow together in TekenInvoerDisplay, so the same index refers to the same
        /// field in each, and their count is the field count.
        /// </summary>
        private List<int> _maxLenInvoer = new List<int>();
        private List<int> _minLenInvoer = new List<int>();
        private List<int> _defaultShift = new List<int>();

        public InvoerPadCanvas(int maxShiftNr, int startInvoerIndex)
        {
            CurInvoerDisplayIndex = -1;
            CurShiftNr = 0;
            MaxShiftNr = maxShiftNr;
            StartInvoerIndex = startInvoerIndex;
        }

        public int InvoerDisplayCount { get { return _maxLenInvoer.Count; } } // Aantal invoervelden

        public TextBox GetCurInvoerTB()
        {
            string name = _invoerName + CurInvoerDisplayIndex.ToString();
            return Lib.Controls.FindChild<TextBox>(this, name);
        }

        public TextBox GetInvoerTB(int index)
        {
            string name = _invoerName + index.ToString();
            return Lib.Controls.FindChild<TextBox>(this, name);
        }

        public int GetDisplayIndex(TextBox tb)
        {
            int index =-1;
            if (tb != null)
            {
                // The loop stops at the first matching name. A TextBox that is not an input field,
                // such as the score box, gives -1.
                for (int i = 0; i < InvoerDisplayCount && index == -1; i++)
                {
                    string name = _invoerName + i.ToString();
                    if (tb.Name == name) index = i;
                }
            }
            return index;
        }

        // Kijk of alle invoervelden voldoende gegevens hebben
        public bool InputOK()
        {
            bool inputOk = true;
            // Fields whose TextBox cannot be found are skipped, and a pad without fields passes.
            for (int i = 0; i < _minLenInvoer.Count(); i++)
            {
                string name = _invoerName + i.ToString();
                TextBox tb = Lib.Controls.FindChild<TextBox>(this, name);
                if (tb != null)
                {
                    inputOk = inputOk && tb.Text.Length >= _minLenInvoer[i];
                }
            }
            return inputOk;
        }

        // Kijk of huidig geselecteerde invoerveld voldoende gegevens heeft
        public bool InputCurInvoerDisplayOK()
        {
            bool inputOk = false;
            // With no active field the result is false, whatever the field contents.
            if (CurInvoerDisplayIndex > -1)
            {
                string invoer = GetInvoerCurrentDisplay();
                int minLength = Lib.GetItemFromIndex(_minLenInvoer, CurInvoerDisplayIndex, 0);
                inputOk = invoer.Length >= minLength;
            }
            return inputOk;
        }

        // Kijk of gevraagde invoervelden voldoende gegevens hebben
        // Gebruikt voor display check van toets?
        public bool InputInvoerDisplayOK(int displayIndex)
        {
            bool inputOk = false;
            // A negative index checks the active field, because GetInvoerDisplay treats it that
            // way.
            var tb = GetInvoerDisplay(displayIndex);
            if (tb != null)
            {
                string invoer = tb.Text;
                int minLength = Lib.GetItemFromIndex(_minLenInvoer, displayIndex, 0);
                inputOk = invoer.Length >= minLength;
            }
            return inputOk;
        }

        // Van compleet invoerpad, invoervelden gescheiden door '|'
        public string GetInvoer()
        {
            string invoer = "";
            for (int i = 0; i < InvoerDisplayCount; i++)
            {
                string name = _invoerName + i.ToString();
                TextBox tb = Lib.Controls.FindChild<TextBox>(this, name);
                // The separator goes before every field but the first. Texts "12" and "ab" give
                // "12|ab", the same format that SetValue splits.
                if (i > 0) invoer = invoer + "|";
                invoer = invoer + tb.Text;
            }
            return invoer;
        }

        public string GetInvoerCurrentDisplay()
        {
            string invoer = "";
            TextBox tb = GetCurInvoerTB();
            if (tb != null)
            {
                invoer = tb.Text;
            }
            return invoer;
        }

        // Actief invoervak: Startwaarde
        // Bij default alleen het eerste invoerveld tonen 
        public void DoTabStart()
        {
            DoTab(StartInvoerIndex);
            // Keys grayed out by a finished Return get their state back when input starts again.
            SetVisibleAndEnableToetsen();
        }

        // Bepaal volgende invoerveld, bepaal default Shift en actief wordenwaarde
        public void DoTab(int displayIndex)
        {
            if (InvoerDisplayCount > 0) 
            {
                int tabIndex;
                // A negative index moves to the next field and wraps. With 3 fields, index 2 goes
                // to 0, and from no active field (-1) it goes to 0.
                if (displayIndex < 0)
                {
                    tabIndex = CurInvoerDisplayIndex + 1;
                    if (tabIndex > _maxLenInvoer.Count() - 1) tabIndex = 0;
                }
                else
                {
                    // An explicit index is clamped to the last field, so 5 with 3 fields selects
                    // field 2.
                    tabIndex = Math.Min(displayIndex,InvoerDisplayCount-1);
                }
                SetActief(tabIndex); // Kan shiftactie tot gevolg hebben...
            }
        }

        // Bepaal nieuwe shiftstand en toon toetsen horend bij invoervelden
        public void DoShift(int shiftIndex)
        {
            // A negative index cycles through 0..MaxShiftNr: with MaxShiftNr 2 it goes 0, 1, 2, 0.
            // An explicit index is clamped to MaxShiftNr.
            if (shiftIndex < 0)
            {
                CurShiftNr = CurShiftNr + 1;
                if (CurShiftNr > MaxShiftNr) CurShiftNr = 0;
            }
            else CurShiftNr = Math.Min(MaxShiftNr, shiftIndex);
            SetVisibleAndEnableToetsen();
        }

        public void SetVisibleAndEnableToetsen()
        {
            // Only Viewboxes that hold a key and InvoerLabel children are updated; the field
            // boxes, the background and the marker are left alone.
            foreach (FrameworkElement ctrl in this.Children)
            {
                var vb = ctrl as Viewbox;
                if (vb != null)
                {
                    InvoerToets toets = GetInvoerToets(vb);
                    if (toets != null) SetVisibleAndEnable(vb, toets, CurShiftNr);
                }
                var lb = ctrl as InvoerLabel;
                if (lb != null) SetVisible(lb, CurShiftNr);
            }
        }

        public void SetInvoerDisplayActief(TextBox tb)
        {
            if (tb != null)
            {
                var displayIndex = GetDisplayIndex(tb);
                // A TextBox that is not one of the named input fields gives -1 and leaves the
                // active field unchanged.
                if (displayIndex > -1) SetActief(displayIndex); // Via touch en mou: invoervak actief maken...
            }
        }

        public void TekenActiefMarkering(string pad)
        {
            var img = new Image();
            img.Name = _actiefName;
            img.Source = Lib.Images.LeesBitmapImage(pad);
            img.Stretch = Stretch.Fill;
            this.Children.Add(img);
        }

        public void SetActief(int invoerDisplayIndex)
        {
            if (CurInvoerDisplayIndex!=invoerDisplayIndex)
            {
                // The field's default shift is applied only when the active field actually
                // changes. A stored -1 means keep the current shift, and -1 is also the fallback
                // passed for an index outside the list.
                int shiftIndex = Lib.GetItemFromIndex(_defaultShift, invoerDisplayIndex, -1);
                if (shiftIndex != -1) DoShift(shiftIndex);
            }
            CurInvoerDisplayIndex = invoerDisplayIndex;
            var img = Lib.Controls.FindChild<Image>(this, _actiefName);
            if (img != null)
            {
                // A negative index hides the marker. Otherwise the marker takes the field's size
                // and center and is stacked under it (z-index 8 below 10), so it shows behind the
                // text.
                if (invoerDisplayIndex < 0)
                {
                    img.Visibility = Visibility.Hidden;
                }
                else
                {
                    var tb = GetCurInvoerTB(); // Positioneer achter actief invoerpad (tb tekening is hetzelfde)
                    img.Width = tb.Width;
                    img.Height = tb.Height;
                    var center = Lib.Controls.GetCenter(tb);
                    Lib.Controls.SetCenter(img, center);
                    Panel.SetZIndex(tb, 10);
                    Panel.SetZIndex(img, 8);
                    img.Visibility = Visibility.Visible;
                }
            }
        }

        public void TekenScoreDisplay(DefInvoerPadDisplay def)
        {
            DoTekenDisplay(def, _scoreName);
        }

        public void TekenInvoerDisplay(DefInvoerPadDisplay def)
        {
            _maxLenInvoer.Add(def.InvoerLengte);
            _minLenInvoer.Add(def.MinInvoerLengte);
            _defaultShift.Add(def.DefaultShiftIndex);
            // The new field's index is the count minus one, taken after the lists have grown, so
            // the first field is "invoer0".
            string name = _invoerName + (InvoerDisplayCount - 1).ToString();
            var tb = DoTekenDisplay(def, name);
            tb.IsHitTestVisible = true;
            AddEvents(tb);
            // The first field drawn becomes active at once, before DoTabStart later moves to the
            // configured start field.
            if (InvoerDisplayCount==1) SetActief(0);
        }

        public void TekenToets(DefToets def, IInvoerPad context)
        {
            // ImageSource is Plaatje met de juiste breedte
            var imgSource = Lib.Images.LeesBitmapImage(def.Plaatje, def.Breedte);
            // Toets heeft zeker een breedte; Bepaal de hoogte afhankelijk van inhoud
            var newWidth = def.Breedte;
            // Without an image the key is square. Otherwise the height follows the image: a
            // height-to-width ratio of 0.5 at width 80 gives height 40.
            var newHeight = def.Breedte;
            if (imgSource != null)
            {
                var aspectRatio = Lib.Images.GetHW(imgSource);
                newHeight = aspectRatio * def.Breedte;
            }
            var vb = new Viewbox();
            vb.Width = newWidth;
            vb.Height = newHeight;
            // Every key shares this name pattern, so it is never used to find a key; keys are
            // found by walking the Viewboxes instead.
            vb.Name = _toetsName + def.ShiftSuffix;
            var canvas = new Canvas();
            canvas.Width = newWidth;
            canvas.Height = newHeight;
            vb.Child = canvas;            
            // The indices of the fields that must meet their minimum length before this key is
            // enabled come from the definition, given the current field count. This is why fields
            // are drawn before keys.
            int[] variableControlCheckIndices = def.GetCheckDisplayIndices(InvoerDisplayCount);
            var image = new InvoerToets(def.Value, def.Commando, def.ShiftNr, variableControlCheckIndices);
            // VerwerkToetsAanslag reads the context back from DataContext when it passes it to
            // DoReturn.
            image.DataContext = context;
            image.Source = imgSource;
            image.Width = newWidth;
            image.Height = newHeight;
            Lib.Controls.SetCenter(image, def.Center);
            Lib.Controls.SetOrientation(image, def.Orientatie);
            InvoerPadBuilder.AddEvents(image, def.Value, def.Commando);
            // The key image must be the first child of the inner canvas, because GetInvoerToets
            // reads index 0; the optional text control is added after it.
            canvas.Children.Add(image);
            // Evt. gedefinieerde te vervangen waarden invullen en toevoegen
            if (def.TekstCtrlFeeder!=null)
            {
                var tekstLabel = new ObraroTextControl(def.TekstCtrlFeeder, newWidth, newHeight);
                Lib.Controls.SetCenter(tekstLabel, def.Center);
                canvas.Children.Add(tekstLabel);
            }
            // Toets toevoegen
            SetVisibleAndEnable(vb, image, CurShiftNr);
            this.Children.Add(vb);
        }

        private void SetVisible(InvoerLabel label, int curShift)
        {
            // ShiftIndex -1 shows the label in every shift.
            bool setVisible = label.ShiftIndex == -1 || label.ShiftIndex == curShift;
            if (setVisible)
            {
                label.Visibility = Visibility.Visible;
            }
            else
            {
                label.Visibility = Visibility.Hidden;
            }
        }

        private void SetVisibleAndEnable(Viewbox vb, InvoerToets toets, int curShift)
        {
            if (vb != null && toets != null)
            {
                bool setVisible = toets.ShiftIndex == -1 || toets.ShiftIndex == curShift;
                if (setVisible)
                {
                    vb.Visibility = Visibility.Visible;
                    bool display_ok = true;
                    // A key is enabled only if all of its checked fields meet their minimum
                    // lengths; an empty list always enables it. A visible but disabled key is
                    // dimmed to 0.2 and ignores hits.
                    foreach (var displayIndex in toets.CheckDisplayIndices)
                    {
                        display_ok = display_ok && InputInvoerDisplayOK(displayIndex);
                    }
                    if (display_ok)
                    {
                        toets.IsHitTestVisible = true;
                        toets.Opacity = 1;
                    }
                    else
                    {
                        toets.IsHitTestVisible = false;
                        toets.Opacity = 0.2;                        
                    }
                }
                else
                {
                    vb.Visibility = Visibility.Hidden;
                }
            }
        }

        private InvoerToets GetInvoerToets(Viewbox vb)
        {
            InvoerToets toets = null;
            if (vb != null)
            {
                var canvas = (vb.Child as Canvas);
                // Only the first child is checked, matching the order in which TekenToets adds the
                // key before its text control.
                if (canvas != null && canvas.Children.Count>0) toets = (canvas.Children[0] as InvoerToets);
            }
            return toets;
        }

        public void TekenLabel(DefInvoerPadLabel def)
        {
            DoTekenLabel(def);
        }

        public void SetScore(string value)
        {
            var tb = Lib.Controls.FindChild<TextBox>(this, _scoreName);
            if (tb != null) tb.Text = value;
        }

        public void AddToetsValue(int displayIndex, string value)
        {
            var tb = GetInvoerDisplay(displayIndex);
            var invoerDisplayIndex = GetDisplayIndex(tb);
            if (tb != null)
            {
                // The whole value is rejected if it would exceed the field's maximum length. With
                // a maximum of 4 and text "123", adding "45" is refused, while adding "4" gives
                // "1234".
                if (tb.Text.Length + value.Length <= _maxLenInvoer[invoerDisplayIndex]) tb.Text = tb.Text + value;
            }
        }

        public void DoBackSpace()
        {
            TextBox tb = GetCurInvoerTB();
            if (tb != null)
            {
                // Backspace always acts on the active field and does nothing on an empty one.
                if (tb.Text.Length > 0) tb.Text = tb.Text.Substring(0, tb.Text.Length - 1);
            }
        }

        public void DoClear(int displayIndex)
        {
            var tb = GetInvoerDisplay(displayIndex);
            if (tb != null) tb.Text = string.Empty;
        }

        private TextBox GetInvoerDisplay(int displayIndex)
        {
            TextBox tb;
            // A negative index means the active field. Any other index looks the field up by name,
            // so an unknown index gives no TextBox and callers skip the action.
            if (displayIndex < 0) tb = GetCurInvoerTB();
            else tb = GetInvoerTB(displayIndex);
            return tb;
        }

        private void DoTekenLabel(DefInvoerPadLabel def)
        {
            var label = new InvoerLabel(def.ShiftIndex);
            label.Width = def.Breedte;
            label.Height = def.Hoogte;
            Lib.Controls.SetCenter(label, def.Center);
            var img = Lib.Images.LeesBitmapImage(def.Achtergrond);
            if (img != null) Lib.Images.ImageToCanvas(label, img);
            if (def.TekstCtrlFeeder != null)
            {
                var tekstLabel = new ObraroTextControl(def.TekstCtrlFeeder, def.Breedte, def.Hoogte);
                Lib.Controls.SetCenter(tekstLabel, new Point(0.5 * def.Breedte, 0.5 * def.Hoogte));
                label.Children.Add(tekstLabel);
            }
            this.Children.Add(label);
        }

        private TextBox DoTekenDisplay(DefInvoerPadDisplay def, string name)
        {
            // The field's background image is drawn directly on this canvas at the same center and
            // size, and the transparent read-only TextBox is placed over it.
            Lib.Images.ImageToCanvas(this, def.Achtergrond, new Point(def.CenterX, def.CenterY), 0, def.Breedte, def.Hoogte);
            // TextBox om invoer in te tonen
            var tb = new TextBox();
            tb.Name = name;
            tb.Width = def.Breedte;
            tb.Height = def.Hoogte;
            tb.IsReadOnly = true; // Uitsluitend tonen
            var fontfamily = def.FontFamily;
            // An empty font family keeps the TextBox's default font.
            if (fontfamily!=String.Empty) tb.FontFamily = new FontFamily(fontfamily);
            tb.FontSize = def.FontSize;
            tb.Text = "";
            tb.Background = new SolidColorBrush(Colors.Transparent);
            tb.Foreground = new SolidColorBrush(def.FontColor);
            Lib.Controls.SetCenter(tb, new Point(def.CenterX, def.CenterY));
            this.Children.Add(tb);
            return tb;
        }

        private static void AddEvents(TextBox tb)
        {
            if (StartupPars.IsMouseEnabled)
            {
                tb.PreviewMouseDown += tb_PreviewMouseDown;
            }
            tb.PreviewTouchDown += tb_PreviewTouchDown;
        }

        private static void tb_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb != null)
            {
                // Input fields are direct children of the pad canvas, so the parent is the canvas
                // to update. Tapping or clicking a field makes it the active field.
                var invoerPadCanvas = (tb.Parent as InvoerPadCanvas);
                if (invoerPadCanvas != null) invoerPadCanvas.SetInvoerDisplayActief(tb);
            }
        }

        private static void tb_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var tb = sender as TextBox;
            if (tb != null)
            {
                var invoerPadCanvas = (tb.Parent as InvoerPadCanvas);
                if (invoerPadCanvas != null) invoerPadCanvas.SetInvoerDisplayActief(tb);
            }
        }

   }

    /// <summary>
    /// Holds the pad definitions loaded once from configuration and builds a new pad control on
    /// request.
    /// </summary>
    public class InvoerPadManager : IWisbaar
    {
        private List<DefInvoerPad> _items;

        public InvoerPadManager(XmlNode configRoot)
        {
            var xpath = "InvoerPaden/InvoerPad";
            // Each InvoerPaden/InvoerPad node under the configuration root becomes one definition.
            _items = XmlHelper.CreateDefLijst<DefInvoerPad>(configRoot, xpath);
        }

        public void Vernietig()
        {
        }

        public Viewbox CreateInvoerPad(string invoerPadID, IInvoerPad context)
        {
            var def = GetDefinition(invoerPadID);
            return InvoerPadBuilder.CreateControl(def, context);
        }

        private DefInvoerPad GetDefinition(string invoerPadID)
        {
            // The first definition whose ID matches is used. No match gives null, which
            // CreateControl turns into a null Viewbox.
            return _items.FirstOrDefault(x => Lib.IsGelijk(invoerPadID, x.InvoerPadID));
        }

    }

    /// <summary>
    /// A key image that carries its value, its command text, its shift (-1 for all shifts) and the
    /// fields it checks before it can be enabled.
    /// </summary>
    public class InvoerToets : Image
    {
        public string Value { get; private set; }
        public string Commando { get; private set; }
        public int ShiftIndex { get; private set; }
        public int[] CheckDisplayIndices { get; private set; }

        public InvoerToets(string value, string commando, int shiftIndex, int[] checkDisplayIndices)
        {
            Value = value;
            Commando = commando;
            ShiftIndex = shiftIndex;
            CheckDisplayIndices = checkDisplayIndices;
        }
    }

    // Houdt een actie tegen totdat alle acties zijn afgerond
    // Na het vastleggen van de lijst van te volgen acties kunnen er nog acties worden gestart
    public class ActieManager : IWisbaar
    {
        public bool IsWachtenGestart { get; private set; }
        private IEnumerable<Action> _callBackList;
        /// <summary>
        /// The number of actions started but not yet finished. It may go negative if more
        /// completions than starts are registered.
        /// </summary>
        private int _teller=0;

        public ActieManager(Action callBack)
        {
            _callBackList = new Action[] { callBack };
        }

        public ActieManager(IEnumerable<Action> callBackList)
        {
            _callBackList = callBackList;
        }

        public void Vernietig()
        {
            _callBackList = null;
        }

        public void RegisterActieGestart()
        {
            _teller++;
        }

        public void RegisterActiesGestart(int aantal)
        {
            _teller = _teller + aantal;
        }

        public void RegisterActieVoltooid()
        {
            _teller--;
            // A completion fires the callbacks only after StartWachten has been called; before
            // that, the count can reach zero without any effect.
            if (WachtenVoltooid()) DoCallBack();
        }

        public void StartWachten()
        {
            IsWachtenGestart = true;
            // If every registered action has already finished, including when none was registered,
            // the callbacks run at once. For example, after two starts this waits, and the second
            // completion triggers them.
            if (WachtenVoltooid()) DoCallBack();
        }

        private bool WachtenVoltooid()
        {
            return IsWachtenGestart && _teller <= 0;
        }

        private void DoCallBack()
        {
            // The list is detached before the callbacks run, so later completions or a second
            // StartWachten find it null and run nothing; the callbacks fire at most once.
            var callBackList = _callBackList;
            Vernietig();
            if (callBackList != null)
            {
                foreach (var callBack in callBackList)
                {
                    if (callBack != null) callBack();
                }
            }
        }

    }

}
