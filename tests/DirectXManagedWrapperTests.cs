/*
 * Checks DirectXManagedWrapper by the console lines that the stub device writes. xUnit runs the
 * constructor anew for each test, and it sends Console.Out into a fresh StringWriter, so each test
 * compares only the lines from its own calls. The shared Console collection keeps these tests from
 * running in parallel with the sound tests, which redirect the same global writer.
 */
namespace TalvoDex
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using Xunit;

    [Collection("Console")]
    public class DirectXManagedWrapperTests
    {
        private readonly StringWriter output_ = new StringWriter();

        public DirectXManagedWrapperTests()
        {
            Console.SetOut(output_);
        }

        private string[] Lines()
        {
            // RemoveEmptyEntries drops the empty piece after the final newline, so the result
            // holds only the lines that were written.
            return output_.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void OpensAndDisposesOnce()
        {
            DirectXManagedWrapper wrapper = new DirectXManagedWrapper(IntPtr.Zero, 640, 480);
            wrapper.Dispose();
            // The second Dispose must write nothing, so exactly one Unload line is expected.
            wrapper.Dispose();
            Assert.Equal(new[] { "InitializeDirectX window 0 size 640x480", "Unload" }, Lines());
        }

        [Fact]
        public void FailedInitializationThrows()
        {
            // A height of 0 makes the stub's InitializeDirectX throw, and the constructor must let
            // that exception through.
            Assert.Throws<ArgumentException>(() => new DirectXManagedWrapper(IntPtr.Zero, 640, 0));
        }

        [Fact]
        public void LoadsAndUnloadsTexturesAndFonts()
        {
            using DirectXManagedWrapper wrapper = new DirectXManagedWrapper(IntPtr.Zero, 640, 480);
            IntPtr bytes = Marshal.AllocHGlobal(100);
            int dynamicID = wrapper.CreateDynamicTexture(256, 128);
            int textureID = wrapper.LoadTexture(bytes, 100, 16, 8);
            int fontID = wrapper.LoadFont("Arial", 24, 700, 1);
            Marshal.FreeHGlobal(bytes);
            wrapper.UnloadTexture(textureID);
            wrapper.UnloadFont(fontID);
            // The [1..] slice skips the InitializeDirectX line that was written when the wrapper
            // was built.
            Assert.Equal(new[] {
                $"CreateDynamicTexture {dynamicID} size 256x128",
                $"LoadTexture {textureID} from 100 bytes size 16x8",
                $"LoadFont {fontID} Arial height 24 weight 700 italic 1",
                $"UnloadTexture {textureID}",
                $"UnloadFont {fontID}" }, Lines()[1..]);
            // The stub numbers textures and fonts from one counter, so here they get 1, 2 and 3.
            Assert.NotEqual(dynamicID, textureID);
            Assert.NotEqual(textureID, fontID);
        }

        [Fact]
        public void DrawsOnScreenAndIntoTexture()
        {
            using DirectXManagedWrapper wrapper = new DirectXManagedWrapper(IntPtr.Zero, 640, 480);
            wrapper.BeginScene(Color.FromArgb(255, 10, 20, 30));
            // The non-ASCII text checks that the characters and the length reach the device
            // unchanged, and alpha 128 is passed through as given.
            wrapper.DrawString(7, "Grüße, 世界", new Point(5, 9), Color.FromArgb(128, 1, 2, 3));
            // Texture 4 and font 7 were never loaded, and the stub accepts any ID.
            wrapper.BeginSceneToTexture(4, Color.FromArgb(0, 40, 50, 60));
            // Color.White is ARGB 255,255,255,255, and this draw is reported in texture 4 until
            // EndSceneToTexture.
            wrapper.DrawString(7, "x", new Point(0, 1), Color.White);
            wrapper.EndSceneToTexture();
            Assert.Equal(new[] {
                "BeginScene ARGB 255,10,20,30",
                "DrawString \"Grüße, 世界\" font 7 at 5,9 ARGB 128,1,2,3 on screen",
                "BeginSceneToTexture 4 ARGB 0,40,50,60",
                "DrawString \"x\" font 7 at 0,1 ARGB 255,255,255,255 in texture 4",
                "EndSceneToTexture 4" }, Lines()[1..]);
        }
    }
}
