using System;
using System.Globalization;

namespace DaldeVel.Manager.Data
{
    /// <summary>
    /// Time window of a store item, read from the item's "period" text: start and end in local
    /// time joined by '|', as in "2014-12-01 00:00|2014-12-31 23:59". An empty side leaves that
    /// end open.
    /// </summary>
    public class DaldeVelStoreItemPeriod
    {
        private static readonly string[] formats = { "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd" };

        private DateTime start;
        private DateTime end;

        public DaldeVelStoreItemPeriod(string period)
        {
            start = DateTime.MinValue;
            end = DateTime.MaxValue;

            string[] parts = (period ?? string.Empty).Split('|');
            if (parts.Length > 0 && parts[0].Trim().Length > 0)
            {
                start = Parse(parts[0]);
            }
            if (parts.Length > 1 && parts[1].Trim().Length > 0)
            {
                end = Parse(parts[1]);
            }
        }

        /// <summary>
        /// True while now is between start and end, both included.
        /// </summary>
        public bool Actived
        {
            get
            {
                DateTime now = DateTime.Now;
                return now >= start && now <= end;
            }
        }

        private static DateTime Parse(string text)
        {
            return DateTime.ParseExact(text.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
        }
    }
}
