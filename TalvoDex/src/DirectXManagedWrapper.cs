/*
 * Wraps an unmanaged DirectX9Device, held in unmanaged heap memory, behind managed methods that
 * forward each call to it. The constructor sets up the device, and Dispose unloads it and releases
 * its memory. Texture and font loaders return int IDs, which later calls such as UnloadTexture,
 * BeginSceneToTexture, DrawString and UnloadFont take back. Managed strings are copied into
 * temporary unmanaged UTF-16 buffers for each call and freed afterwards.
 */
namespace TalvoDex
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Provides a managed wrapper for DirectX9Device.cpp
    /// </summary>
    public class DirectXManagedWrapper : IDisposable
    {
        /// <summary>
        /// Public constructor for CLR/CLI ease.
        /// </summary>
        public DirectXManagedWrapper(
            IntPtr parentWindowPtr, float width, float height)
        {
            unsafe
            {
                // The raw block is sized for the struct, but no constructor runs on it, so
                // InitializeDirectX is what prepares the device.
                DirectX9Device* pDevice = (DirectX9Device*)Marshal.AllocHGlobal(sizeof(DirectX9Device)).ToPointer();
                bool initialized = false;
                // The flag lets the finally block free the raw block only when InitializeDirectX
                // throws, so a failed construction leaves no unmanaged memory behind.
                try
                {
                    // The pointer that InitializeDirectX returns becomes device_, which Dispose
                    // later unloads and frees.
                    device_ = (DirectX9Device*)pDevice->InitializeDirectX(
                        parentWindowPtr, width, height);
                    initialized = true;
                }
                finally
                {
                    if (!initialized)
                    {
                        Marshal.FreeHGlobal((IntPtr)pDevice);
                    }
                }
            }
        }

        /// <summary>
        /// Unloads and frees the unmanaged device.
        /// </summary>
        private void ReleaseDevice()
        {
            unsafe
            {
                if (device_ != null)
                {
                    // Unload runs before FreeHGlobal because it still reads the struct's contents.
                    device_->Unload();
                    Marshal.FreeHGlobal((IntPtr)device_);
                }
            }
        }

        // Map the unmanaged methods to managed

        public int CreateDynamicTexture(int width, int height)
        {
            unsafe
            {
                return device_->CreateDynamicTexture(width, height);
            }
        }

        public int LoadTexture(IntPtr source, uint sourceSize,
            uint width, uint height)
        {
            unsafe
            {
                // The source pointer is passed through as is, so the caller's buffer must stay
                // valid for the call, with sourceSize giving its length.
                return device_->LoadTexture(source.ToPointer(), sourceSize, width, height);
            }
        }

        public void UnloadTexture(int ID)
        {
            unsafe
            {
                device_->UnloadTexture(ID);
            }
        }

        public int LoadFont(string fontName, int height, uint weight, int italic)
        {
            unsafe
            {
                // "A pointer to a constant, null-terminated string of 16-bit Unicode characters.
                // For ANSI-only    functions, this parameter must be an ANSI char based string."
                // http://msdn.microsoft.com/library/default.asp?url=/library/en-us/directx9_c/Direct3DXCreateFont.asp
                IntPtr memName = Marshal.StringToHGlobalUni(fontName);
                // The returned ID names this font in later DrawString and UnloadFont calls.
                int id = device_->LoadFont(
                    (char*)memName.ToPointer(), height, weight, italic);
                // The UTF-16 copy is needed only for the duration of the device call and is freed
                // once LoadFont returns.
                Marshal.FreeHGlobal(memName);
                return id;
            }
        }

        public void UnloadFont(int ID)
        {
            unsafe
            {
                device_->UnloadFont(ID);
            }
        }

        public void BeginScene(Color color)
        {
            unsafe
            {
                // The Color is split into its byte channels, so Color.Red passes 255, 255, 0, 0
                // for A, R, G, B.
                device_->BeginScene(color.A, color.R, color.G, color.B);
            }
        }

        public void BeginSceneToTexture(int textureID, Color color)
        {
            unsafe
            {
                // textureID is an ID returned by one of the texture methods above.
                device_->BeginSceneToTexture(textureID, color.A, color.R, color.G, color.B);
            }
        }

        public void EndSceneToTexture()
        {
            unsafe
            {
                device_->EndSceneToTexture();
            }
        }

        public void BeginVertices()
        {
        }

        public void DrawString(int fontID, string @string, Point location, Color color)
        {
            unsafe
            {
                // "A pointer to a constant, null-terminated string of 16-bit Unicode characters.
                // For ANSI-only    functions, this parameter must be an ANSI char based string."
                // http://msdn.microsoft.com/library/default.asp?url=/library/en-us/directx9_c/Direct3DXCreateFont.asp
                IntPtr memName = Marshal.StringToHGlobalUni(@string);
                // The character count goes along with the null-terminated copy, so "Hi" passes a
                // length of 2.
                device_->DrawString(
                    (char*)memName.ToPointer(), @string.Length, fontID, location.X, location.Y,
                    color.A, color.R, color.G, color.B);
                Marshal.FreeHGlobal(memName);
            }
        }


        /// <summary>
        /// Only the disposing path releases the device, and setting device_ to null turns any
        /// repeated Dispose into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            unsafe
            {
                if (disposing)
                {
                    if (device_ != null)
                    {
                        device_->Unload();
                        Marshal.FreeHGlobal((IntPtr)device_);
                        device_ = null;
                    }
                }
            }
        }

        /// <summary>
        /// Clean up outstanding DirectX stuff.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The unmanaged device is already released here, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Every mapped method dereferences this pointer directly, so those methods are valid only
        /// between construction and Dispose.
        /// </summary>
        private unsafe DirectX9Device* device_;
    }
}
