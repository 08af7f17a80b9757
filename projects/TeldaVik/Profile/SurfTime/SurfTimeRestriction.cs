/*
 * Holds one day's surf-time rule: an allowance in minutes, an hourly mask of 24 flags and a
 * ten-minute mask of 144 flags, where true means blocked. For JSON, both masks are written as
 * strings of 'X' for blocked and '0' for free, and read back with only 'X' counting as blocked.
 * Copies are built by a round trip through these strings. isIncluded and secondsToEnd read only
 * the hourly mask to decide whether the current hour is free and how long the free stretch lasts.
 */
using System;
using System.Json;
using System.Text;
using System.Windows.Forms;

namespace TeldaVik.Profile.SurfTime
{
    public class SurfTimeRestriction
    {
        /// <summary>
        /// May be Fullweek; SurfTimeRestrictionList expands such an entry into seven per-day
        /// copies.
        /// </summary>
        public Weekday weekday { get; set; }

        public string contingentFormated
        {
            get
            {
                var ts = TimeSpan.FromMinutes(this.contingentInMinutes);
                // Hours include whole days and minutes have two digits: 65 minutes give "1:05",
                // a full day "24:00".
                return string.Format("{0}:{1:00}", (int)ts.TotalHours, ts.Minutes);
            }
            
        }
        /// <summary>
        /// ---XXXXXXXX-----X------X-----  XX=frei, -- nicht
        /// </summary>
        public bool[] FreeBlockList { get; set; }
        /// <summary>
        /// Allowance for the day in minutes, stored in JSON as the string under "contingent".
        /// </summary>
        public int contingentInMinutes;

        /// <summary>
        /// True when the hour of relevantTime is not blocked; minutes and the ten-minute mask are
        /// not consulted.
        /// </summary>
        public bool isIncluded(DateTime relevantTime)
        {
            int h = relevantTime.Hour;
            return !(this.FreeBlockList[h]);
        }

        public JsonObject toJson()
        {
            var o = new JsonObject();
            // Every value is stored as a string; the weekday goes in as its number, so Monday is
            // "1" and Fullweek "10".
            o.Add("weekday", ((int)this.weekday).ToString());
            o.Add("contingent", this.contingentInMinutes.ToString());
            o.Add("freeblock", this.freeBlockToString());
            o.Add("freeblock10m", this.freeBlockToString_10min());

            return o;
        }
        /// <summary>
        /// Nach callback aus TeldaVikTray
        /// </summary>
        /// <param name="contingent"></param>
        /// <param name="weekday"></param>
        /// <param name="freeblock24"></param>
        /// <param name="freeblock10min"></param>
        public void applyFromJpmTr(string contingent, DayOfWeek weekday, string freeblock24, string freeblock10min)
        {
            this.contingentInMinutes = int.Parse(contingent);
            // The cast works because Weekday numbers 0 to 6 match DayOfWeek, Sunday being 0 in
            // both.
            this.weekday = (Weekday)weekday;
            this.stringToFreeBlock(freeblock24);
            this.stringToFreeBlock_10min(freeblock10min);
        }

