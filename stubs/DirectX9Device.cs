// Stand-in for the native Direct3D 9 renderer (DirectX9Device.cpp) that DirectXManagedWrapper
// wraps. No GPU is driven: each call writes one line to Console.Out with the values it received.
namespace TalvoDex
{
    using System;

    public unsafe struct DirectX9Device
    {
        public void* InitializeDirectX(IntPtr window, float width, float height)
        {
            if (width < 1 || height < 1)
            {
                throw new ArgumentException($"Device creation failed: empty back buffer {width}x{height}");
            }
            lastID_ = 0;
            target_ = 0;
            Console.WriteLine($"InitializeDirectX window {window} size {width}x{height}");
            fixed (DirectX9Device* self = &this)
            {
                return self;
            }
        }

        public void Unload()
        {
            Console.WriteLine("Unload");
        }

        public int CreateDynamicTexture(int width, int height)
        {
            Console.WriteLine($"CreateDynamicTexture {++lastID_} size {width}x{height}");
            return lastID_;
        }

        public int LoadTexture(void* source, uint sourceSize, uint width, uint height)
        {
            Console.WriteLine($"LoadTexture {++lastID_} from {sourceSize} bytes size {width}x{height}");
            return lastID_;
        }

        public void UnloadTexture(int id)
        {
            Console.WriteLine($"UnloadTexture {id}");
        }

        public int LoadFont(char* name, int height, uint weight, int italic)
        {
            Console.WriteLine($"LoadFont {++lastID_} {new string(name)} height {height} weight {weight} italic {italic}");
            return lastID_;
        }

        public void UnloadFont(int id)
        {
            Console.WriteLine($"UnloadFont {id}");
        }

        public void BeginScene(byte a, byte r, byte g, byte b)
        {
            target_ = 0;
            Console.WriteLine($"BeginScene ARGB {a},{r},{g},{b}");
        }

        public void BeginSceneToTexture(int id, byte a, byte r, byte g, byte b)
        {
            target_ = id;
            Console.WriteLine($"BeginSceneToTexture {id} ARGB {a},{r},{g},{b}");
        }

        public void EndSceneToTexture()
        {
            Console.WriteLine($"EndSceneToTexture {target_}");
            target_ = 0;
        }

        public void DrawString(char* text, int length, int fontID, int x, int y, byte a, byte r, byte g, byte b)
        {
            Console.WriteLine($"DrawString \"{new string(text, 0, length)}\" font {fontID} at {x},{y} ARGB {a},{r},{g},{b} "
                + (target_ == 0 ? "on screen" : $"in texture {target_}"));
        }

        private int lastID_;
        private int target_;
    }
}
