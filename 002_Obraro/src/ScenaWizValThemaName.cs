/*
 * Validates the optional thema step: an empty value is accepted, while a non-empty thema must
 * appear in the list the validator derives from the thema file in the validated input directory
 * for the current scenario. The row offers four buttons that either hand work to Main (creating,
 * unpacking and inventorying the thema file) or open a thema selector. Their enabled state follows
 * the validator: creating and selecting need a validated input directory, while unpacking and
 * inventory need a loaded thema file.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;

namespace Obraro
{
  public class ScenaWizValThemaName : ScenaWizValBasis, IWisbaar
  {
    #region _buttons
    private Button _btnImport;
    private Button _btnExport;
    private Button _btnSelect;
    private Button _btnInvent;
    #endregion

    private ScenaWizSelectorThema _themaSelector;

    public ScenaWizValThemaName(ScenaWizValidator parent, StackPanel container, string propertyName, int index)
        : base(parent, container, propertyName, index)
    {
      _themaSelector = new ScenaWizSelectorThema(GetMainWindow(parent));
    }

    public override void Vernietig()
    {
      Lib.Controls.Remove<Button>(_btnInvent);
      base.Vernietig();
    }

    protected override Grid DoTekenInvoerGrid(StackPanel parent)
    {
      Grid regel32 = CreateRegelGrid(parent, 30, new int[] { 10, 100, -1, 60, 60, 60, 60, 25 });
      DoTekenLabel(regel32, "4. Thema", 1);
      DoTekenInputControl(regel32, 2);
      _btnImport = DoTekenButton(regel32, "creeer", new RoutedEventHandler(Import_Click), 3, "Maak een thema-file op basis van de inhoud van een (op te geven) directorie.");
      _btnExport = DoTekenButton(regel32, "pak uit", new RoutedEventHandler(Export_Click), 4, "Schrijf de inhoud van de thema file naar een (op te geven) directorie.");
      _btnSelect = DoTekenButton(regel32, "select", new RoutedEventHandler(Select_Click), 5, "Selecteer het thema uit een keuze lijst.");
      _btnInvent = DoTekenButton(regel32, "invent", new RoutedEventHandler(ThemaInvent_Click), 6, "Inventariseer de thema's in de thema file.");

      return regel32;
    }

    protected override string ToolTipStap
    {
      get
      {
        return "Kies het thema dat gebruikt moet worden voor de default bestanden." + Environment.NewLine +
               Environment.NewLine +
               "Het gebruik van een thema is optioneel." + Environment.NewLine +
               "Welke thema's gekozen kunnen worden, wordt bepaald door de thema-file." + Environment.NewLine +
               Environment.NewLine +
               "Een thema definieert welke (default) bestanden uit de resource-file (= thema-file)" + Environment.NewLine +
               "gelezen worden wanneer deze NIET in de input directorie staan.";
      }
    }

    public override void EnableControls(bool hasProject)
    {
      base.EnableControls(hasProject);

      Lib.Controls.SetEnabled(_btnImport, !string.IsNullOrEmpty(Validator.ValidatedInputDirectory));
      Lib.Controls.SetEnabled(_btnExport, Validator.ValidatedThemaFile != null);
      Lib.Controls.SetEnabled(_btnInvent, Validator.ValidatedThemaFile != null);
      Lib.Controls.SetEnabled(_btnSelect, !string.IsNullOrEmpty(Validator.ValidatedInputDirectory));
    }

    protected override void DoValideer()
    {
      string thema = Value;

      // Checks run in dependency order: the thema list needs a scenario, the thema file needs an
      // input directory, and the file must have been read before membership is tested. Example: a
      // correct thema name typed while the input directory is invalid still gets the input
      // directory error.
      if (string.IsNullOrEmpty(thema))
      {
        WriteFeedback("Gebruik van een thema is optioneel.", false);
      }
      else if (Validator.ValidatedScenario == null)
      {
        WriteFeedback("Kan thema niet evalueren omdat het scenario onbekend is.", true);
      }
      else if (string.IsNullOrEmpty(Validator.ValidatedInputDirectory))
      {
        WriteFeedback("Kan thema niet evalueren, omdat er geen geldige input directory is.", true);
      }
      else if (Validator.ValidatedThemaFile == null)
      {
        // The message names both thema file names taken from ThemaFileManager, each passed through
        // Lib.Kootjes.
        WriteFeedback("Kon de thema-files (" + Lib.Kootjes(ThemaFileManager.ThemaDataFileName) + " en " + Lib.Kootjes(ThemaFileManager.ThemaIndexFileName) + ") niet vinden of lezen.", true);
      }
      else if (!Lib.BevatString(Validator.ValidatedThemas, thema))
      {
        WriteFeedback("Thema niet gedefinieerd in de thema-file.", true);
      }
      else
      {
        WriteFeedback("De thema-file in de input directory bevat dit thema.", false);
      }
    }

    private void ThemaInvent_Click(object sender, RoutedEventArgs e)
    {
      Validator.Main.OpenThemaInvent();
    }

    private void Import_Click(object sender, RoutedEventArgs e)
    {
      Validator.Main.CreateThemaFile();
    }

    private void Export_Click(object sender, RoutedEventArgs e)
    {
      Validator.Main.UnpackThemaFile();
    }

    private void Select_Click(object sender, RoutedEventArgs e)
    {
      ScenaWizValidator.EnableTabs(Validator, false);
      // The list is reloaded on every click, so the selector reflects the currently loaded thema
      // file and scenario.
      _themaSelector.InitThemas(Validator.ValidatedThemas);
      _themaSelector.StartSelectie(HandleThemaSelectie);
    }

    private void HandleThemaSelectie()
    {
      // Tabs come back on before the result is read; the text changes only when the selection was
      // not cancelled.
      ScenaWizValidator.EnableTabs(Validator, true);

      if (!_themaSelector.IsCancelled)
      {
        _inputCtrl.Text = _themaSelector.SelectedKey;
      }

      _themaSelector.SluitSelectie();
    }
  }
}
