/*
 * Exposes screen recording to COM callers through the iCapture interface, with Capture wrapping a
 * single ScreenCaptureJob that is created lazily on the first StartRec call and kept in a field.
 * Results go back through ref int parameters rather than return values. Success reports the job's
 * RecordStatus as an integer. Failures report the HRESULT of the caught exception.
 */
using System;

namespace ScreenCapture
{
    using System.Drawing;
    using System.Runtime.InteropServices;
    using Microsoft.Expression.Encoder.ScreenCapture;

    /// <summary>
    /// The fixed GUID and DispIds give COM clients a stable identity and dispatch numbers for each
    /// method.
    /// </summary>
    [Guid("DE424B2F-E9B9-4816-ACDA-944B224A0CDF")]
    public interface iCapture
    {
        [DispId(1)]
        void StartRec(int iLeft, int iTop, int iRight, int iBottom, int iQuality, int iFrameRate, string strOutputPath, ref int iRecStatus);   
        [DispId(2)]
        void StopRec();
        [DispId(3)]
        void GetStatus(ref int iStatus);
        [DispId(4)]
        void Test(ref int iRel);
    }

    /// <summary>
    /// ClassInterfaceType.None means COM clients reach this class only through iCapture.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), Guid("3DD9BD57-74CE-4021-89E9-2002F236603C")]  
	public class Capture : iCapture
	{
        public const int CREATE_ENCODER_FAILED          = 5;

        /// <summary>
        /// Null until StartRec first builds it, and reused by every later call.
        /// </summary>
        private ScreenCaptureJob ScrCapJob;

        public void StartRec(int iLeft, int iTop, int iRight, int iBottom, int iQuality, int iFrameRate, string strOutputPath, ref int iRecStatus)
        {
            if (ScrCapJob is null)
            {
                iRecStatus = CREATE_ENCODER_FAILED;
                try
                {
                    ScrCapJob = new ScreenCaptureJob();
                }
                catch (Exception e)
                {
                    iRecStatus = Marshal.GetHRForException(e);
                    return;
                }
            }

            // Converts corner coordinates to a width and height, so left 100 and right 740 give a
            // width of 640.
            ScrCapJob.CaptureRectangle = new Rectangle(iLeft, iTop, iRight - iLeft, iBottom - iTop);
            ScrCapJob.OutputScreenCaptureFileName = strOutputPath;

            // Clamps quality to 1..100, so 150 becomes 100 and 0 becomes 1.
            if (iQuality <= 0 )
            {
                iQuality = 1;
            }
            else if (iQuality > 100)
            {
                iQuality = 100;
            }

            // Clamps frame rate to 1..72.
            if (iFrameRate <= 0)
            {
                iFrameRate = 1;
            }
            else if (iFrameRate > 72)
            {
                iFrameRate = 72;
            }

            ScrCapJob.ScreenCaptureVideoProfile.Quality = iQuality;
            ScrCapJob.ScreenCaptureVideoProfile.FrameRate = iFrameRate;
            // A job that is already running is neither started nor resumed; it only gets the new
            // settings and reports its current status.
            if (ScrCapJob.Status == RecordStatus.NotStarted || ScrCapJob.Status == RecordStatus.Stopped)
            {
                try
                {
                    ScrCapJob.Start();
                }
                catch (Exception e)
                {
                    iRecStatus = Marshal.GetHRForException(e);
                    return;
                }
            }
            else if (ScrCapJob.Status == RecordStatus.Paused)
            {
                try
                {
                    ScrCapJob.Resume();
                }                
                catch (Exception e)
                {
                    iRecStatus = Marshal.GetHRForException(e);
                    return;
                }
            }

            iRecStatus = (int)ScrCapJob.Status;
        }

        public void StopRec()
        {
            // Does nothing if StartRec has not yet created a job.
            if (ScrCapJob is null)
            {
                return;
            }

            if (ScrCapJob.Status == RecordStatus.Running || ScrCapJob.Status == RecordStatus.Paused)
            {
                ScrCapJob.Stop();
            }            
        }

        public void GetStatus(ref int iStatus)
        {
            if (ScrCapJob is null)
            {
                // Reports NotStarted while no job exists yet.
                iStatus = (int)RecordStatus.NotStarted;
                return;
            }
            iStatus = (int)ScrCapJob.Status;
        }

        public void Test(ref int iRel)
        {
            // Returns a fixed 100 whatever the recording state.
            iRel = 100;
        }
	}
}
