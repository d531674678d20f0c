// Stand-in for Expression Encoder's screen capture, a Windows SDK that no registry serves.
// It grabs no screen and encodes no video: Start() checks the capture rectangle and writes one
// line to the output file holding the rectangle, quality and frame rate it starts with, so a
// caller can see what reached the encoder; the job then only keeps its status.
using System;
using System.Drawing;
using System.IO;

namespace Microsoft.Expression.Encoder.ScreenCapture
{
    public enum RecordStatus { NotStarted, Running, Paused, Stopped }

    public class VideoProfile
    {
        public int Quality { get; set; }
        public int FrameRate { get; set; }
    }

    public class ScreenCaptureJob
    {
        public Rectangle CaptureRectangle { get; set; }
        public string OutputScreenCaptureFileName { get; set; }
        public VideoProfile ScreenCaptureVideoProfile { get; } = new VideoProfile();
        public RecordStatus Status { get; private set; }

        public void Start()
        {
            Rectangle r = CaptureRectangle;
            if (r.Width <= 0 || r.Height <= 0)
            {
                throw new ArgumentException("The capture rectangle has no positive width and height.");
            }
            File.WriteAllText(OutputScreenCaptureFileName,
                $"{r.X},{r.Y} {r.Width}x{r.Height} quality {ScreenCaptureVideoProfile.Quality} frame rate {ScreenCaptureVideoProfile.FrameRate}\n");
            Status = RecordStatus.Running;
        }

        public void Resume() => Status = RecordStatus.Running;

        public void Stop() => Status = RecordStatus.Stopped;
    }
}
