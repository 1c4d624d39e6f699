// Stand-in for the CoreAudioApi library (Windows Core Audio wrapper): the members 006's
// SoundControls call, handed on to NAudio's core-audio classes (NAudio.Wasapi).
namespace CoreAudioApi
{
    public enum EDataFlow { eRender, eCapture, eAll }

    public enum ERole { eConsole, eMultimedia, eCommunications }

    public class MMDeviceEnumerator
    {
        private readonly NAudio.CoreAudioApi.MMDeviceEnumerator _enumerator = new NAudio.CoreAudioApi.MMDeviceEnumerator();

        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            return new MMDevice(_enumerator.GetDefaultAudioEndpoint((NAudio.CoreAudioApi.DataFlow)dataFlow, (NAudio.CoreAudioApi.Role)role));
        }
    }

    public class MMDevice
    {
        public MMDevice(NAudio.CoreAudioApi.MMDevice device)
        {
            AudioEndpointVolume = new AudioEndpointVolume(device.AudioEndpointVolume);
        }

        public AudioEndpointVolume AudioEndpointVolume { get; private set; }
    }

    public class AudioEndpointVolume
    {
        private readonly NAudio.CoreAudioApi.AudioEndpointVolume _volume;

        public AudioEndpointVolume(NAudio.CoreAudioApi.AudioEndpointVolume volume)
        {
            _volume = volume;
        }

        public float MasterVolumeLevelScalar
        {
            get { return _volume.MasterVolumeLevelScalar; }
            set { _volume.MasterVolumeLevelScalar = value; }
        }
    }
}
