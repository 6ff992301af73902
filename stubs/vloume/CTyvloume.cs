// Stand-in for the depth camera's volume SDK: the camera and its SDK can't be had here. The camera
// is a raw file of 640x480 little-endian 16-bit depths in mm (0 = no depth), named by the
// environment variable TYVOLUME_DEPTH_FILE and read anew for every frame.
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace vloume
{
    public static class CTyvloume
    {
        public const int FrameWidth = 640;
        public const int FrameHeight = 480;

        /// <summary>
        /// The stand-in camera's focal length in pixels: a side of n pixels at depth d mm is
        /// n * d / FocalLength mm long.
        /// </summary>
        public const float FocalLength = 500f;

        private const int OK = (int)TY_STATUS.TY_STATUS_OK;
        private const int ERROR = (int)TY_STATUS.TY_STATUS_ERROR;

        private static readonly Rectangle frameRect = new Rectangle(0, 0, FrameWidth, FrameHeight);
        private static readonly object sync = new object();
        private static string depthFile;
        private static IntPtr buffer = IntPtr.Zero;
        private static ushort[] latest;
        private static int noiseThreshold;
        private static int planeDepthRange;
        private static Rectangle calibrationPlane;
        private static Rectangle safePlane;
        private static float planeDepth;

        public static int TYVolumeSystemInit(bool depthStream, bool colorStream)
        {
            string path = Environment.GetEnvironmentVariable("TYVOLUME_DEPTH_FILE");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return ERROR;
            }
            lock (sync)
            {
                depthFile = path;
                if (buffer == IntPtr.Zero)
                {
                    buffer = Marshal.AllocHGlobal(FrameWidth * FrameHeight * 2);
                }
            }
            return OK;
        }

        public static int TYVolumeSystemDeinit()
        {
            lock (sync)
            {
                Marshal.FreeHGlobal(buffer);
                buffer = IntPtr.Zero;
                latest = null;
                planeDepth = 0;
            }
            return OK;
        }

        public static int TYVolumeSystemGetImage(ref TY_FRAME_DATA frame, int timeout)
        {
            byte[] raw = null;
            try
            {
                raw = File.ReadAllBytes(depthFile);
            }
            catch (Exception)
            {
            }
            lock (sync)
            {
                if (buffer != IntPtr.Zero && raw != null && raw.Length == FrameWidth * FrameHeight * 2)
                {
                    Marshal.Copy(raw, 0, buffer, raw.Length);
                    latest = new ushort[FrameWidth * FrameHeight];
                    Buffer.BlockCopy(raw, 0, latest, 0, raw.Length);

                    frame.validCount = 1;
                    frame.image = new TY_IMAGE_DATA[] { new TY_IMAGE_DATA {
                        componentID = (int)TY_COMPONENT_ID.TY_COMPONENT_DEPTH_CAM,
                        width = FrameWidth, height = FrameHeight, buffer = buffer } };
                    return OK;
                }
            }
            Thread.Sleep(timeout);
            return ERROR;
        }

        public static int TYVolumeSystemWriteProperty(TY_PM_TYPE type, IntPtr value, int size)
        {
            lock (sync)
            {
                switch (type)
                {
                    case TY_PM_TYPE.TY_PM_MIN:
                        noiseThreshold = Marshal.ReadInt32(value);
                        break;
                    case TY_PM_TYPE.TY_PM_INITIALIZW_SAFE_HEIGHT:
                        planeDepthRange = Marshal.ReadInt32(value);
                        break;
                    case TY_PM_TYPE.TY_PM_CALIBRATION_PLANE:
                        calibrationPlane = Marshal.PtrToStructure<Rectangle>(value);
                        break;
                    case TY_PM_TYPE.TY_PM_SAFE_PLANE:
                        safePlane = Marshal.PtrToStructure<Rectangle>(value);
                        break;
                }
            }
            return OK;
        }

        /// <summary>
        /// The reference plane is the mean depth of the valid pixels in the calibration rectangle;
        /// it fails when there are none, or when they differ by more than the plane's depth range.
        /// </summary>
        public static int TYVolumeSystemCalib()
        {
            lock (sync)
            {
                if (latest == null)
                {
                    return ERROR;
                }
                Rectangle r = Rectangle.Intersect(calibrationPlane, frameRect);
                long sum = 0;
                int count = 0, min = int.MaxValue, max = 0;
                for (int y = r.Top; y < r.Bottom; y++)
                {
                    for (int x = r.Left; x < r.Right; x++)
                    {
                        int depth = latest[y * FrameWidth + x];
                        if (depth == 0)
                        {
                            continue;
                        }
                        sum += depth;
                        count++;
                        min = Math.Min(min, depth);
                        max = Math.Max(max, depth);
                    }
                }
                if (count == 0 || max - min > planeDepthRange)
                {
                    return ERROR;
                }
                planeDepth = (float)sum / count;
                return OK;
            }
        }

        /// <summary>
        /// The package is the valid pixels in the safe rectangle at least the noise threshold
        /// nearer than the plane; it is measured by its bounding box at its nearest depth.
        /// </summary>
        public static int TYVolumeSystemGetVolume(ref TYPackageInfo info)
        {
            lock (sync)
            {
                if (planeDepth == 0 || latest == null)
                {
                    return ERROR;
                }
                Rectangle r = Rectangle.Intersect(safePlane, frameRect);
                int x0 = int.MaxValue, y0 = int.MaxValue, x1 = -1, y1 = -1, nearest = int.MaxValue;
                for (int y = r.Top; y < r.Bottom; y++)
                {
                    for (int x = r.Left; x < r.Right; x++)
                    {
                        int depth = latest[y * FrameWidth + x];
                        if (depth == 0 || depth > planeDepth - noiseThreshold)
                        {
                            continue;
                        }
                        x0 = Math.Min(x0, x);
                        y0 = Math.Min(y0, y);
                        x1 = Math.Max(x1, x);
                        y1 = Math.Max(y1, y);
                        nearest = Math.Min(nearest, depth);
                    }
                }
                if (x1 < 0)
                {
                    return ERROR;
                }
                float sideX = (x1 - x0 + 1) * nearest / FocalLength;
                float sideY = (y1 - y0 + 1) * nearest / FocalLength;
                info.sizeX = Math.Max(sideX, sideY);
                info.sizeY = Math.Min(sideX, sideY);
                info.sizeZ = planeDepth - nearest;
                info.pixelPoints = new float[] { x0, y0, x1, y0, x1, y1, x0, y1 };
                return OK;
            }
        }
    }
}
