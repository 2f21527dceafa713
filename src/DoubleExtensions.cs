namespace MengerSpongeClipping
{
    /// <summary>
    /// Extension methods on double.
    /// </summary>
    public static class DoubleExtensions
    {
        /// <summary>
        /// Wraps an angle that has passed max or min back by whole turns of that bound, so with
        /// (-360, 360) 450 gives 90 and -450 gives -90. Values from min to max stay as they are.
        /// </summary>
        public static double TrigClamp(this double value, double min, double max)
        {
            if (value > max)
                return value % max;
            if (value < min)
                return value % min;
            return value;
        }
    }
}
