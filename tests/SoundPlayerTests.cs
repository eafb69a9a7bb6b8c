/*
 * Drives SoundPlayer against the audiere stub, which needs a readable wave file to open a stream,
 * and compares the trace it writes to Console.Out.
 */
using System;
using System.IO;
using NAudio.Wave;
using Xunit;

namespace SCSound
{
	[Collection("Console")]
	public class SoundPlayerTests
	{
		private readonly StringWriter output_ = new StringWriter();

		public SoundPlayerTests()
		{
			Console.SetOut(output_);
		}

		private static string WaveFile()
		{
			string fileName = Path.GetTempFileName();
			using (WaveFileWriter writer = new WaveFileWriter(fileName, new WaveFormat(8000, 16, 1)))
			{
				// 16000 bytes at 8000 Hz, 16-bit mono is 8000 samples, which is one second and
				// shows as 00:00:01.
				writer.Write(new byte[16000], 0, 16000);
			}
			return fileName;
		}

		[Fact]
		public void PlaysRepeatingMusicAndReleasesOnce()
		{
			string fileName = WaveFile();
			SoundPlayer player = new SoundPlayer();
			player.PlayBackgroundMusic(fileName);
			// The second play stops the first stream before it opens the file again.
			player.PlayBackgroundMusic(fileName);
			player.Dispose();
			player.Dispose();
			// Nothing is written after Dispose, so the expected trace ends with the stop from the
			// first Dispose.
			player.PlayBackgroundMusic(fileName);
			string opened = $"audiere: OpenSound {fileName}: 16 bit PCM: 8000Hz 1 channels, 00:00:01 (streaming True)";
			Assert.Equal(new[] {
				"audiere: opened default audio device",
				opened, "audiere: setRepeat True", "audiere: play (repeat True)",
				"audiere: stop (was playing True)",
				opened, "audiere: setRepeat True", "audiere: play (repeat True)",
				"audiere: stop (was playing True)" },
				output_.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
		}

		[Fact]
		public void PlaysNothingForMissingOrNonSoundFile()
		{
			string notSound = Path.GetTempFileName();
			File.WriteAllText(notSound, "not a wave file");
			using SoundPlayer player = new SoundPlayer();
			player.PlayBackgroundMusic(notSound);
			// Neither a non-wave file nor a missing one writes anything after the device line.
			player.PlayBackgroundMusic(notSound + ".missing");
			Assert.Equal("audiere: opened default audio device" + Environment.NewLine, output_.ToString());
		}
	}
}
