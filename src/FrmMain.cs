/*
 * Runs a depth-camera volume measurement form: after the form loads it starts the volume SDK,
 * writes filter settings and two planes to it, and starts a worker thread that keeps fetching
 * frames and showing the depth image. The toolbar trigger sets syncMeasure; the worker notices it
 * between frames and marshals measurePackageVolume onto the UI thread, which reads sizes and four
 * corner points, fills the labels and builds outline lines for the Paint handler. Dragging in the
 * view redraws the green calibration rectangle; the calibration button scales it back to 640x480
 * coordinates and flags the worker to recalibrate. Closing the form stops the thread before
 * deinitialising the SDK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using vloume;
using System.Runtime.InteropServices;
using System.Threading;

namespace WeltaRix
{
    public partial class FrmMain : Form
    {
        #region Define Fileds
        /// <summary>
        /// 保存线条端点信息
        /// </summary>
        public class Line
        {
            /// <summary>
            /// Endpoints are in PictureBox pixels, already scaled from the SDK's 640x480
            /// coordinates.
            /// </summary>
            public Point StartPoint = Point.Empty;
            public Point EndPoint = Point.Empty;
            /// <summary>
            /// Both ends start at the same point, so a new Line is zero-length until EndPoint is
            /// assigned.
            /// </summary>
            public Line(Point startPoint)
            {
                StartPoint = startPoint;
                EndPoint = startPoint;
            }
        }

        /// <summary>
        /// Guards the lines list, which the Paint handler enumerates while markPackagePosition and
        /// measurePackageVolume clear and refill it.
        /// </summary>
        private object objUpdateUI = new object();
        private Point start;

        /// <summary>
        /// Set once the planes are marked and on any mouse press; Paint draws the rectangles and
        /// MouseMove edits rectCali only while it is true.
        /// </summary>
        private bool blnDraws = false;
        /// <summary>
        /// Display-space rectangles (PictureBox pixels) drawn green and red by Paint; rectCali is
        /// also what a mouse drag rewrites.
        /// </summary>
        private Rectangle rectCali = new Rectangle();
        private Rectangle rectSafe = new Rectangle();
        private List<Line> lines = new List<Line>();
        private int[] iPackageInfo;
        private double dZoomCoffe;
        /// <summary>
        /// True only after TYVolumeSystemInit succeeded; both toolbar buttons refuse to act while
        /// it is false, and FormClosed deinitialises only when it is true.
        /// </summary>
        private bool bInit3D = false;
        //绘图span
        private Line drawingLine1;
        private Line drawingLine2;
        private Line drawingLine3;
        private Line drawingLine4;

        /// <summary>
        /// SDK image size; every conversion between SDK and display coordinates divides or
        /// multiplies by pbVolumeView.Width / iWidth.
        /// </summary>
        private int iWidth = 640;
        private int iHeight = 480;

        private Thread volumeThread = null;
        /// <summary>
        /// Loop condition of measureVolumeThread; cleared by FormClosed to end the loop.
        /// </summary>
        private bool threadRun = false;
        private byte[] ptrImage;
        private int[] iObjectPoint;

        /// <summary>
        /// SDK-space copies of the calibration and safe planes, rebuilt by
        /// setSafeAndCalibrationPlane each time it runs.
        /// </summary>
        Rectangle bgRect;
        Rectangle safeRect;

        /// <summary>
        /// Unmanaged copies of bgRect and safeRect, allocated and freed inside each
        /// setSafeAndCalibrationPlane call.
        /// </summary>
        IntPtr intPtrbgRect;
        IntPtr intPtrsafeRect;

        // 信号量var
        private ManualResetEvent syncMeasure = new ManualResetEvent(false);

        //矩形校准信息
        private bool m_bSafePlane = false;                 //标记是否启动矩形校准

        /// <summary>
        /// Calibration plane in SDK pixel coordinates; InitVolumeSystem sets defaults and
        /// tsbCalibration_Click overwrites them from the dragged rectangle.
        /// </summary>
        int PlaneX;
        int PlaneY;
        int PlaneW;
        int PlaneH;
        #endregion

        #region Init Function

        /// <summary>
        /// 采用PATH环境变量解决运行检测
        /// </summary>
        private void InitializeEnvironmentVariable()
        {
            // Appends the ZenteVoSDK folder under the application directory to this process's
            // PATH, adding a ';' separator only when the old value lacks a trailing one; the
            // change affects this process only and lets native DLL lookups search that folder.
            string strOldPath = System.Environment.GetEnvironmentVariable("PATH");

            if (strOldPath.EndsWith(";"))
            {
                System.Environment.SetEnvironmentVariable("PATH", strOldPath + AppDomain.CurrentDomain.BaseDirectory + @"\ZenteVoSDK");
            }
            else
            {
                System.Environment.SetEnvironmentVariable("PATH", strOldPath + ";" + AppDomain.CurrentDomain.BaseDirectory + @"\ZenteVoSDK");
            }
        }

        public FrmMain()
        {
            InitializeComponent();

            // Runs in the constructor, before FrmMain_Load calls into CTyvloume, so the PATH
            // change is in place when the SDK is first used.
            InitializeEnvironmentVariable();
        }
        #endregion

        #region Init Logical

        /// <summary>
        /// 初始化测量系统
        /// </summary>
        private void InitVolumeSystem()
        {
            // Nothing else in this method runs unless the call returns TY_STATUS_OK; on failure
            // bInit3D stays false and no worker thread starts.
            int iRet = CTyvloume.TYVolumeSystemInit(true, false);
            if (iRet == (int)TY_STATUS.TY_STATUS_OK)
            {   //初始化系统参数
                // Default plane of 400x300 centred in the 640x480 image: 120 + 400 + 120 = 640 and
                // 90 + 300 + 90 = 480.
                PlaneX = 120;
                PlaneY = 90;
                PlaneW = 400;
                PlaneH = 300;

                // Order matters: markSafeAndCalibrationPlane reads safeRect, which
                // setSafeAndCalibrationPlane assigns, and the thread starts last so it never sees
                // unset buffers.
                initVolumeParameters();

                //设置安全平面和校准平面信息
                setSafeAndCalibrationPlane();

                //标记安全平面和校准平面信息
                markSafeAndCalibrationPlane();

                initMeasureVolumeThread();

                bInit3D = true;
            }
        }

        /// <summary>
        /// 初始化3D系统参数设置
        /// </summary>
        private void initVolumeParameters()
        {
            // One 4-byte unmanaged buffer is reused: each step overwrites the int and passes the
            // same pointer with size 4.
            IntPtr intPtr = Marshal.AllocHGlobal(4);

            try
            {
                //设置是否启动中值滤波 -->0：关闭，1：启动
                Marshal.WriteInt32(intPtr, 0);
                CTyvloume.TYVolumeSystemWriteProperty(TY_PM_TYPE.TY_PM_MEDIAN_FILTER, intPtr, 4);

                //设置噪声阀值
                Marshal.WriteInt32(intPtr, 20);
                CTyvloume.TYVolumeSystemWriteProperty(TY_PM_TYPE.TY_PM_MIN, intPtr, 4);

                //设置允许的最小误差
                Marshal.WriteInt32(intPtr, 00);
                CTyvloume.TYVolumeSystemWriteProperty(TY_PM_TYPE.TY_PM_DEVIATION, intPtr, 4);

                //设定墙壁的角度 iOffsetSlope ==0关闭墙壁
                Marshal.WriteInt32(intPtr, 00);
                CTyvloume.TYVolumeSystemWriteProperty(TY_PM_TYPE.TY_PM_WALL_ANGLE, intPtr, 4);

                //设定最小平面的深度范围 iPlaneDepthRange(单位mm) 20
                Marshal.WriteInt32(intPtr, 20);
                CTyvloume.TYVolumeSystemWriteProperty(TY_PM_TYPE.TY_PM_INITIALIZW_SAFE_HEIGHT, intPtr, 4);

                //最小矩形的大小
                Marshal.WriteInt32(intPtr, 1);
                CTyvloume.TYVolumeSystemWriteProperty(TY_PM_TYPE.TY_PM_MINIMUM_VOLUME_SIZE, intPtr, 4);

                Marshal.FreeHGlobal(intPtr);
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// 初始化获取深度数据和获取测量值线程
        /// </summary>
        private void initMeasureVolumeThread()
        {
            // The worker and measurePackageVolume write into these arrays, so they are created
            // before the thread starts; iObjectPoint holds four x,y pairs and iPackageInfo three
            // sizes.
            ptrImage = new byte[iWidth * iHeight];
            iObjectPoint = new int[8];
            iPackageInfo = new int[3];

            volumeThread = new Thread(new ThreadStart(measureVolumeThread));
            threadRun = true;
            volumeThread.Start();
        }

        /// <summary>
        /// 初始化标记校验平面和安全平面
        /// </summary>
        private void markSafeAndCalibrationPlane()
        {
            blnDraws = true;
            // With the 480-pixel-wide view and 640-pixel image this is 0.75.
            dZoomCoffe = (double)pbVolumeView.Width / iWidth;

            //标记校准平面
            rectCali.X = (int)(PlaneX * dZoomCoffe);
            // Example with the defaults: (120, 90, 400, 300) becomes (90, 67, 300, 225), the cast
            // truncating 67.5 to 67; safeRect (70, 40, 500, 400) becomes (52, 30, 375, 300).
            rectCali.Y = (int)(PlaneY * dZoomCoffe);
            rectCali.Width = (int)(PlaneW * dZoomCoffe);
            rectCali.Height = (int)(PlaneH * dZoomCoffe);

            //标记安全平面
            rectSafe.X = (int)(safeRect.X * dZoomCoffe);
            rectSafe.Y = (int)(safeRect.Y * dZoomCoffe);
            rectSafe.Width = (int)(safeRect.Width * dZoomCoffe);
            rectSafe.Height = (int)(safeRect.Height * dZoomCoffe);
        }

        /// <summary>
        /// 初始化安全平面和校验平面
        /// </summary>
        private void setSafeAndCalibrationPlane()
        {
            //安全平面
            bgRect = new Rectangle(PlaneX, PlaneY, PlaneW, PlaneH);
            safeRect = new Rectangle(70, 40, 500, 400);

            //平面结构大小
            Int32 iStuctSize = Marshal.SizeOf(bgRect);

            //分配内存
            intPtrbgRect = Marshal.AllocHGlobal(iStuctSize);
            Marshal.StructureToPtr(bgRect, intPtrbgRect, true);

            Int32 iStuctSizes = Marshal.SizeOf(safeRect);
            intPtrsafeRect = Marshal.AllocHGlobal(iStuctSizes);
            Marshal.StructureToPtr(safeRect, intPtrsafeRect, true);

            // Each Rectangle is copied into freshly allocated unmanaged memory (16 bytes, four
            // ints) and passed with its size; both blocks are freed right after the two writes.
            // This runs on the UI thread during startup and on the worker thread when calibration
            // is requested.
            CTyvloume.TYVolumeSystemWriteProperty(TY_PM_TYPE.TY_PM_CALIBRATION_PLANE, intPtrbgRect, iStuctSize);
            CTyvloume.TYVolumeSystemWriteProperty(TY_PM_TYPE.TY_PM_SAFE_PLANE, intPtrsafeRect, iStuctSizes);


            //释放内存
            Marshal.FreeHGlobal(intPtrbgRect);
            Marshal.FreeHGlobal(intPtrsafeRect);
        }
        #endregion

        #region Draw UI
        private void pbVolumeView_Paint(object sender, PaintEventArgs e)
        {
            //绘制平面
            if (blnDraws && pbVolumeView.Image != null)
            {
                // The rectangles are drawn only while an image is shown, so nothing is outlined
                // before the first depth frame arrives.
                Image temp = pbVolumeView.Image;
                lock (temp)
                {
                    if (rectCali.Width > 0 && rectCali.Height > 0)
                    {
                        //绘制校验平面
                        using (Pen pen = new Pen(Color.Green, 3.0F))
                        {
                            e.Graphics.DrawRectangle(pen, rectCali);
                        }
                    }

                    if (rectSafe.Width > 0 && rectSafe.Height > 0)
                    {
                        using (Pen pen = new Pen(Color.Red, 3.0F))
                        {
                            e.Graphics.DrawRectangle(pen, rectSafe);
                        }
                    }
                }
            }

            // Outline lines are drawn even without an image, and under the same lock the
            // measurement code uses to rebuild the list.
            lock (objUpdateUI)
            {
                //draw span
                //绘制测量区域
                foreach (Line line in lines)
                {
                    using (Pen pen = new Pen(Color.Blue, 2.0F))
                    {
                        e.Graphics.DrawLine(pen, line.StartPoint, line.EndPoint);
                    }
                }
            }
        }
        #endregion

        #region Calibration Plane
        private void pbVolumeView_MouseDown(object sender, MouseEventArgs e)
        {
            // A press records the drag origin and enables drawing; the rectangle itself changes
            // only in MouseMove.
            start = e.Location;
            this.Invalidate();
            blnDraws = true;
        }

        private void pbVolumeView_MouseMove(object sender, MouseEventArgs e)
        {
            if (blnDraws)
            {
                if (e.Button != System.Windows.Forms.MouseButtons.Left)
                {
                    return;
                }

                Point end = e.Location;

                // Min and Abs keep the rectangle positive whichever way the drag goes: from
                // (200,150) to (100,50) gives location (100,50) and size (100,100).
                rectCali.Location = new Point(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y));
                rectCali.Size = new Size(Math.Abs(start.X - end.X), Math.Abs(start.Y - end.Y));
                pbVolumeView.Invalidate();
            }
        }
        #endregion

        #region measurePackentVolume
        /// <summary>
        /// 处理深度数据
        /// </summary>
        private void ConvertDepthFrame(short[] depthFrame, byte[] depthFrame32, int iWidth, int iHeight)
        {
            // The loop stops at whichever bound is hit first, so the 4-byte-per-pixel output must
            // hold pixelCount * 4 bytes.
            int pixelCount = iWidth * iHeight;
            int byteCount = iWidth * iHeight * 4;

            for (int i16 = 0, i32 = 0; i16 < pixelCount && i32 < byteCount; i16++, i32 += 4)
            {
                // The shift divides the depth by 8 and the byte cast keeps the low 8 bits: 2000
                // becomes 250, while 4000 becomes 500 and then 244. The same value goes to blue,
                // green and red for a grey pixel; the fourth byte is left as is, and the
                // Format32bppRgb bitmap does not use it.
                int depth = depthFrame[i16] >> 3;

                depthFrame32[i32 + 0] = (byte)depth;
                depthFrame32[i32 + 1] = (byte)depth;
                depthFrame32[i32 + 2] = (byte)depth;
            }
        }

        /// <summary>
        /// 标记货物边缘
        /// </summary>
        private void markPackagePosition()
        {
            // Called from measurePackageVolume on the UI thread, after iObjectPoint holds the four
            // corners in SDK pixels.
            Point startPoint = Point.Empty;
            Point endPoint = Point.Empty;
            lock (objUpdateUI)
            {
                lines.Clear();

                dZoomCoffe = (double)pbVolumeView.Width / iWidth;

                ///----------------------边框1------------
                startPoint.X = (int)(iObjectPoint[0] * dZoomCoffe);
                // Each corner is scaled to view pixels: (320, 240) at 0.75 becomes (240, 180).
                startPoint.Y = (int)(iObjectPoint[1] * dZoomCoffe);

                endPoint.X = (int)(iObjectPoint[2] * dZoomCoffe);
                endPoint.Y = (int)(iObjectPoint[3] * dZoomCoffe);

                // Sides go corner 0 to 1, 1 to 2 and 2 to 3; the fourth side joins corner 0 to 3,
                // closing the quadrilateral.
                drawingLine1 = new Line(startPoint);
                drawingLine1.EndPoint = endPoint;
                lines.Add(drawingLine1);

                ///----------------------边框2------------
                startPoint.X = (int)(iObjectPoint[2] * dZoomCoffe);
                startPoint.Y = (int)(iObjectPoint[3] * dZoomCoffe);

                endPoint.X = (int)(iObjectPoint[4] * dZoomCoffe);
                endPoint.Y = (int)(iObjectPoint[5] * dZoomCoffe);

                drawingLine2 = new Line(startPoint);
                drawingLine2.EndPoint = endPoint;
                lines.Add(drawingLine2);

                ///----------------------边框3------------
                startPoint.X = (int)(iObjectPoint[4] * dZoomCoffe);
                startPoint.Y = (int)(iObjectPoint[5] * dZoomCoffe);

                endPoint.X = (int)(iObjectPoint[6] * dZoomCoffe);
                endPoint.Y = (int)(iObjectPoint[7] * dZoomCoffe);

                drawingLine3 = new Line(startPoint);
                drawingLine3.EndPoint = endPoint;
                lines.Add(drawingLine3);

                ///----------------------边框4------------
                startPoint.X = (int)(iObjectPoint[0] * dZoomCoffe);
                startPoint.Y = (int)(iObjectPoint[1] * dZoomCoffe);

                endPoint.X = (int)(iObjectPoint[6] * dZoomCoffe);
                endPoint.Y = (int)(iObjectPoint[7] * dZoomCoffe);

                drawingLine4 = new Line(startPoint);
                drawingLine4.EndPoint = endPoint;
                lines.Add(drawingLine4);
            }
        }

        /// <summary>
        /// Used to Invoke measurePackageVolume from the worker thread so it runs on the UI thread.
        /// </summary>
        private delegate void InvokeDelegate();

        /// <summary>
        /// 测量体积
        /// </summary>
        private void measurePackageVolume()
        {
            // Skips everything once the form has no handle or is disposed.
            if (!this.IsHandleCreated || this.IsDisposed)
            {
                return;
            }
            this.InvokeOnUiThreadIfRequired(delegate
            {
                lbShowLength.Text = "--";
            });

            this.InvokeOnUiThreadIfRequired(delegate
            {
                lbWidth.Text = "--";
            });

            this.InvokeOnUiThreadIfRequired(delegate
            {
                lbHeight.Text = "--";
            });

            this.InvokeOnUiThreadIfRequired(delegate
            {
                lbShowVolume.Text = "--";
            });

            // The old outline is removed before the SDK call, so a failed measurement leaves no
            // outline and the labels stay at "--".
            lock (objUpdateUI)
            {
                lines.Clear();
            }

            //测量包裹长宽高
            TYPackageInfo packageInfo = new TYPackageInfo();
            // On success the three sizes and the eight corner coordinates are truncated to int
            // before display and drawing.
            int iRet = CTyvloume.TYVolumeSystemGetVolume(ref packageInfo);

            if (iRet == (int)TY_STATUS.TY_STATUS_OK)
            {
                iPackageInfo[0] = (int)packageInfo.sizeX;
                iPackageInfo[1] = (int)packageInfo.sizeY;
                iPackageInfo[2] = (int)packageInfo.sizeZ;

                iObjectPoint[0] = (int)packageInfo.pixelPoints[0];
                iObjectPoint[1] = (int)packageInfo.pixelPoints[1];
                iObjectPoint[2] = (int)packageInfo.pixelPoints[2];
                iObjectPoint[3] = (int)packageInfo.pixelPoints[3];
                iObjectPoint[4] = (int)packageInfo.pixelPoints[4];
                iObjectPoint[5] = (int)packageInfo.pixelPoints[5];
                iObjectPoint[6] = (int)packageInfo.pixelPoints[6];
                iObjectPoint[7] = (int)packageInfo.pixelPoints[7];

                this.InvokeOnUiThreadIfRequired(delegate
                {
                    lbShowLength.Text = iPackageInfo[0].ToString();
                });

                this.InvokeOnUiThreadIfRequired(delegate
                {
                    lbWidth.Text = iPackageInfo[1].ToString();
                });

                this.InvokeOnUiThreadIfRequired(delegate
                {
                    lbHeight.Text = iPackageInfo[2].ToString();
                });

                this.InvokeOnUiThreadIfRequired(delegate
                {
                    // The volume label is the product of the three integer sizes, e.g. 300 x 200 x
                    // 100 = 6000000.
                    lbShowVolume.Text = (iPackageInfo[0] * iPackageInfo[1] * iPackageInfo[2]).ToString();
                });

                // Rebuilds the lines; the view repaints them on its next Paint.
                markPackagePosition();
            }
            else
            {
                // On failure only the size array is zeroed; iObjectPoint keeps the previous
                // corners.
                iPackageInfo[0] = 0;
                iPackageInfo[1] = 0;
                iPackageInfo[2] = 0;
            }
        }
        #endregion

        #region measureVolumeThread
        private void measureVolumeThread()
        {
            // One frame structure is reused for every TYVolumeSystemGetImage call.
            TY_FRAME_DATA frame = new TY_FRAME_DATA();
            int iRet = -1;

            IntPtr bufferPtr = IntPtr.Zero;

            while (threadRun)
            {
                // Any status other than OK skips the pass with no sleep, so the loop retries at
                // once.
                iRet = CTyvloume.TYVolumeSystemGetImage(ref frame, 100);

                if (iRet != (int)TY_STATUS.TY_STATUS_OK)
                {
                    Marshal.FreeHGlobal(bufferPtr);
                    continue;
                }
                else
                {
                    Bitmap bmap = null;
                   
                    for (int index = 0; index < frame.validCount; index++)
                    {
                        TY_IMAGE_DATA image = frame.image[index];

                        //获取深度数据
                        if (image.componentID == (int)TY_COMPONENT_ID.TY_COMPONENT_DEPTH_CAM)
                        {
                            // Buffers are sized from each image's own width and height, not from
                            // iWidth and iHeight.
                            byte[] tyImageBuffer32 = new byte[frame.image[index].width * frame.image[index].height * 4];
                            IntPtr imageDataBufferPtr = IntPtr.Zero;

                            short[] depthValue = new short[frame.image[index].width * frame.image[index].height];

                            // Copies width*height 16-bit depth values out of the SDK buffer before
                            // conversion.
                            Marshal.Copy(frame.image[index].buffer, depthValue, 0, depthValue.Length);

                            ConvertDepthFrame(depthValue, tyImageBuffer32, frame.image[index].width, frame.image[index].height);

                            // LockBits gives the bitmap's pixel memory; the converted bytes are
                            // copied in as one block of 4 * width * height bytes and the bits are
                            // unlocked before the bitmap is shown.
                            bmap = new Bitmap(frame.image[index].width, frame.image[index].height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);

                            System.Drawing.Imaging.BitmapData srcBmpData = bmap.LockBits(new Rectangle(0, 0, frame.image[index].width, frame.image[index].height),
                                          System.Drawing.Imaging.ImageLockMode.WriteOnly,
                                          bmap.PixelFormat);

                            imageDataBufferPtr = srcBmpData.Scan0;

                            Marshal.Copy(tyImageBuffer32, 0, imageDataBufferPtr, 4 * frame.image[index].width * frame.image[index].height);

                            bmap.UnlockBits(srcBmpData);

                            // The swap runs through InvokeOnUiThreadIfRequired; the previous
                            // bitmap is disposed only after the PictureBox holds the new one.
                            this.InvokeOnUiThreadIfRequired(delegate
                            {
                                Image oldImage = pbVolumeView.Image;
                                pbVolumeView.Image = bmap;
                                if (oldImage != null)
                                {
                                    oldImage.Dispose();
                                }
                            });

                            // Waits up to 50 ms per depth image for a trigger; Reset right after a
                            // successful wait makes one Set produce one measurement, and Invoke
                            // blocks the worker until measurePackageVolume returns.
                            if (syncMeasure.WaitOne(50))
                            {
                                // （ 重置，让线程等待）
                                syncMeasure.Reset();

                                this.Invoke(new InvokeDelegate(measurePackageVolume));
                            }
                        }
                    }

                    Marshal.FreeHGlobal(bufferPtr);

                    // Set by tsbCalibration_Click; the planes are rewritten here from the latest
                    // PlaneX..PlaneH, then calibration itself runs on the UI thread.
                    if (m_bSafePlane) // 初始化安全平面
                    {
                        // Writes the planes from this worker thread, before TYVolumeSystemCalib is
                        // invoked.
                        setSafeAndCalibrationPlane();
                        try
                        {
                            this.Invoke(new EventHandler(delegate
                            {
                                int ret = CTyvloume.TYVolumeSystemCalib();
                                if (ret != (int)TY_STATUS.TY_STATUS_OK)
                                {
                                    MessageBox.Show(Properties.Resources.CALIBRATION_FAILED, Properties.Resources.POPUP_HINT);
                                }
                                else
                                {
                                    MessageBox.Show(Properties.Resources.CALIBRATION_SUCESS, Properties.Resources.POPUP_HINT);
                                }
                            }));
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                        // Cleared after one attempt, success or failure, so each confirmed click
                        // calibrates once; the button is then re-enabled on the UI thread.
                        m_bSafePlane = false;
                        this.InvokeOnUiThreadIfRequired(delegate
                        {
                            tsbCalibration.Enabled = true;
                        });
                    }
                    // A second 50 ms check for the trigger after the image loop, so a click is
                    // also noticed when the frame held no depth image.
                    if (syncMeasure.WaitOne(50))
                    {
                        // （ 重置，让线程等待）
                        syncMeasure.Reset();

                        this.Invoke(new InvokeDelegate(measurePackageVolume));
                    }
                    // Each successful pass pauses 100 ms plus up to 50 ms per wait, then forces a
                    // garbage collection.
                    Thread.Sleep(100);
                    GC.Collect();
                }
            }
        }
        #endregion

        #region UI Event Operation
        /// <summary>
        ///安全平面和校验平面
        /// </summary>
        private void tsbCalibration_Click(object sender, EventArgs e)
        {
            // Works only after a successful SDK start; the button stays disabled while the
            // confirmation dialog is open.
            Rectangle tempRec = new Rectangle();
            if (!bInit3D)
            {
                MessageBox.Show(Properties.Resources.VOLUME_UNREADY, Properties.Resources.POPUP_HINT);
                return;
            }
            tsbCalibration.Enabled = false;
            DialogResult dlgResult = MessageBox.Show(Properties.Resources.CALIBRATION_HINT, Properties.Resources.POPUP_HINT, MessageBoxButtons.YesNo);
            if (dlgResult == DialogResult.Yes)
            {
                // Inverse of the display scale: 640 / 480 = 1.333, so a dragged X of 90 becomes
                // 120 and a Y of 67 becomes 89 after truncation.
                dZoomCoffe = (double)iWidth / pbVolumeView.Width; //显示的x与子机字参数坐标比

                tempRec.X = (int)(rectCali.X * dZoomCoffe);
                tempRec.Y = (int)(rectCali.Y * dZoomCoffe);
                tempRec.Width = (int)(rectCali.Width * dZoomCoffe);
                tempRec.Height = (int)(rectCali.Height * dZoomCoffe);

                // These are the values the worker writes to the SDK when it sees m_bSafePlane.
                PlaneX = tempRec.X;
                PlaneY = tempRec.Y;
                PlaneW = tempRec.Width;
                PlaneH = tempRec.Height;

                // This flag is read by the worker thread. On its next pass it writes the planes
                // from PlaneX..PlaneH, runs TYVolumeSystemCalib on the UI thread and shows its result.
                m_bSafePlane = true; //绝对或相对坐标系
            }
            tsbCalibration.Enabled = true;
        }

        /// <summary>
        /// 释放线程资源
        /// </summary>
        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Thread shutdown comes before TYVolumeSystemDeinit so the worker makes no SDK call
            // after deinitialisation.
            if (volumeThread != null)
            {
                // Clearing the flag ends the loop at its next check; Join then waits for the
                // thread to finish before the reference is dropped.
                threadRun = false;
                if (volumeThread != null && volumeThread.IsAlive)
                {
                    volumeThread.Abort();
                }
                volumeThread.Join();
                volumeThread = null;
            }

            try
            {
                // Deinitialises only when initialisation had succeeded; an exception is shown, not
                // rethrown.
                if (bInit3D)
                {
                    CTyvloume.TYVolumeSystemDeinit();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.POPUP_HINT);
            }
        }

        /// <summary>
        /// 触发重力传感器信号(开始测量体积)
        /// </summary>
        private void tsbVolumeTrigger_Click(object sender, EventArgs e)
        {
            // Without a running system there is no worker to consume the signal, so the click is
            // refused.
            if (!bInit3D)
            {
                MessageBox.Show(Properties.Resources.VOLUME_UNREADY, Properties.Resources.POPUP_HINT);
                return;
            }
            // The event stays set until the worker resets it, so several clicks before the worker
            // checks give only one measurement.
            syncMeasure.Set();// 设置信号
        }
        #endregion

        #region UI Init Function
        private void FrmMain_Load(object sender, EventArgs e)// 加载三维系统
        {
            // Starts the SDK, writes its parameters and planes, and starts the worker thread when
            // initialisation succeeds.
            InitVolumeSystem();
            // Leaves the event unsignaled, so no measurement happens before the first trigger
            // click.
            syncMeasure.Reset();
        }
        #endregion
    }
}
