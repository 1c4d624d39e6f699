using System;
using NAudio.CoreAudioApi;
using Obraro;

namespace TormeDex
{
    /// <summary>
    /// The master volume (0 to 100) and mute of the default playback device, through NAudio's
    /// core-audio classes.
    /// </summary>
    public static class VolumeController
    {
        private static AudioEndpointVolume GetEndpointVolume()
        {
            using (var enumerator = new MMDeviceEnumerator())
            {
                return enumerator.GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia).AudioEndpointVolume;
            }
        }

        /// <summary>
        /// Without an audio device this gives -1, which hides the volume controls.
        /// </summary>
        public static float GetMasterVolume()
        {
            try
            {
                return GetEndpointVolume().MasterVolumeLevelScalar * 100;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(932, e);
                return -1;
            }
        }

        public static bool GetMasterVolumeMute()
        {
            try
            {
                return GetEndpointVolume().Mute;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(933, e);
                return false;
            }
        }

        public static void SetMasterVolume(float volume)
        {
            try
            {
                GetEndpointVolume().MasterVolumeLevelScalar = volume / 100;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(934, e);
            }
        }

        public static void SetMasterVolumeMute(bool isMuted)
        {
            try
            {
                GetEndpointVolume().Mute = isMuted;
            }
            catch (Exception e)
            {
                BugReporter.ReportBug(933, e);
            }
        }
    }
}
