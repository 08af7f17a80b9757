/*
 * Describes a clock-time window with start and end DateTimes, or a zero form that contains
 * nothing. It serializes to JSON as hour:minute strings or as a zero marker. Converter casts
 * between DayOfWeek and Weekday by numeric value and maps Weekday.Fullweek to Sunday.
 */
using System;
using System.Json;
using System.Runtime.CompilerServices;

namespace TeldaVik.Profile.SurfTime
{
    public class TimeRange
    {
        public DateTime start;
        public DateTime end;
        /// <summary>
        /// Marks the empty range: isIncluded then returns false whatever start and end hold.
        /// </summary>
        public bool isZero;

        public static TimeRange Zero
        {
            get
            {
                TimeRange ret = new TimeRange();
                ret.isZero = true;
                return ret;
            }
        }

        public TimeRange(TimeRange other)
        {
            this.start = other.start;
            this.end = other.end;
            this.isZero = other.isZero;
        }

        public TimeRange()
            : base()
        {

        }

        public TimeRange(string startStr, string endStr)
        {
            this.start = DateTime.Parse(startStr);
            this.end = DateTime.Parse(endStr);
        }

        public TimeRange(JsonObject o)
            :this()
        {
            fromJson(o);
        }


        public bool isIncluded(DateTime ts)
        {
            if (isZero)
                return false;
            // Both ends are inclusive, so a ts exactly at end still counts.
            return ts >= start && ts <= end;
        }
        public int secondsToEnd(DateTime ts)
        {
            // Truncates toward zero and goes negative after end; for example, end 18:00 and ts
            // 17:58:30.7 give 89.
            return (int)(this.end - ts).TotalSeconds;
        }

        public JsonObject toJson()
        {
            JsonObject ret = new JsonObject();
            if (isZero)
            {
                ret.Add("zero", "zero");
            }
            else
            {
                // Only hour and minute are written, without padding, so 08:05 becomes "8:5" and
                // the date and seconds are lost.
                ret.Add("start", FormatedStart);
                ret.Add("end", FormatedEnd);
            }
            return ret;
        }
        public void fromJson(JsonObject o)
        {
            // Only the presence of the key zero is checked; its value is ignored, and start and
            // end keep what they held.
            if (o.ContainsKey("zero"))
            {
                isZero = true;
            }
            else
            {
                // DateTime.Parse puts a time-only string on the current date, so a loaded range
                // belongs to the day it was read.
                start = DateTime.Parse((String)o["start"]);
                end = DateTime.Parse((String)o["end"]);
                isZero = false;
            }
        }

        public string FormatedStart
        {
            get
            {
                return $"{this.start.Hour}:{this.start.Minute}";
            }
        }
        public string FormatedEnd
        {
            get
            {
                return $"{this.end.Hour}:{this.end.Minute}";
            }
        }
        public string FormatedRange
        {
            get
            {
                return FormatedStart + " - " + FormatedEnd;
            }
        }
    }
    public static class Converter
    {
        public static Weekday asWeekday(this DayOfWeek inp)
        {
            // Direct numeric cast, so Weekday must share DayOfWeek's numbering for the result to
            // match.
            return (Weekday)inp;
        }

        public static DayOfWeek asDayOfWeek(this Weekday inp)
        {
            if (inp == Weekday.Fullweek)
                return DayOfWeek.Sunday;
            return (DayOfWeek)inp;
        }
    }


}
