// Stand-in for the depth camera's volume SDK: the types that FrmMain uses, as it uses them. The
// camera and its SDK can't be had here.
using System;

namespace vloume
{
    public enum TY_STATUS
    {
        TY_STATUS_OK = 0,
        TY_STATUS_ERROR = -1,
    }

    public enum TY_PM_TYPE
    {
        TY_PM_MEDIAN_FILTER,
        TY_PM_MIN,
        TY_PM_DEVIATION,
        TY_PM_WALL_ANGLE,
        TY_PM_INITIALIZW_SAFE_HEIGHT,
        TY_PM_MINIMUM_VOLUME_SIZE,
        TY_PM_CALIBRATION_PLANE,
        TY_PM_SAFE_PLANE,
    }

    public enum TY_COMPONENT_ID
    {
        TY_COMPONENT_DEPTH_CAM = 1,
    }

    /// <summary>
    /// One image of a frame; buffer holds width * height 16-bit depths in mm.
    /// </summary>
    public struct TY_IMAGE_DATA
    {
        public int componentID;
        public int width;
        public int height;
        public IntPtr buffer;
    }

    public struct TY_FRAME_DATA
    {
        public int validCount;
        public TY_IMAGE_DATA[] image;
    }

    /// <summary>
    /// A measured package: sizes in mm, and its four corners as x,y pairs in camera pixels.
    /// </summary>
    public struct TYPackageInfo
    {
        public float sizeX;
        public float sizeY;
        public float sizeZ;
        public float[] pixelPoints;
    }
}
