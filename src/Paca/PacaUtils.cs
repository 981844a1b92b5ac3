// The maker's small helpers.
using System;

namespace Paca.Utils
{
    public static class PacaUtils
    {
        public static long ConvertDateTimeInt(DateTime time)
        {
            // Milliseconds since the Unix epoch, with the fraction dropped; non-UTC times are
            // converted from local time first.
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }
    }
}
