namespace JalsaZo.Numbers
{
    /// <summary>
    /// Short form of an amount: below 1,000 the whole number, then K, M, B and T with at most one
    /// decimal, cut rather than rounded (1500 gives "1.5K", 2,000,000 gives "2M").
    /// </summary>
    public static class xShrink
    {
        private static readonly string[] Units = { "", "K", "M", "B", "T" };

        public static string Shrink(this long value)
        {
            int unit = 0;
            long divisor = 1;
            while (unit < Units.Length - 1 && value / divisor >= 1000)
            {
                divisor *= 1000;
                unit++;
            }
            if (unit == 0)
            {
                return value.ToString();
            }
            long tenths = value / (divisor / 10);
            return tenths / 10 + (tenths % 10 == 0 ? "" : "." + tenths % 10) + Units[unit];
        }

        public static string Shrink(this float value)
        {
            return ((long)value).Shrink();
        }
    }
}
