using System;

namespace BKCommon
{
    public static class BKMath
    {
        /// <summary>
        /// Rounds half to even (四舍六入五成双). The double is taken as decimal, which keeps the
        /// number as typed (2.675, where the double holds 2.67499...), so that 2.675 to 2 places
        /// gives 2.68 and 2.665 gives 2.66. A negative places keeps no decimals.
        /// </summary>
        public static double RoundBank(double number, int places)
        {
            if (places < 0)
            {
                places = 0;
            }
            return Convert.ToDouble(decimal.Round(new decimal(number), places, MidpointRounding.ToEven));
        }
    }
}