        public void fromJson(JsonObject o)
        {
            // Contingent and weekday have no fallback, so a missing or non-numeric value throws
            // out of fromJson, while mask errors are caught below.
            this.contingentInMinutes = int.Parse(o["contingent"]);
            this.weekday = (TeldaVik.Profile.SurfTime.Weekday)((int)o["weekday"]);
            // Any failure here, such as a missing key or a string longer than 24, resets both
            // masks to free; the ten-minute mask is then parsed again below, so this order
            // matters.
            try
            {
                // ToString gives JSON text, which keeps the quotes around a string;
                // stringToFreeBlock trims them.
                this.stringToFreeBlock(o["freeblock"].ToString());
            } 
            catch
            {
                // no blocking
                this.makeDefaultBlocking();
            };

            try
            {
                this.stringToFreeBlock_10min(o["freeblock10m"].ToString());
            }
            catch
            {
                // no blocking
                this.stringToFreeBlock_10min(new string('0', 144));
            };
        }
        private string freeBlockToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var blocked in this.FreeBlockList)
            {
                if (blocked == true)
                    sb.Append("X");
                else
                    sb.Append("0");
            }
            return sb.ToString();
        }
        /// <summary>
        /// Fills slots in order, one per character, e.g. "XX0" blocks hours 0 and 1 and frees 2; a
        /// shorter string leaves later slots unchanged, and one longer than 24 throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void stringToFreeBlock(string data)
        {
            // "---XXXX"
            data = data.Trim(new char[] { '"' });

            int j = 0;
            foreach (var ch in data.ToCharArray())
            {
                this.FreeBlockList[j++] = (ch == 'X');
            }
        }

        /// <summary>
        /// Written and read alongside the hourly mask, but no method here uses it to compute time.
        /// </summary>
        public bool[] FreeBlockList_10min { get; set; }

        private string freeBlockToString_10min()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var blocked in this.FreeBlockList_10min)
            {
                if (blocked == true)
                    sb.Append("X");
                else
                    sb.Append("0");
            }
            return sb.ToString();
        }
        private void stringToFreeBlock_10min(string data)
        {
            // "---XXXX"
            data = data.Trim(new char[] { '"' });

            int j = 0;
            foreach (var ch in data.ToCharArray())
            {
                this.FreeBlockList_10min[j++] = (ch == 'X');
            }
        }


        /// <summary>
        /// use for saving
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}", freeBlockToString());
            sb.AppendLine();

            return sb.ToString();
        }

        public SurfTimeRestriction()
        {
            // Fixed sizes: 24 hourly slots and 144 ten-minute slots; the string parsers rely on
            // them.
            this.FreeBlockList = new bool[24];
            this.FreeBlockList_10min = new bool[144];  // 24 * 6 = 144
        }
        /// <summary>
        /// sind freie für alle Tage zu haben
        /// </summary>
        /// <param name="other"></param>
        public SurfTimeRestriction(SurfTimeRestriction other) : this()
        {
            // Rebuilding the masks from strings gives this copy its own arrays, so later changes
            // to other do not affect it.
            this.stringToFreeBlock(other.freeBlockToString());
            this.stringToFreeBlock_10min(other.freeBlockToString_10min());
            this.contingentInMinutes = other.contingentInMinutes;
            this.weekday = other.weekday;
        }

        public SurfTimeRestriction(SurfTimeRestriction other, System.DayOfWeek wd) : this(other)
        {
            // Replaces the copied weekday, which is how a Fullweek rule becomes one entry per day.
            this.weekday = Converter.asWeekday(wd);
        }
        public SurfTimeRestriction(JsonObject o) : this()
        {
            this.fromJson(o);
        }

        /// <summary>
        /// Contingent bis zum "end" der ungeblockten Zone
        /// </summary>
        /// <param name="relevantStartTime"></param>
        /// <returns></returns>
        public int secondsToEnd(DateTime relevantStartTime)
        {
            var secondsFreeblock = 0;
            var hour = relevantStartTime.Hour;

            // wenn Block, keine Zeit
            if (this.FreeBlockList[hour])
                return secondsFreeblock;

            // Minuten => Sekunden
            secondsFreeblock = ((60 - relevantStartTime.Minute) * 60);
            hour++; // noch den Rest
            for (; hour <= 23; hour++)  // immer abwärtskompatibel... sonst können die am Tag vergeben, und in der Nacht surfen...
            {
                if (this.FreeBlockList[hour])
                    break; // block
                secondsFreeblock += 3600;
            }

            return secondsFreeblock;
        }

        internal void makeDefaultBlocking()
        {
            // Twenty-four '0' characters, so no hour is blocked.
            stringToFreeBlock("000000000000000000000000");
            this.stringToFreeBlock_10min(new string('0', 144));
        }
    }
}
