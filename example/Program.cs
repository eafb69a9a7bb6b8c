// The caller's part: a game that draws text over a loaded image while background music plays.
// Usage: dotnet run --project example -- <image file> <text> <music file>
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using SCSound;
using TalvoDex;

using SoundPlayer player = new SoundPlayer();
player.PlayBackgroundMusic(args[2]);

using DirectXManagedWrapper device = new DirectXManagedWrapper(IntPtr.Zero, 640, 480);
byte[] image = File.ReadAllBytes(args[0]);
GCHandle pinned = GCHandle.Alloc(image, GCHandleType.Pinned);
int texture = device.LoadTexture(pinned.AddrOfPinnedObject(), (uint)image.Length, 0, 0);
pinned.Free();
int target = device.CreateDynamicTexture(256, 256);
int font = device.LoadFont("Arial", 24, 400, 0);

device.BeginScene(Color.CornflowerBlue);
device.DrawString(font, args[1], new Point(10, 10), Color.White);
device.BeginSceneToTexture(target, Color.Black);
device.DrawString(font, args[1], new Point(0, 0), Color.Yellow);
device.EndSceneToTexture();

device.UnloadFont(font);
device.UnloadTexture(target);
device.UnloadTexture(texture);
