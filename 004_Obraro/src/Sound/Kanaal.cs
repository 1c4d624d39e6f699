/*
 * Wraps a MediaElement as one playback channel of a sound file and tracks its own IsPlaying flag
 * and completion callback. StartSound stores the callback and plays from the start. When the media
 * ends or fails, IsPlaying is cleared and the callback runs; StopSound stops with or without it.
 * CloseKanaal detaches the handlers and releases the source.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace Obraro.Sound
{
    public class Kanaal : MediaElement, IKanaal
    {
        public int Index { get; private set; }
        public int FileNr { get; private set; }
        public string FilePad { get; private set; }
        public bool IsPlaying { get; private set; }
        public bool IsDisposing { get; private set; }

        public double VolumeAtStart { get; set; }

        Action _completed;

        public Kanaal( string filePad, int fileNr, int index, double volume )
        {
            IsPlaying = false;
            this.MediaEnded += Kanaal_MediaEnded;
            // Failure is handled like the end, so the callback still runs when a file cannot play.
            this.MediaFailed += Kanaal_MediaEnded;
            this.MediaOpened += Kanaal_MediaOpened;

            // With Manual states, playback happens only through Play and Stop; the volume stays 0
            // until StartSound applies VolumeAtStart.
            this.LoadedBehavior = MediaState.Manual;
            this.UnloadedBehavior = MediaState.Manual;
            this.Volume = 0;

            if ( !string.IsNullOrEmpty( filePad ) )
            { 
                // UriKind.Absolute requires an absolute path; a relative string throws
                // UriFormatException.
                this.Source = new Uri(filePad, UriKind.Absolute);
            }

            VolumeAtStart = volume;

            FilePad = filePad;
            FileNr = fileNr;
            Index = index;
        }

        public void StartSound( Geluid caller, Action callBackCompleted )
        {
            if ( IsPlaying )
            {
                // A channel that is already playing is stopped without its old callback before the
                // new one is stored.
                StopSound();
            }

            if ( !IsDisposing )
            {
                _completed = callBackCompleted;
                this.Position = new TimeSpan( 0, 0, 0, 0, 0 );
                IsPlaying = true;
                Volume = VolumeAtStart;
                Play();
            }
        }

        /// <summary>
        /// Stopt met het afspelen van het kanaal.
        /// </summary>
        public void StopSound()
        {
            StopSound( false );
        }

        /// <summary>
        /// IsPlaying is cleared before the callback runs, and the callback is dropped afterwards so
        /// a later media end cannot call it again.
        /// </summary>
        public void StopSound( bool doCallback )
        {
            IsPlaying = false;
            if ( doCallback && _completed != null )
            {
                _completed();
            }
            _completed = null;
            Stop();
        }

        public double LogischeDuur
        {
            // Returns 0 until the opened media reports a duration.
            get
            {
                double result = 0;
                if ( NaturalDuration.HasTimeSpan )
                {
                    result = NaturalDuration.TimeSpan.TotalSeconds;
                }
                return result;
            }
        }

        /// <summary>
        /// Stopt met het afspelen van het kanaal. Wist event-handlers, om freezen te voorkomen
        /// </summary>
        public void CloseKanaal()
        {
            _completed = null;
            this.MediaEnded -= new RoutedEventHandler( Kanaal_MediaEnded );
            this.MediaFailed -= Kanaal_MediaEnded;
            this.MediaOpened -= Kanaal_MediaOpened;
            StopSound();
            Source = null;
            Lib.Controls.Remove( this );
        }
        /// <summary>
        /// Na het afspelen wordt de callback aangeroepen
        /// </summary>
        public void HandleMediaEnded()
        {
            IsPlaying = false;
            if ( _completed != null )
            {
                _completed();
            }
        }

        private void Kanaal_MediaEnded( object sender, RoutedEventArgs e )
        {
            Kanaal k = sender as Kanaal;
            if ( k != null )
            {
                k.HandleMediaEnded();
            }
        }

        private void Kanaal_MediaOpened( object sender, RoutedEventArgs e )
        {
            MediaElement k = sender as MediaElement;
            if ( k != null )
            {
            }
        }


        // pseudo friend members
        int _aantalKeerGekozen = 0;

        /// <summary>
        /// Selection counter, raised by Kies and set back to 0 here.
        /// </summary>
        public void ResetAantalKeerGekozen()
        {
            _aantalKeerGekozen = 0;
        }

        public int AantalKeerGekozen()
        {
            return _aantalKeerGekozen;
        }

        public void Kies()
        {
            _aantalKeerGekozen++;
        }
    }
}
