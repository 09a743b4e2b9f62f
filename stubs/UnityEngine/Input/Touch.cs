// Stand-in for Unity's UnityEngine.Touch and TouchPhase (engine not available here): one finger on the screen.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }

        /// <summary>
        /// Screen pixels, origin bottom-left.
        /// </summary>
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }
}
