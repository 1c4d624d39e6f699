/*
 * Defines how a level transition is applied and how a level is built inside a Grid.
 */
using System.Windows.Controls;
using System.Windows;

namespace Obraro
{
    public interface IDefManager
    {
        void DoeOvergang(ILevelConfig level);
        ILevel CreateLevel(Grid parent, ILevelConfig level, TellerManager tellerManager);

    }
}
