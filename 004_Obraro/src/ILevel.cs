/*
 * Declares a level's lifecycle: setup after creation, activation, begin and end animations that
 * report back through callbacks, removal from its parent Grid and starting, plus its object and
 * pop-up managers.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace Obraro
{
    public interface ILevel
    {
        void PostCreate();
        void Activeer();
        void Deactiveer();
        void StartBeginAnimatie(Action callBack);
        void StartEindAnimatie(Action callBack);
        bool OpruimenIsGestart { get; set; }
        void VernietigLevel(Grid parent);
        void StartLevel();

        VoorwerpManager Voorwerpen { get; }
        PopUpImageManager PopUpManager { get; }
    }
}
