/*
 * Tests a lowercased file name against one mask. IsExclusief follows BegintMet("!"), Mask is what
 * StripBegin returns, and a match gives exclusief or inclusief, while no match gives geen.
 */
namespace ObmeVia
{
public class SealMaskCondition  
  {
  public SealMaskCondition(string fullMask)
    {
    IsExclusief = fullMask.BegintMet("!");
    Mask = fullMask.StripBegin("!");
    }
  public bool IsExclusief { get; private set; }
  public string Mask { get; private set;  }

  public enumSealMaskResult Eval(string fileName)
    {
    enumSealMaskResult result;
    var curName = fileName.ToLower();
    var isMatch = PatternMatcher.StrictMatchPattern(Mask, curName);
    if (isMatch)
      {
      result = IsExclusief ? enumSealMaskResult.exclusief : enumSealMaskResult.inclusief;  
      }
    else
      {
      result = enumSealMaskResult.geen; 
      }
    return result; 
    }
  }
}
