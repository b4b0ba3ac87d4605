namespace PMath
{
    /// <summary>
    /// Easing functions for the TimeLine changers: (from, to, rate 0..1) -> value.
    /// </summary>
    public static class NTweener
    {
        public delegate float TweenerFunc(float from, float to, float rate);

        public static float linear(float from, float to, float rate)
        {
            return from + (to - from) * rate;
        }
    }
}
