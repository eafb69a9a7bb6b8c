/*
 * Plays one streamed, repeating background track on the native audio device, and on teardown frees
 * the track and then the device. Each pointer is set to null after it is deleted, so a second
 * release does nothing.
 */
using audiere;

namespace SCSound
{
	public partial class SoundPlayer
	{
		~SoundPlayer()
		{
			Dispose(false);
		}

		// Plays the file as streamed background music, repeating, in place of any music playing.
		public unsafe void PlayBackgroundMusic(string fileName)
		{
			// The old music is stopped first. If the open fails, the field stays null and nothing
			// plays.
			ReleaseBackgroundMusic();
			backgroundMusic_ = NativeModule.OpenSound(device_, fileName, true);
			if (backgroundMusic_ != null)
			{
				backgroundMusic_->setRepeat(true);
				backgroundMusic_->play();
			}
		}

		private unsafe void ReleaseBackgroundMusic()
		{
			if (backgroundMusic_ != null)
			{
				backgroundMusic_->stop();
				NativeModule.delete(backgroundMusic_);
				backgroundMusic_ = null;
			}
		}

		private void Destroy()
		{
			ReleaseNative();
		}

		private unsafe void ReleaseNative()
		{
			ReleaseBackgroundMusic();
			if (device_ != null)
			{
				NativeModule.delete(device_);
				device_ = null;
			}
		}
	}
}
