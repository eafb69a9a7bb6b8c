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
			ReleaseBackgroundMusic();
			backgroundMusic_ = Module1.OpenSound(device_, fileName, true);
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
				Module1.delete(backgroundMusic_);
				backgroundMusic_ = null;
			}
		}

		private void pf()
		{
			pg();
		}

		private unsafe void pg()
		{
			ReleaseBackgroundMusic();
			if (device_ != null)
			{
				Module1.delete(device_);
				device_ = null;
			}
		}
	}
}
