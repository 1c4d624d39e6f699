/*
 * Binds a level-end definition to one counter ID and decides whether play goes on when that
 * counter changes. IsContinue returns false once the value meets the definition's condition: with
 * GroterOfGelijk and GrensWaarde 10, the value 10 stops play. Other counter IDs or comparers keep
 * play going. After Vernietig clears the definition, IsContinue must not be called with the
 * matching ID.
 */
using Microsoft.Surface;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Surface.Presentation.Input;
using Microsoft.Surface.Presentation.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Obraro
{
  public class LevelEinde : IWisbaar
  {
    public DefLevelEinde Definition { get; private set; }
    public string TellerID { get; private set; }
    public LevelEinde(DefLevelEinde defEinde, string tellerID)
    {
      this.Definition = defEinde;
      this.TellerID = tellerID;
    }

    public void Vernietig()
    {
      this.Definition = null;
    }

    public bool IsContinue(string id, int value)
    {
      bool result = true;
      if (id == TellerID)
      {
        if (this.Definition.Vergelijker == enumEindeVergelijker.GroterOfGelijk)
        {
          result = value < this.Definition.GrensWaarde;
        }
        else if (this.Definition.Vergelijker == enumEindeVergelijker.Gelijk)
        {
          result = value != this.Definition.GrensWaarde;
        }
        else if (this.Definition.Vergelijker == enumEindeVergelijker.KleinerOfGelijk)
        {
          result = value > this.Definition.GrensWaarde;
        }
      }
      return result;
    }
  }
}
