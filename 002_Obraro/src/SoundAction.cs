/*
 * Plays a sound file through a MediaElement added to the given grid. The file is looked up as
 * dirName/soundFileName under the folder of the executing assembly. Playback starts on the first
 * tick. With HerhaalGeluid the sound restarts each time it ends; otherwise its end completes the
 * action. With LogischEinde false, the last tick completes the action instead. Close stops
 * playback and removes the element from its grid.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using TortaRio;

namespace Obraro
{
    public class SoundAction : ActionItem
    {
        private MediaElement _mediaElement;
        public bool HerhaalGeluid = false;
        public bool LogischEinde = true;
        public SoundAction(Grid g, string soundFileName, string dirName)
        {
            // The follow-up moment is tied to the logical end, not the clock duration.
            VervolgMoment = enumMomentOfVervolg.LogischEinde;
            DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath));
            string filePath = Path.Combine(di.ToString(), dirName);
            filePath = Path.Combine(filePath, soundFileName);
            _mediaElement = new MediaElement();
            g.Children.Add(_mediaElement);
            // Manual playback keeps the element from playing on load; ProcessFirstTick calls Play.
            _mediaElement.LoadedBehavior = MediaState.Manual;
            _mediaElement.Source = new Uri(filePath, UriKind.Absolute);
            _mediaElement.Volume = 0.75;
            _mediaElement.Position = new TimeSpan(0, 0, 0, 0, 0);
        }
        public override void StartAction(double klokSecPart)
        {
            if (HerhaalGeluid)
            {
                _mediaElement.MediaEnded += (_, __) =>
                {
                    // The position is reset to zero before Play so each repeat starts from the
                    // beginning.
                    _mediaElement.Position = new TimeSpan(0, 0, 0, 0, 0);
                    _mediaElement.Play();
                };
            }
            else
            {
                _mediaElement.MediaEnded += (_, __) =>
                {
                    OnCompleted();
                };
            }
            base.StartAction(klokSecPart);
        }
        protected override void ProcessFirstTick()
        {
            base.ProcessFirstTick();
            _mediaElement.Play();
        }
        protected override void ProcessLastTick()
        {
            if (!LogischEinde)
            {
                OnCompleted();
            }
        }
        public override void Close()
        {
            if (_mediaElement != null)
            {
                _mediaElement.Stop();
                _mediaElement.Close();

                // Removing the element from its parent grid keeps closed players out of the visual
                // tree.
                if (_mediaElement.Parent is Grid grid)
                {
                    grid.Children.Remove(_mediaElement);
                }
                // Clearing the field makes a second Close skip the media calls.
                _mediaElement = null;
            }
            base.Close();
        }
    }
}
