/*
 * Declares read-only channel state plus members to start a Geluid with a callback Action, stop it,
 * and close the channel.
 */
using System;
using System.Windows;

namespace Obraro.Sound
{
	public interface IKanaal
	{
		int Index { get; }
		int FileNr { get; }
		string FilePad { get; }
		bool IsPlaying { get; }
		double LogischeDuur {get;}

		void StartSound(Geluid caller, System.Action callBack);
        void StopSound();
        void StopSound(bool startCallBack);
        void CloseKanaal();
	}
}
