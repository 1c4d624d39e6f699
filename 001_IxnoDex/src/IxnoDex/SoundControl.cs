using System;
using NAudio.CoreAudioApi;
using Obraro;

namespace IxnoDex
{
    /// <summary>
    /// The master volume of the default playback device, 0..1, through Windows' core audio.
    /// Enabled is false when there is no audio device.
    /// </summary>
    public class SoundControl
    {
        private readonly MMDevice device;

        public bool Enabled { get; private set; }

        public SoundControl()
        {
            try
            {
                device = new MMDeviceEnumerator().GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
                Enabled = true;
            }
            catch (Exception ex)
            {
                BugReporter.ReportBug(933, ex);
            }
        }

        public float Volume
        {
            get
            {
                try
                {
                    return Enabled ? device.AudioEndpointVolume.MasterVolumeLevelScalar : 0;
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(932, ex);
                    return 0;
                }
            }
            set
            {
                try
                {
                    if (Enabled) device.AudioEndpointVolume.MasterVolumeLevelScalar = Math.Max(0, Math.Min(1, value));
                }
                catch (Exception ex)
                {
                    BugReporter.ReportBug(934, ex);
                }
            }
        }
    }
}
