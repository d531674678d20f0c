// Plays a COM caller's part: left top right bottom quality frameRate outputPath.
using System;
using ScreenCapture;

iCapture capture = new Capture();
int value = 0;
capture.Test(ref value);
Console.WriteLine($"Test {value}");
capture.StartRec(int.Parse(args[0]), int.Parse(args[1]), int.Parse(args[2]), int.Parse(args[3]),
    int.Parse(args[4]), int.Parse(args[5]), args[6], ref value);
Console.WriteLine($"StartRec {value}");
capture.GetStatus(ref value);
Console.WriteLine($"GetStatus {value}");
capture.StopRec();
Console.WriteLine("StopRec");
capture.GetStatus(ref value);
Console.WriteLine($"GetStatus {value}");
