/*
 * Plays a sound file as a scheduled action through a MediaElement placed in a given Grid. Playback
 * starts on the first processed tick. The action completes when the sound ends, or at the last
 * tick if LogischEinde is false; a repeating sound restarts itself instead of completing when it
 * ends. Close stops the media and takes the element out of its grid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Obraro
{
    public class SoundAction : ActionItem
    {
        public bool HerhaalGeluid = false;
        public bool LogischEinde = true; // voltooid na logische start/stop sequence (eg 1 keer afspelen)

        private MediaElement _mediaElement;

        public SoundAction(Grid g, string soundFileName, string dirName)
        {
            VervolgMoment = enumMomentOfVervolg.LogischEinde;

            // The file path is the directory of the executing assembly, then dirName, then
            // soundFileName.
            string path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            string subdir = Path.Combine(path, dirName);
            subdir = Path.Combine(subdir, soundFileName);

            _mediaElement = new MediaElement();
            // The element is added to the grid and set to manual loading, so nothing plays until
            // Play is called in ProcessFirstTick.
            g.Children.Add(_mediaElement);
            _mediaElement.LoadedBehavior = MediaState.Manual;
            _mediaElement.Source = new Uri(subdir, UriKind.Absolute);
            _mediaElement.Volume = 0.75;
            _mediaElement.Position = new TimeSpan(0, 0, 0, 0, 0);
        }

        public override void StartAction(double klokSecPart)
        {
            // With HerhaalGeluid set, the media end rewinds to 0 and plays again, so reaching the
            // end never completes the action.
            if (HerhaalGeluid)
            {
                _mediaElement.MediaEnded += (a, e) =>
                {
                    _mediaElement.Position = new TimeSpan(0, 0, 0, 0, 0);
                    _mediaElement.Play();
                };
            }
            else
            {
                _mediaElement.MediaEnded += (a, e) =>
                    {
                        this.OnCompleted();
                    };
            }
            base.StartAction(klokSecPart);
        }
        protected override void ProcessFirstTick()
        {
            base.ProcessFirstTick();
            _mediaElement.Play();
        }

        /// <summary>
        /// Only when LogischEinde is false does the last tick complete the action; otherwise
        /// completion waits for MediaEnded.
        /// </summary>
        protected override void ProcessLastTick()
        {
            if (!LogischEinde)
            {
                this.OnCompleted();
            }
        }

        public override void Close()
        {
            if (_mediaElement != null)
            {
                _mediaElement.Stop();
                _mediaElement.Close();

                var grid = _mediaElement.Parent as Grid;
                if (grid != null)
                {
                    grid.Children.Remove(_mediaElement);
                }

                // Nulling the element makes a second Close skip the media cleanup.
                _mediaElement = null;
            }

            base.Close();
        }
    }
}
