/*
 * WPF canvas for a pad label that records the shift index it was created for.
 */
using System.Windows.Controls;

namespace Obraro
{
    public class InvoerLabel : Canvas
    {
        public int ShiftIndex { get; private set; }
        public InvoerLabel(int shiftIndex)
        {
            ShiftIndex = shiftIndex;
        }
    }
}
