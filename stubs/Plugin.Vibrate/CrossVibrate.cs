// Stand-in for Xam.Plugins.Vibrate, which no registry here serves. The vibrator is a device: it
// writes one line to standard output instead of shaking the phone.
using System;

namespace Plugin.Vibrate
{
    public static class CrossVibrate
    {
        public static bool IsSupported => true;

        public static Vibrator Current { get; } = new Vibrator();
    }

    public class Vibrator
    {
        public bool CanVibrate => true;

        public void Vibration(TimeSpan duration)
        {
            Console.WriteLine($"* vibrated for {duration.TotalSeconds} s");
        }
    }
}
