/*
 * Validates the source directory step of the wizard: it draws a row with a text field plus select
 * and explore buttons, checks the typed path against the chosen scenario, writes feedback, and
 * publishes the accepted path to the shared validator. DoValideer reads
 * Validator.ValidatedScenario, so the scenario step must be validated earlier in the same pass.
 * Its published result, Validator.ValidatedInputDirectory, in turn enables the explore button here
 * and the thema step's buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.IO;

using WinForms = System.Windows.Forms;

namespace Obraro
{
  public class ScenaWizValInputDir : ScenaWizValBasis, IWisbaar
  {
    #region _buttons
    private Button _btnExplore;
    private Button _btnSelect;
    #endregion

    /// <summary>
    /// Path text seen by the previous DoValideer pass; while the text stays the same, the earlier
    /// result is reused instead of checking the disk again. It is reset to empty whenever there is
    /// no scenario or no text, so the next non-empty value is always checked afresh.
    /// </summary>
    private string _lastInputDir = "";

    public ScenaWizValInputDir(ScenaWizValidator parent, StackPanel container, string propertyName, int index)
        : base(parent, container, propertyName, index)
    {
    }

    public override void Vernietig()
    {
      base.Vernietig();
      _btnExplore = null;
    }

    protected override Grid DoTekenInvoerGrid(StackPanel parent)
    {
      Grid regel31 = CreateRegelGrid(parent, 30, new int[] { 10, 100, -1, 60, 60, 25 });

      DoTekenLabel(regel31, "3. Bron directorie", 1);
      DoTekenInputControl(regel31, 2);
      _btnSelect = DoTekenButton(regel31, "select", new RoutedEventHandler(InputDirSelect_Click), 3, "Selecteer de bron directory.");
      _btnExplore = DoTekenButton(regel31, "explore", new RoutedEventHandler(InputDirExplore_Click), 4, "Toon de huidige bron directory in de verkenner.");

      return regel31;
    }

    protected override string ToolTipStap
    {
      get
      {
        return "Definieer het pad van de directorie met input-bestanden." + Environment.NewLine +
               Environment.NewLine +
               "Deze directory bevat alle data-, configuratie-, tekst- en mediabestanden " + Environment.NewLine +
               "die bij het genereren van de vulling gebruikt worden.";
      }
    }

    public override void EnableControls(bool hasProject)
    {
      base.EnableControls(hasProject);
      // Explore depends on the validated path, not the typed text, so it stays disabled while the
      // text names a missing directory.
      _btnExplore.IsEnabled = !string.IsNullOrEmpty(Validator.ValidatedInputDirectory);
      _btnSelect.IsEnabled = hasProject;
    }

    protected override void DoValideer()
    {
      string inputDir = Value;
      string validatedInput = string.Empty;

      if (Validator.ValidatedScenario != null && !string.IsNullOrEmpty(inputDir))
      {
        // Example: text "D:\in" seen for the first time is checked with Directory.Exists; on the
        // next pass with the same text the value already held by the validator is taken, so a
        // directory that was missing stays rejected until the text changes.
        if (_lastInputDir != inputDir)
        {
          if (Directory.Exists(inputDir))
          {
            validatedInput = inputDir;
          }
          _lastInputDir = inputDir;
        }
        else
        {
          validatedInput = Validator.ValidatedInputDirectory;
        }
      }
      else
      {
        _lastInputDir = "";
      }

      string feedback = string.Empty;
      bool isError = false;

      // Branches are tried in order and the first match wins; whether the scenario needs an input
      // directory decides only whether a missing or nonexistent path counts as an error. Example:
      // a scenario that does not need one, with text naming a missing folder, gets a non-error
      // message that the input is ignored, and an empty path is published.
      if (Validator.ValidatedScenario == null)
      {
        feedback = "Kan input directorie niet evalueren zonder scenario keuze.";
        isError = true;
      }
      else if (!Validator.ValidatedScenario.InputDirNodig && string.IsNullOrEmpty(inputDir))
      {
        feedback = "Input directorie niet vereist.";
        isError = false;
      }
      else if (string.IsNullOrEmpty(inputDir))
      {
        feedback = "Input directorie is verplicht.";
        isError = true;
      }
      else if (Validator.ValidatedScenario.InputDirNodig && string.IsNullOrEmpty(validatedInput))
      {
        feedback = "Input directory is verplicht. Ingevoerde directorie niet gevonden.";
        isError = true;
      }
      else if (!Validator.ValidatedScenario.InputDirNodig && string.IsNullOrEmpty(validatedInput))
      {
        feedback = "Input directorie niet verplicht. Ingevoerde directorie niet gevonden. Invoer wordt genegeerd.";
        isError = false;
      }
      else if (string.IsNullOrEmpty(validatedInput))
      {
        feedback = "Input directorie is verplicht. Ingevoerde directorie niet gevonden.";
        isError = true;
      }
      else if (!Validator.ValidatedScenario.InputDirNodig)
      {
        feedback = "Input directorie niet verplicht. Ingevoerde directory bestaat.";
        isError = false;
      }
      else
      {
        feedback = "Input directorie is verplicht en bestaat.";
        isError = false;
      }

      WriteFeedback(feedback, isError);
      // Called on every pass, even on failure, so an empty string clears the validator's path and
      // the thema data pack built from it.
      Validator.SetValidatedInputDirectory(validatedInput);
    }

    private void InputDirExplore_Click(object sender, RoutedEventArgs e)
    {
      string inputDir = Validator.ValidatedInputDirectory;

      if (!string.IsNullOrEmpty(inputDir))
      {
        System.Diagnostics.Process.Start(inputDir);
      }
    }

    private void InputDirSelect_Click(object sender, RoutedEventArgs e)
    {
      using (var dlg = new WinForms.FolderBrowserDialog())
      {
        dlg.RootFolder = Environment.SpecialFolder.MyComputer;
        // The dialog opens at the currently validated directory; a cancel or a blank selection
        // leaves the text field unchanged.
        dlg.SelectedPath = Validator.ValidatedInputDirectory;
        dlg.Description = "Selecteer input directory.";
        var result = dlg.ShowDialog();

        if (result == WinForms.DialogResult.OK && !string.IsNullOrWhiteSpace(dlg.SelectedPath))
        {
          _inputCtrl.Text = dlg.SelectedPath;
        }
      }
    }
  }
}
