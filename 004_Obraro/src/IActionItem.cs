/*
 * Defines a schedulable action. It is started with a clock fraction and handles scheduler ticks.
 * It signals readiness, completion and closing through events, and links to a next action and
 * function.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;

namespace Obraro
{
    public interface IActionItem
    {
        void StartAction(double klokSecPart);
        void DoTick(object sender, SchedularTickEventArgs e);
        enumMomentOfVervolg VervolgMoment { get; set; }
        void StartVervolg();
        event EventHandler<StartNextEventArgs> ReadyForNextAction;
        event System.EventHandler Completed;
        void Close();
        event System.EventHandler Closed;

        IActionItem NextAction { get;}
        void SetNextAction( IActionItem value );
        fActieVoltooid NextFunctie { get; set; }
    }
}
