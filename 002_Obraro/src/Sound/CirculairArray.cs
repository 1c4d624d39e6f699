/*
 * Holds a list of integers and hands them out in a repeating cycle through NextValue.
 */
namespace Obraro.Sound
{

  public class CirculairArray
  {

    public int CurrentValue { get; private set; }

    private System.Collections.Generic.List<int> _values = new System.Collections.Generic.List<int>();

    public CirculairArray(int value)
    {
      this._values.Add(value);
      this.CurrentValue = 0;
    }

    public void Add(int value)
    {
      this._values.Add(value);
      // CurrentValue is an index. Setting it to Count makes the next NextValue wrap to 0, so after
      // new CirculairArray(5) and Add(7) the first call returns 5.
      this.CurrentValue = this._values.Count;
    }

    public int NextValue()
    {
      this.CurrentValue = this.CurrentValue + 1;
      if (this.CurrentValue >= this._values.Count)
        this.CurrentValue = 0;

      return this._values[this.CurrentValue];

    }

  }

}
