/*
 * Declares the native entry points of libwebp32.dll, the WebP codec, with the enums that cross
 * that boundary. Callers decode by reading the size with WebPGetInfo and then calling
 * WebPDecodeBGRInto on a buffer they allocate. They encode either in one call with WebPEncodeBGR
 * or WebPEncodeLosslessBGR, or by initialising a config and picture, importing pixels, calling
 * WebPEncode and freeing the picture. Buffers that the library allocates go back through WebPFree.
 * All calls use the Cdecl convention.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;

namespace WebP
{
    /// <summary>
    /// Passed by value as an int, so the declaration order sets the preset number that the native
    /// library receives.
    /// </summary>
    public enum WebPPreset
    {
        kDefault,
        kPicture,
        kPhoto,
        kDrawing,
        kIcon,
        kText
    }

    /// <summary>
    /// Status values from WebPGetFeaturesInternal, numbered from zero in declaration order to match
    /// the native codes.
    /// </summary>
    public enum VP8StatusCode
    {
        VP8_STATUS_OK = 0,
        VP8_STATUS_OUT_OF_MEMORY,
        VP8_STATUS_INVALID_PARAM,
        VP8_STATUS_BITSREAM_ERROR,
        VP8_STATUS_UNSUPPORTED_FEATURE,
        VP8_STATUS_SUSPENDED,
        VP8_STATUS_USER_ABORT,
        VP8_STATUS_NOT_ENOUGH_DATA
    };
    
    [SuppressUnmanagedCodeSecurity]
    internal sealed class UnsafeNativeMethods
    {        
        #region delegates
        /// <summary>
        /// Native writer callback for the encoder: it receives each chunk of encoded bytes together
        /// with the picture being encoded.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int WebPMemoryWrite(
            [In]
            IntPtr data,
            UIntPtr data_size,
            ref WebPPicture picture);
        
        /// <summary>
        /// A static field keeps the delegate reachable for as long as native code may still call
        /// it.
        /// </summary>
        public static WebPMemoryWrite OnCallback;
        #endregion

        #region WebP Methods

        /// <summary>
        /// The native side compares the ABI version argument with its own and returns 0 on a
        /// mismatch, leaving the config unset.
        /// </summary>
        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WebPConfigInitInternal(ref WebPConfig config,
            WebPPreset preset,
            float quality,int WEBP_DECODER_ABI_VERSION);

        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern VP8StatusCode WebPGetFeaturesInternal(
           IntPtr rawWebP,
           UIntPtr data_size,
           ref WebPBitstreamFeatures features,
           int WEBP_DECODER_ABI_VERSION);
        
        /// <summary>
        /// Level picks a lossless speed and size tradeoff and overwrites settings already in the
        /// config.
        /// </summary>
        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WebPConfigLosslessPreset(ref WebPConfig config,
            int level
            );

        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WebPValidateConfig(ref WebPConfig config);

        /// <summary>
        /// Must succeed before a picture is imported or encoded, and is subject to the same ABI
        /// version check as the config.
        /// </summary>
        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WebPPictureInitInternal(ref WebPPicture wpic,int WEBP_DECODER_ABI_VERSION);
        
        /// <summary>
        /// Stride is in bytes per row, at three bytes per pixel, so a 100-pixel-wide row needs at
        /// least 300.
        /// </summary>
        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WebPPictureImportBGR(ref WebPPicture wpic,
            IntPtr bgr,
            int stride);

        /// <summary>
        /// Four bytes per pixel, with the fourth byte ignored, so a 100-pixel row needs a stride of
        /// at least 400.
        /// </summary>
        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WebPPictureImportBGRX(ref WebPPicture wpic,
            IntPtr bgr,
            int stride);

        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WebPEncode(ref WebPConfig config,
                                                        ref WebPPicture picture);

        /// <summary>
        /// Releases the pixel memory that an import allocated inside the picture.
        /// </summary>
        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WebPPictureFree(ref WebPPicture picture);

        /// <summary>
        /// Reads only the header; it returns nonzero when the data is a valid WebP image.
        /// </summary>
        [DllImport("libwebp32.dll",CallingConvention = CallingConvention.Cdecl)]
        public static extern int WebPGetInfo(
            IntPtr data,
            UIntPtr data_size,
            out int width,
            out int height
            );

        /// <summary>
        /// Output size must be at least stride times height; a zero pointer is returned on failure.
        /// </summary>
        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr WebPDecodeBGRInto(
            IntPtr data,
            UIntPtr data_size,
            IntPtr output_buffer,
            UIntPtr output_buffer_size,
            int output_stride);

        /// <summary>
        /// Returns the encoded byte count, or 0 on failure; the output buffer is allocated natively
        /// and must be released with WebPFree.
        /// </summary>
        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern UIntPtr WebPEncodeBGR(
            IntPtr bgr,
            int width,
            int height,
            int stride,
            float quality_factor,
            out IntPtr output
            );

        [DllImport("libwebp32.dll",  CallingConvention = CallingConvention.Cdecl)]
        public static extern UIntPtr WebPEncodeLosslessBGR(
            IntPtr rgb,
            int width,
            int height,
            int stride,
            out IntPtr output
            );

        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WebPFree(IntPtr p);

        [DllImport("libwebp32.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WebPGetDecoderVersion();

        #endregion
    }
}
