// Stand-in for Unity's UnityEngine.Handheld (engine not available here): there is no device to vibrate; the calls are counted.
namespace UnityEngine
{
    public static class Handheld
    {
        /// <summary>
        /// How many times Vibrate was called.
        /// </summary>
        public static int VibrateCount { get; private set; }

        public static void Vibrate()
        {
            VibrateCount++;
        }
    }
}
