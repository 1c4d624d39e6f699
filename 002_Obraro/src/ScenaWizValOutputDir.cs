/*
 * Validates the target directory step: the path must be non-empty, pass Lib.BegintMet against the
 * default output root for the current project code, and exist on disk. The result is passed to the
 * validator, which refreshes the tools when it changes. The create button fills the text field
 * with the path returned by Main.CreateOutputDir, and its label switches between two texts
 * depending on whether a project code is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.IO;

namespace Obraro
{
  public class ScenaWizValOutputDir : ScenaWizValBasis, IWisbaar
  {
    #region _buttons
    private Button _btnCreate;
    private Button _btnExplore;
    #endregion

    /// <summary>
    /// The last directory that passed every check. The same text is accepted again only while
    /// it still lies under the default root and exists on disk.
    /// </summary>
    private string _lastOkDir = string.Empty;

    public ScenaWizValOutputDir(ScenaWizValidator parent, StackPanel container, string propertyName, int index)
        : base(parent, container, propertyName, index)
    {
    }

    public override void Vernietig()
    {
      // Button handlers are detached through DoVerwijderKnop before the base teardown runs.
      _btnCreate = DoVerwijderKnop(_btnCreate, new RoutedEventHandler(OutputDirCreate_Click));
      _btnExplore = DoVerwijderKnop(_btnExplore, new RoutedEventHandler(OutputDirExplore_Click));
      base.Vernietig();
    }

    protected override Grid DoTekenInvoerGrid(StackPanel parent)
    {
      Grid regel33 = CreateRegelGrid(parent, 30, new int[] { 10, 100, -1, 60, 60, 25 });

      DoTekenLabel(regel33, "6. Doel directorie", 1);
      DoTekenInputControl(regel33, 2);
      _btnCreate = DoTekenButton(regel33, "create", new RoutedEventHandler(OutputDirCreate_Click), 3, "Stel de default output directory in.");
      _btnExplore = DoTekenButton(regel33, "explore", new RoutedEventHandler(OutputDirExplore_Click), 4, "Toon de ouput directory in de verkenner.");

      return regel33;
    }

    protected override string ToolTipStap
    {
      get
      {
        return "Definieer de output directorie.";
      }
    }

    public override void EnableControls(bool hasProject)
    {
      base.EnableControls(hasProject);

      bool isOutputRootAssigned = !string.IsNullOrEmpty(Validator.CurProjectCode);
      Lib.Controls.SetEnabled(_btnCreate, hasProject);
      // Explore follows this step's own ValidatieFlag rather than the project state.
      Lib.Controls.SetEnabled(_btnExplore, ValidatieFlag);

      string buttonLabel = isOutputRootAssigned ? "default" : "create";
      SetButtonLabel(_btnCreate, buttonLabel);
    }

    protected override void DoValideer()
    {
      string doelDir = Value;
      string validatedOutputDir = string.Empty;

      // The project code is checked first because the default root is derived from it; without a
      // code none of the other checks can run.
      if (string.IsNullOrEmpty(Validator.CurProjectCode))
      {
        WriteFeedback("Output root nog niet toegewezen. Druk op create.", true);
      }
      else if (string.IsNullOrEmpty(doelDir))
      {
        WriteFeedback("Output directory is verplicht.", true);
      }
      else if (Lib.IsGelijk(doelDir, _lastOkDir)
               && Lib.BegintMet(doelDir, ScenaWizMain.GetDefaultOutputDir(Validator.CurProjectCode))
               && Directory.Exists(doelDir))
      {
        // unchanged
        WriteFeedback("Output directory correct.", false);
        validatedOutputDir = doelDir;
      }
      else if (!Lib.BegintMet(doelDir, ScenaWizMain.GetDefaultOutputDir(Validator.CurProjectCode)))
      {
        WriteFeedback("Output directory is niet gelijk aan (of een subdirectory van): <exe-dir>\\ScenaWizOutput\\<projectcode>", true);
      }
      else if (!Directory.Exists(doelDir))
      {
        WriteFeedback("Output directory bestaat niet.", true);
      }
      else
      {
        WriteFeedback("Output directory correct.", false);
        validatedOutputDir = doelDir;
        _lastOkDir = doelDir;
      }

      // Every failing branch leaves validatedOutputDir empty, so the validator's output directory
      // is cleared whenever any check fails.
      Validator.SetValidatedOutputDir(validatedOutputDir);
    }


    private void OutputDirCreate_Click(object sender, RoutedEventArgs e)
    {
      _inputCtrl.Text = Validator.Main.CreateOutputDir();
    }

    private void OutputDirExplore_Click(object sender, RoutedEventArgs e)
    {
      string outputDir = Validator.ValidatedOutputDirectory;

      if (!string.IsNullOrEmpty(outputDir))
      {
        System.Diagnostics.Process.Start(outputDir);
      }
    }
  }
}
