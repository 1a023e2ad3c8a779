/*
 * Limits how often the app runs without a human check, using two counters: opens per UTC day,
 * persisted through Settings1.Default, and sessions in quick succession, kept only in memory.
 * RecordAppOpen adds to the daily count. EnsureSessionAllowedAsync counts a session and, once
 * either limit is exceeded, awaits owner.EnsureHuman and returns its result.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Voice_Analysis;
using Extensions;

namespace Security
{
    public static class CaptchaGate
    {
        private const int MaxConsecutiveSessions = 3;
        /// <summary>
        /// The test is a strict greater-than, so the fifth open of a day is the first one
        /// challenged.
        /// </summary>
        private const int MaxOpensPerDay = 4;

        private static int _consecutiveSessions = 0;
        private static DateTime _lastSessionUtc = DateTime.MinValue;

        private static DateTime _openDay;     // UTC date
        private static int _opensToday;       // counter for today

        /// <summary>
        /// If the stored values cannot be read, the counter starts today at zero; a stored day
        /// other than today is also reset and saved.
        /// </summary>
        static CaptchaGate()
        {
            try
            {
                _openDay   = Settings1.Default.OpenDate.Date;
                _opensToday = Settings1.Default.OpenCount;
            }
            catch
            {
                _openDay   = DateTime.UtcNow.Date;
                _opensToday = 0;
            }

            // New calendar day → reset
            if (DateTime.UtcNow.Date != _openDay)
            {
                _openDay    = DateTime.UtcNow.Date;
                _opensToday = 0;
                Save();
            }
        }

        public static void RecordAppOpen()
        {
            // Reset at midnight UTC
            if (DateTime.UtcNow.Date != _openDay)
            {
                _openDay    = DateTime.UtcNow.Date;
                _opensToday = 0;
            }

            _opensToday++;
            Save();
        }

        public static async Task<bool> EnsureSessionAllowedAsync(Control owner)
        {
            // This runs before the increment, so after a pause of more than 15 minutes the new
            // session counts as 1.
            ResetIfIdle();
            _consecutiveSessions++;

            bool tooManyOpensToday = _opensToday  > MaxOpensPerDay;
            // Example: sessions at minutes 0, 5, 10 and 14 count 1 to 4, and the fourth exceeds 3,
            // so it is challenged.
            bool tooManyConsecutive  = _consecutiveSessions > MaxConsecutiveSessions;
            if (tooManyOpensToday || tooManyConsecutive)
            {
                bool ok = await owner.EnsureHuman();
                if (ok)
                {
                    // Only this counter is cleared, so while today's opens stay above the limit,
                    // each session is still challenged.
                    _consecutiveSessions = 0;
                    Save();
                }
                return ok;
            }
            return true;
        }

        private static void ResetIfIdle()
        {
            if (DateTime.UtcNow - _lastSessionUtc > TimeSpan.FromMinutes(15))
                _consecutiveSessions = 0;
            _lastSessionUtc = DateTime.UtcNow;
        }

        private static void Save()
        {
            try
            {
                Settings1.Default.OpenDate  = _openDay;
                Settings1.Default.OpenCount = _opensToday;
                Settings1.Default.Save();
            }
            catch { /* ignore */ }
        }
    }
}
