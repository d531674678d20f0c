/*
 * Tests drive Capture only through its iCapture interface and read back the one line the stub job
 * writes to its output file, so they check which rectangle, quality and frame rate reached the
 * encoder. xUnit builds a new class instance for each test, so each test gets its own temporary
 * folder and its own Capture, and Dispose deletes that folder with its files.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Expression.Encoder.ScreenCapture;
using ScreenCapture;
using Xunit;

public class CaptureTests : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private readonly iCapture capture = new Capture();

    public void Dispose() => Directory.Delete(folder, true);

    private int Status()
    {
        // Starting at -1 keeps a call that leaves the value untouched from passing as NotStarted,
        // which is 0.
        int status = -1;
        capture.GetStatus(ref status);
        return status;
    }

    [Fact]
    public void StartRecRunsWithHighQualityAndLowFrameRateClamped()
    {
        string first = Path.Combine(folder, "first.xesc");
        string second = Path.Combine(folder, "second.xesc");
        int status = -1;
        // Width and height are right minus left and bottom minus top: 740-100=640, 530-50=480;
        // quality 150 is expected to come down to 100 and frame rate 0 up to 1.
        capture.StartRec(100, 50, 740, 530, 150, 0, first, ref status);
        Assert.Equal((int)RecordStatus.Running, status);
        Assert.Equal((int)RecordStatus.Running, Status());
        Assert.Equal("100,50 640x480 quality 100 frame rate 1\n", File.ReadAllText(first));

        // A second start while one is running is expected to report Running and write no file.
        capture.StartRec(0, 0, 10, 10, 50, 30, second, ref status);
        Assert.Equal((int)RecordStatus.Running, status);
        Assert.False(File.Exists(second));
    }

    [Fact]
    public void StopRecStopsAndStartRecStartsAgainWithLowQualityAndHighFrameRateClamped()
    {
        string file = Path.Combine(folder, "again.xesc");
        int status = -1;
        capture.StartRec(0, 0, 10, 10, 50, 30, Path.Combine(folder, "first.xesc"), ref status);
        capture.StopRec();
        Assert.Equal((int)RecordStatus.Stopped, Status());

        // Here quality 0 is expected to rise to 1 and frame rate 100 to drop to 72.
        capture.StartRec(0, 0, 10, 10, 0, 100, file, ref status);
        Assert.Equal((int)RecordStatus.Running, status);
        Assert.Equal("0,0 10x10 quality 1 frame rate 72\n", File.ReadAllText(file));
    }

    [Fact]
    public void StartRecWithRightLessThanLeftGivesTheHResultAndStaysNotStarted()
    {
        int status = -1;
        capture.StartRec(740, 50, 100, 530, 80, 30, Path.Combine(folder, "bad.xesc"), ref status);
        // 100-740 gives a width of -640, so the stub throws ArgumentException; the test expects
        // that exception's HRESULT back in status, with nothing started.
        Assert.Equal(Marshal.GetHRForException(new ArgumentException()), status);
        Assert.Equal((int)RecordStatus.NotStarted, Status());
    }

    [Fact]
    public void BeforeStartRecStatusIsNotStartedAndStopRecDoesNothing()
    {
        Assert.Equal((int)RecordStatus.NotStarted, Status());
        capture.StopRec();
        Assert.Equal((int)RecordStatus.NotStarted, Status());
    }

    [Fact]
    public void TestGives100()
    {
        int value = 0;
        capture.Test(ref value);
        Assert.Equal(100, value);
    }
}
