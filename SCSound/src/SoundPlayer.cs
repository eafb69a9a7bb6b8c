/*
 * Allocates and opens a native audio device when constructed, leaving device_ null if anything
 * fails, and releases it through Destroy or ReleaseNative when disposed.
 */
using System;
using audiere;

namespace SCSound
{
	public partial class SoundPlayer : IDisposable
	{
		private unsafe AudioDevice* device_;
		private unsafe AudioStream* backgroundMusic_;

		public unsafe SoundPlayer()
		{
			try
			{
				// Raw memory is allocated first, then the device is constructed in place within
				// it.
				AudioDevice* memory = (AudioDevice*)NativeModule.@new(4u);
				AudioDevice* device;
				bool constructed = false;
				try
				{
					if (memory != null)
					{
						device = NativeModule.ConstructDevice(memory, NativeModule.OpenDevice(0, 0));
					}
					else
					{
						device = null;
					}
					constructed = true;
				}
				finally
				{
					// If construction throws, the raw block is freed before the outer catch nulls
					// device_.
					if (!constructed)
					{
						NativeModule.delete(memory);
					}
				}
				device_ = device;
			}
			catch (Exception)
			{
				device_ = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Only the disposing path calls Destroy.
			if (disposing)
			{
				Destroy();
			}
			else
			{
				ReleaseNative();
			}
		}
	}
}
