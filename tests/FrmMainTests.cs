/*
 * Drives FrmMain end to end against the stub camera, whose depth frames come from a temporary file
 * that each test rewrites. Each test starts the form's message loop on an STA thread of its own.
 * From the test thread it then acts only through Invoke or BeginInvoke: it clicks toolbar buttons,
 * answers the message boxes they open, sends mouse events, reads labels and paints the view into a
 * bitmap. Waits poll the UI thread, since the form's worker takes frames on its own schedule. The
 * constructor writes a frame before Start, and Dispose closes the form and deletes the file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using vloume;
using WeltaRix;
using Xunit;

public sealed class FrmMainTests : IDisposable
{
    /// <summary>
    /// Expected message texts are looked up in the form assembly's resources rather than written
    /// out here.
    /// </summary>
    private static readonly ResourceManager strings = new ResourceManager("WeltaRix.Properties.Resources", typeof(FrmMain).Assembly);
    /// <summary>
    /// Rectangle.Contains leaves out the right and bottom edges, so this covers camera pixels 200
    /// to 449 across and 150 to 299 down: 250 by 150.
    /// </summary>
    private static readonly Rectangle box = new Rectangle(200, 150, 250, 150);
    /// <summary>
    /// GetTempFileName creates the file empty; the constructor then fills it with a whole frame.
    /// </summary>
    private readonly string depthFile = Path.GetTempFileName();
    private FrmMain form;
    private Thread ui;

    public FrmMainTests()
    {
        // The stub's init reads this variable, so it must be set before Start creates the form.
        Environment.SetEnvironmentVariable("TYVOLUME_DEPTH_FILE", depthFile);
        WriteDepth(1000, Rectangle.Empty, 0);
    }

    public void Dispose()
    {
        // A test whose form never started, or whose UI thread already ended, has nothing to close.
        if (ui != null && ui.IsAlive)
        {
            // Close must run on the UI thread; BeginInvoke posts it without waiting, and Join
            // gives the loop up to 10 s to end.
            form.BeginInvoke(new Action(form.Close));
            ui.Join(10000);
        }
        // File.Delete does not throw when the file is already gone, as after the no-camera test.
        File.Delete(depthFile);
    }

    /// <summary>A floor at floorDepth mm, with a package of packageDepth mm over the rectangle.</summary>
    private void WriteDepth(int floorDepth, Rectangle package, int packageDepth)
    {
        byte[] raw = new byte[640 * 480 * 2];
        for (int i = 0; i < 640 * 480; i++)
        {
            // Pixels run row by row, with x = i % 640 and y = i / 640, the order the stub indexes
            // as y * 640 + x.
            int depth = package.Contains(i % 640, i / 640) ? packageDepth : floorDepth;
            // Little-endian, low byte first: 1000 mm is written as 232 then 3.
            raw[2 * i] = (byte)depth;
            raw[2 * i + 1] = (byte)(depth >> 8);
        }
        // The stub rereads the file each frame; a read that fails or comes up short while this
        // writes only loses that frame, because the stub then returns an error.
        File.WriteAllBytes(depthFile, raw);
        // The worker takes a new frame on each pass, which is at most about 250 ms long.
        Thread.Sleep(500);
    }

    /// <summary>Runs FrmMain as Program does, on a thread of its own, until it is shown.</summary>
    private void Start()
    {
        ManualResetEventSlim shown = new ManualResetEventSlim();
        // form is set on the UI thread; the test thread reads it only after the Shown signal
        // below.
        ui = new Thread(() =>
        {
            form = new FrmMain();
            form.Shown += delegate { shown.Set(); };
            Application.Run(form);
        });
        // WinForms controls and Application.Run need a single-threaded apartment.
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        Assert.True(shown.Wait(20000));
    }

    private T OnUi<T>(Func<T> func)
    {
        // Invoke runs func on the UI thread and waits for its result, since controls may only be
        // touched there.
        return (T)form.Invoke(func);
    }

    private void WaitFor(Func<bool> condition)
    {
        // Polls for about 10 s, up to 200 tries 50 ms apart; the last check asserts, so a timeout
        // fails the test.
        for (int i = 0; i < 200 && !OnUi(condition); i++)
        {
            Thread.Sleep(50);
        }
        Assert.True(OnUi(condition));
    }

    private Control Find(string name)
    {
        // Searches all nested controls; a missing name throws here.
        return form.Controls.Find(name, true)[0];
    }

    private void Click(string button)
    {
        // BeginInvoke rather than Invoke: a click that opens a modal message box would not return
        // until the box is answered, and Answer runs on this thread.
        form.BeginInvoke(new Action(() => ((ToolStrip)Find("toolStrip1")).Items[button].PerformClick()));
    }

    /// <summary>Answers the newest message box as its button of that result does, and gives its text.</summary>
    private string Answer(DialogResult result)
    {
        Form messageBox = null;
        // The newest visible form other than the main one with no DialogResult yet is the box
        // still waiting for an answer.
        WaitFor(() => (messageBox = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form && f.Visible && f.DialogResult == DialogResult.None)) != null);
        return OnUi(() =>
        {
            // The text is read from a non-public field; GetField gives null where the runtime's
            // message box has no such field, and this line then throws.
            string text = (string)messageBox.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(messageBox);
            // Setting DialogResult on a modal form closes it and makes ShowDialog return that
            // value.
            messageBox.DialogResult = result;
            return text;
        });
    }

    /// <summary>The view as it is painted: the depth image with the form's overlay on it.</summary>
    private Bitmap Paint()
    {
        return OnUi(() =>
        {
            Control view = Find("pbVolumeView");
            Bitmap bitmap = new Bitmap(view.Width, view.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // OnPaint is protected, so it is called by reflection with a Graphics on the
                // bitmap; the call dispatches to PictureBox's override, which draws the image
                // before the Paint handlers draw over it.
                typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(view, new object[] { new PaintEventArgs(g, view.ClientRectangle) });
            }
            return bitmap;
        });
    }

    /// <summary>Camera pixels to view pixels.</summary>
    private int View(int cameraPixels)
    {
        // Scales by width alone and is used for y too; the cast truncates, so 120 camera pixels in
        // a 500-pixel-wide view give 93.
        return (int)(cameraPixels * (Find("pbVolumeView").Width / 640.0));
    }

    private void Mouse(string method, MouseButtons button, int x, int y)
    {
        // The protected handlers are called directly, so x and y are view pixels and no real
        // pointer is needed.
        OnUi(() => typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Find("pbVolumeView"), new object[] { new MouseEventArgs(button, 1, x, y, 0) }));
    }

    private string[] Labels()
    {
        // The order matches the expected arrays below: length, width, height, volume.
        return OnUi(() => new[] { "lbShowLength", "lbWidth", "lbHeight", "lbShowVolume" }.Select(n => Find(n).Text).ToArray());
    }

    private void Calibrate()
    {
        Click("tsbCalibration");
        // Yes confirms the hint; the success box comes only after the worker has calibrated on a
        // later pass.
        Assert.Equal(strings.GetString("CALIBRATION_HINT"), Answer(DialogResult.Yes));
        // The worker calibrates on its next pass and then says so.
        Assert.Equal(strings.GetString("CALIBRATION_SUCESS"), Answer(DialogResult.OK));
    }

    private void Measure()
    {
        // Cleared first, so a result with the same text as before, such as --, still counts as
        // new.
        OnUi(() => Find("lbShowLength").Text = "");
        Click("tsbVolumeTrigger");
        WaitFor(() => Find("lbShowLength").Text != "");
    }

    [Fact]
    public void StartShowsTheCalibrationAndSafeRectanglesOverTheView()
    {
        Start();
        WaitFor(() => ((PictureBox)Find("pbVolumeView")).Image != null);

        Bitmap view = Paint();
        Assert.Equal(Color.Green.ToArgb(), view.GetPixel(View(120), View(240)).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), view.GetPixel(View(70), View(240)).ToArgb());
    }

    [Fact]
    public void WithoutCameraTheWindowOpensAndBothButtonsAnswerUnready()
    {
        // Without the file the stub's init returns an error, so the form opens with the volume
        // system not ready.
        File.Delete(depthFile);
        Start();

        Click("tsbCalibration");
        Assert.Equal(strings.GetString("VOLUME_UNREADY"), Answer(DialogResult.OK));
        Click("tsbVolumeTrigger");
        Assert.Equal(strings.GetString("VOLUME_UNREADY"), Answer(DialogResult.OK));
    }

    [Fact]
    public void LiveViewShowsDepthAsGreyAndFollowsTheFile()
    {
        Start();
        // The grey of a corner pixel follows the floor depth, so rewriting the file must change
        // the painted view within the poll.
        WaitFor(() => Paint().GetPixel(5, 5).ToArgb() == Color.FromArgb(125, 125, 125).ToArgb());

        WriteDepth(1600, Rectangle.Empty, 0);
        WaitFor(() => Paint().GetPixel(5, 5).ToArgb() == Color.FromArgb(200, 200, 200).ToArgb());
    }

    [Fact]
    public void LeftDragUpAndLeftMovesTheCalibrationRectangle()
    {
        Start();
        WaitFor(() => ((PictureBox)Find("pbVolumeView")).Image != null);

        // A left-button drag from (200,150) to (100,50) moves by -100 on both axes in view pixels;
        // the move with no button after it must not drag any further.
        Mouse("OnMouseDown", MouseButtons.Left, 200, 150);
        Mouse("OnMouseMove", MouseButtons.Left, 100, 50);
        Mouse("OnMouseMove", MouseButtons.None, 300, 300);

        Bitmap view = Paint();
        Assert.Equal(Color.Green.ToArgb(), view.GetPixel(100, 100).ToArgb());
        Assert.Equal(Color.Green.ToArgb(), view.GetPixel(200, 100).ToArgb());
        Assert.NotEqual(Color.Green.ToArgb(), view.GetPixel(View(120), View(240)).ToArgb());
    }

    [Fact]
    public void CalibrationOnARectangleThatIsNotFlatFails()
    {
        // Written before Start, so the first frame already holds the package.
        WriteDepth(1000, box, 800);
        Start();
        WaitFor(() => ((PictureBox)Find("pbVolumeView")).Image != null);

        Click("tsbCalibration");
        Answer(DialogResult.Yes);
        // The stub's calibration fails when valid depths in its rectangle differ by more than the
        // plane depth range; the test expects the 200 mm step between package and floor to do
        // that.
        Assert.Equal(strings.GetString("CALIBRATION_FAILED"), Answer(DialogResult.OK));

        Measure();
        // The stub's failed calibration sets no plane depth, and the stub measures nothing without
        // one, so every label shows dashes.
        Assert.Equal(new[] { "--", "--", "--", "--" }, Labels());
    }

    [Fact]
    public void MeasureShowsThePackageOnlyAfterCalibrationAndReplacesTheLastOne()
    {
        Start();
        WaitFor(() => ((PictureBox)Find("pbVolumeView")).Image != null);
        WriteDepth(1000, box, 800);
        Measure();
        // No calibration has run yet; the stub's plane depth is zero, cleared by
        // TYVolumeSystemDeinit when an earlier form closed, so even a package gives dashes.
        Assert.Equal(new[] { "--", "--", "--", "--" }, Labels());

        WriteDepth(1000, Rectangle.Empty, 0);
        Calibrate();
        Measure();
        // Calibrating on the flat floor gives a 1000 mm plane; nothing is nearer than it by the
        // noise threshold, so the stub finds no pixels and again gives dashes.
        Assert.Equal(new[] { "--", "--", "--", "--" }, Labels());

        WriteDepth(1000, box, 800);
        Measure();
        // From the stub: 250 pixels * 800 mm / 500 = 400, 150 * 800 / 500 = 240, 1000 - 800 = 200,
        // and 400 * 240 * 200 = 19200000.
        Assert.Equal(new[] { "400", "240", "200", "19200000" }, Labels());
        // Checks for the blue outline on the package's left edge, camera x 200.
        Assert.Equal(Color.Blue.ToArgb(), Paint().GetPixel(View(200), View(220)).ToArgb());

        WriteDepth(1000, new Rectangle(100, 100, 100, 50), 900);
        Measure();
        // 100 * 900 / 500 = 180, 50 * 900 / 500 = 90, 1000 - 900 = 100, and 180 * 90 * 100 =
        // 1620000.
        Assert.Equal(new[] { "180", "90", "100", "1620000" }, Labels());
        Assert.Equal(Color.Blue.ToArgb(), Paint().GetPixel(View(100), View(120)).ToArgb());
        // The earlier package's outline must be gone, not drawn beside the new one.
        Assert.NotEqual(Color.Blue.ToArgb(), Paint().GetPixel(View(200), View(220)).ToArgb());
    }

    [Fact]
    public void ClosingStopsTheWorkerAndDeinitialisesTheVolumeSystem()
    {
        Start();
        // The worker is read from a private field so that it can be checked again after closing.
        Thread worker = OnUi(() => (Thread)typeof(FrmMain).GetField("volumeThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
        Assert.True(worker.IsAlive);

        form.BeginInvoke(new Action(form.Close));
        Assert.True(ui.Join(10000));

        Assert.False(worker.IsAlive);
        TY_FRAME_DATA frame = new TY_FRAME_DATA();
        // The stub's deinit has freed and zeroed its buffer, so a frame request now fails, and
        // with a zero timeout it fails at once.
        Assert.NotEqual((int)TY_STATUS.TY_STATUS_OK, CTyvloume.TYVolumeSystemGetImage(ref frame, 0));
    }
}
