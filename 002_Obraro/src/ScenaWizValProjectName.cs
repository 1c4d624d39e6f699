/*
 * Validates the project name step: a single labelled text field whose value is required to be
 * non-empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Obraro
{
  public class ScenaWizValProjectName : ScenaWizValBasis, IWisbaar
  {
    public ScenaWizValProjectName(ScenaWizValidator parent, StackPanel container, string propertyName, int index)
        : base(parent, container, propertyName, index)
    {
    }

    public override void Vernietig()
    {
      base.Vernietig();
    }

    protected override Grid DoTekenInvoerGrid(StackPanel parent)
    {
      Grid grid = CreateRegelGrid(parent, 30, new int[] { 10, 100, 200, -1 });

      DoTekenLabel(grid, "1. Project naam", 1);
      DoTekenInputControl(grid, 2);

      return grid;
    }

    protected override string ToolTipStap
    {
      get
      {
        return "Geef het project een unieke naam." + Environment.NewLine + "Deze naam wordt gebruikt om het project te kunnen herkennen.";
      }
    }

    public override void EnableControls(bool hasProject)
    {
      base.EnableControls(hasProject);
    }

    protected override void DoValideer()
    {
      string proj = Value;
      // The name is handed to the validator before the empty check, so an empty name is stored
      // too; the validator refreshes the tools only when the stored name changes.
      Validator.SetValidatedProject(proj);

      if (string.IsNullOrEmpty(proj))
      {
        WriteFeedback("De projectnaam is verplicht.", true);
      }
      else
      {
        WriteFeedback("Projectnaam is geaccepteerd.", false);
      }
    }
  }
}
