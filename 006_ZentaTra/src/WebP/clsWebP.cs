using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace WebP
{
    /// <summary>
    /// Decodes WebP images through libwebp (libwebp32.dll; under Mono ZentaTra.exe.config maps it
    /// to libwebp.so.7).
    /// </summary>
    public class clsWebP
    {
        /// <summary>
        /// Decodes to a 24-bit BGR bitmap. Throws when the data is no WebP image.
        /// </summary>
        public Bitmap Decode(byte[] rawWebP)
        {
            // Pinned so the GC cannot move the array while libwebp reads it through ptrData; the
            // finally frees it even when decoding throws.
            GCHandle pinnedWebP = GCHandle.Alloc(rawWebP, GCHandleType.Pinned);
            try
            {
                IntPtr ptrData = pinnedWebP.AddrOfPinnedObject();
                int width, height;
                // WebPGetInfo reads only the header and returns 0 when it is not a valid WebP
                // header.
                if (UnsafeNativeMethods.WebPGetInfo(ptrData, (UIntPtr)rawWebP.Length, out width, out height) == 0)
                    throw new Exception("Bad WebP header");

                // GDI+ keeps Format24bppRgb pixels in memory as B, G, R, which is why the BGR
                // decoder is used.
                Bitmap bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, bmp.PixelFormat);
                // Rows are padded to 4 bytes, so the stride is passed explicitly: width 10 gives
                // 30 pixel bytes, stride 32, and height 5 gives a 160-byte buffer.
                IntPtr result = UnsafeNativeMethods.WebPDecodeBGRInto(ptrData, (UIntPtr)rawWebP.Length, bmpData.Scan0,
                    (UIntPtr)(bmpData.Stride * height), bmpData.Stride);
                // Unlocked before the result check so a failed bitmap is never disposed while
                // still locked.
                bmp.UnlockBits(bmpData);
                // WebPDecodeBGRInto returns NULL when decoding fails.
                if (result == IntPtr.Zero)
                {
                    bmp.Dispose();
                    throw new Exception("Can't decode WebP");
                }
                // The caller owns the returned bitmap and must dispose it.
                return bmp;
            }
            finally
            {
                pinnedWebP.Free();
            }
        }
    }

    /// <summary>
    /// Encoder settings, laid out as libwebp's WebPConfig.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WebPConfig
    {
        /// <summary>
        /// Field order and types must match libwebp's WebPConfig exactly; adding or dropping one
        /// shifts every later field.
        /// </summary>
        public int lossless;
        public float quality;
        public int method;
        public int image_hint;
        public int target_size;
        public float target_PSNR;
        public int segments;
        public int sns_strength;
        public int filter_strength;
        public int filter_sharpness;
        public int filter_type;
        public int autofilter;
        public int alpha_compression;
        public int alpha_filtering;
        public int alpha_quality;
        public int pass;
        public int show_compressed;
        public int preprocessing;
        public int partitions;
        public int partition_limit;
        public int emulate_jpeg_size;
        public int thread_level;
        public int low_memory;
        public int near_lossless;
        public int exact;
        public int use_delta_palette;
        public int use_sharp_yuv;
        public int qmin;
        public int qmax;
    }

    /// <summary>
    /// Picture to encode, laid out as libwebp's WebPPicture; pointers are IntPtr so the layout
    /// holds on 32 and 64 bits.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WebPPicture
    {
        /// <summary>
        /// Field order must match libwebp's WebPPicture exactly, or every later field lands on the
        /// wrong offset.
        /// </summary>
        public int use_argb;
        public int colorspace;
        public int width;
        public int height;
        public IntPtr y;
        public IntPtr u;
        public IntPtr v;
        public int y_stride;
        public int uv_stride;
        public IntPtr a;
        public int a_stride;
        /// <summary>
        /// ByValArray with SizeConst lays these words inline in the struct, as in the C struct's
        /// padding arrays.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] pad1;
        public IntPtr argb;
        public int argb_stride;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] pad2;
        public IntPtr writer;
        public IntPtr custom_ptr;
        public int extra_info_type;
        public IntPtr extra_info;
        public IntPtr stats;
        public int error_code;
        public IntPtr progress_hook;
        public IntPtr user_data;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] pad3;
        public IntPtr pad4;
        public IntPtr pad5;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public uint[] pad6;
        public IntPtr memory_;
        public IntPtr memory_argb_;
        public IntPtr pad7a;
        public IntPtr pad7b;
    }

    /// <summary>
    /// Features read from a bitstream's header, laid out as libwebp's WebPBitstreamFeatures.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WebPBitstreamFeatures
    {
        /// <summary>
        /// Order must match WebPBitstreamFeatures; pad keeps the struct at the size libwebp writes.
        /// </summary>
        public int width;
        public int height;
        public int has_alpha;
        public int has_animation;
        public int format;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public uint[] pad;
    }
}
