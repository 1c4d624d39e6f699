/*
 * Represents one command-line switch of the form /<letter>=<name>, whose allowed values are the
 * names of an enum type. The current value is kept as a name string. SetCurValue accepts an int
 * that is one of the enum's values, ProcessSwitchText accepts text whose letter and name both
 * match, and anything invalid leaves the stored value unchanged. GetCurValue converts the stored
 * name back into an enum.
 */
using System.Linq;

namespace ObmeVia
{
  public class ToolSwitch
  {
    private string _curValue;
    private System.Type _enumType;

    public string LetterCode { get; private set; }
    
    public ToolSwitch( string letterCode, int defaultValue, System.Type enumType )
    {
      this.LetterCode = letterCode;
      this._enumType = enumType;
      this.SetCurValue(defaultValue);
    }

    public System.Collections.Generic.IEnumerable<string> Opties()
    {
      return System.Enum.GetNames(this._enumType).AsEnumerable();
    }

    public string CurValueText
    {
      get { return this._curValue; }
    }

    public string SwitchText
    {
      get { return "/" + this.LetterCode + "=" + this.CurValueText; }
    }

    public void ProcessSwitchText( string text )
    {
      if ( !string.IsNullOrEmpty(text) && Lib.BegintMet(text, "/") )
      {
        string text2 = Lib.StripBegin(text, "/");
        // Splitting on '=' must give exactly two parts. /m=Fast sets Fast when the letter code is
        // m and Fast is an enum name, while /m=a=b or /m is ignored. The name is stored as typed.
        string[] array = text2.Split(new char[1]
        {
          '='
        });
        if ( array.Length == 2 && Lib.IsGelijk(array[0], this.LetterCode) && this.IsCorrectValue(array[1]) )
        {
          this._curValue = array[1];
        }
      }
    }

    public void SetCurValue( int value )
    {
      if ( this.IsCorrectValue(value) )
      {
        this._curValue = System.Enum.GetName(this._enumType, value);
      }
    }

    public T GetCurValue<T>( T defaultValue ) where T : struct
    {
      return Lib.StringToEnum(this._curValue, defaultValue);
    }

    private bool IsCorrectValue( string valueName )
    {
      bool result = false;
      if ( this._enumType != null )
      {
        string[] names = System.Enum.GetNames(this._enumType);
        result = ((System.Collections.Generic.IEnumerable<string>) names).FirstOrDefault(( string x ) => Lib.IsGelijk(x, valueName)) != null;
      }
      return result;
    }

    private bool IsCorrectValue( int value )
    {
      bool result = false;
      if ( this._enumType != null )
      {
        System.Array values = System.Enum.GetValues(this._enumType);
        // Each enum value is unboxed to int, so the enum must have int as its underlying type.
        foreach ( int num in values )
        {
          result = (result || num == value);
        }
      }
      return result;
    }
  }
}
