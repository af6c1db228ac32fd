namespace GameLibrary.Axe
{
    /// <summary>
    /// Shared easing types and methods, so that easings and functions need not make their own.
    /// </summary>
    public static class Easings
    {
        public static EasingType In = new In();
        public static EasingType Out = new Out();
        public static EasingType PingPong = new PingPong();

        public static EasingMethod Linear = new Linear();
        public static EasingMethod Back = new Back();
    }
}
