using System;
using System.Windows;

namespace Obraro.Sound
{
    /// <summary>Object dat geluid kan verzorgen, bijv. het object Kanaal.</summary>
    public interface IKanaal
    {
        /// <summary>
        /// The interface gives Index no setter, so only the implementing class decides how it is
        /// assigned.
        /// </summary>
        int Index { get; }

        /// <summary>Filenummer verwijst naar de afzonderlijke geluidsfile.</summary>
        int FileNr { get; }

        /// <summary>Gedeelte van het pad dat door het kanaal wordt gebruikt (inclusief filenaam en extensie).</summary>
        string FilePad { get; }

        /// <summary>Flag die aangeeft of sound daadwerkelijk speelt.</summary>
        bool IsPlaying { get; }

        /// <summary>Gedrag van afspelen van een sound is soms afwijkend van werkelijk afgespeelde duur. Wielanimatie bijv. </summary>
        double LogischeDuur { get; }

        /// <summary>Bij aanroep wordt het kanaal voorzien van een callback methode,
        /// deze wordt aangeroepen als het geluid uitgespeeld is.</summary>
        void StartSound(Geluid caller, Action callBack);

        /// <summary>Deze methode stopt het geluid.</summary>
        void StopSound();

        /// <summary>Deze methode stopt het geluid; de parameter geeft aan of de callback wordt aangestuurd.</summary>
        void StopSound(bool startCallBack);

        /// <summary>Deze methode sluit de geluidsbronnen af.</summary>
        void CloseKanaal();
    }

    /// <summary>De wijze waarop een geluid wordt afgespeeld.</summary>
    public enum enumGeluidType
    {
        /// <summary>Het geluidsbestand wordt standaard afgespeeld.</summary>
        Standaard = 1,

        /// <summary>Het geluidsbestand wordt opnieuw afgespeeld totdat de aanroeper besluit het te stoppen.</summary>
        Repeat = 2,

        /// <summary>
        /// The values start at 1, so an unassigned enumGeluidType field holds 0, which matches no
        /// member. Code that switches on this type then falls through to its default branch.
        /// </summary>
        Sweep = 3
    }
}
