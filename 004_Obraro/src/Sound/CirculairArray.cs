using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Obraro.Sound
{
    /// <summary>
    /// Houdt voor een geluidsFile de indices van de bijbehorende kanalen bij, zodat die om de beurt
    /// afgespeeld kunnen worden.
    /// </summary>
    public class CirculairArray
    {
        public int CurrentValue { get; private set; }

        private List<int> _values = new List<int>();

        /// <summary>
        /// The current position starts at 0, so the first NextValue returns the second value, or
        /// the first again when there is only one.
        /// </summary>
        public CirculairArray( int value )
        {
            _values.Add( value );
            CurrentValue = 0;
        }

        public void Add( int value )
        {
            _values.Add( value );
            // Setting the position to the count makes the next NextValue wrap to index 0. Example:
            // after three Adds the count is 3, the position becomes 0, and the value returned is
            // _values[0].
            CurrentValue = _values.Count;
        }

        /// <summary>
        /// Geeft de volgende value terug, na de laatste weer de eerste
        /// </summary>
        /// <returns></returns>
        public int NextValue()
        {
            CurrentValue++;
            if ( CurrentValue >= _values.Count )
            {
                CurrentValue = 0;
            }
            return _values[CurrentValue];
        }
    }
}
