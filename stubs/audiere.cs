// Stand-in for the native audiere sound library and the native module's operator new and delete.
// No sound card is driven: OpenSound reads the file as a wave file through NAudio.Core, and each
// call writes one line to Console.Out, so a run shows what would be heard.
using System;
using System.Runtime.InteropServices;
using NAudio.Wave;

namespace audiere
{
	public struct AudioDevice
	{
	}

	public struct AudioStream
	{
		private bool playing_;
		private bool repeat_;

		public void play()
		{
			playing_ = true;
			Console.WriteLine($"audiere: play (repeat {repeat_})");
		}

		public void stop()
		{
			Console.WriteLine($"audiere: stop (was playing {playing_})");
			playing_ = false;
		}

		public void setRepeat(bool repeat)
		{
			repeat_ = repeat;
			Console.WriteLine($"audiere: setRepeat {repeat}");
		}
	}

	public static unsafe class NativeModule
	{
		public static void* @new(uint size)
		{
			return Marshal.AllocHGlobal((int)size).ToPointer();
		}

		public static void delete(void* memory)
		{
			Marshal.FreeHGlobal((IntPtr)memory);
		}

		// A name and parameters of 0 ask for the default device.
		public static AudioDevice OpenDevice(int name, int parameters)
		{
			Console.WriteLine("audiere: opened default audio device");
			return new AudioDevice();
		}

		// Places the opened device in the memory that @new gave.
		public static AudioDevice* ConstructDevice(AudioDevice* memory, AudioDevice device)
		{
			*memory = device;
			return memory;
		}

		// OpenSound(device, fileName, streaming): null for a file that does not read as sound.
		public static AudioStream* OpenSound(AudioDevice* device, string fileName, bool streaming)
		{
			if (device == null)
			{
				return null;
			}
			try
			{
				using (WaveFileReader reader = new WaveFileReader(fileName))
				{
					Console.WriteLine($"audiere: OpenSound {fileName}: {reader.WaveFormat}, {reader.TotalTime} (streaming {streaming})");
				}
			}
			catch (Exception)
			{
				return null;
			}
			AudioStream* stream = (AudioStream*)@new((uint)sizeof(AudioStream));
			*stream = new AudioStream();
			return stream;
		}
	}
}
