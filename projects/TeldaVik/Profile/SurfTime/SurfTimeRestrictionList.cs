/*
 * Keeps one SurfTimeRestriction per DayOfWeek in a dictionary, loaded from and saved to a JSON
 * array of restriction objects. addEntry expands a Fullweek restriction into seven per-day copies
 * after clearing the dictionary; a single-day entry replaces any entry for its day. Lookups accept
 * a DayOfWeek, a DateTime or a Weekday, and getTimeLeftInCurrentBlock combines the lookup with the
 * hourly mask to give the seconds left before the next blocked hour.
 */
using System;
using System.Collections.Generic;
using System.Json;
using System.Text;
using System.Windows.Forms;

namespace TeldaVik.Profile.SurfTime
{
    public class SurfTimeRestrictionList
    {
        /// <summary>
        /// Keys come from each restriction's weekday; at most one entry per day.
        /// </summary>
        public Dictionary<DayOfWeek, SurfTimeRestriction> List { get; private set; }

        public SurfTimeRestrictionList()
        {
            this.List = new Dictionary<DayOfWeek, SurfTimeRestriction>();
        }
        public SurfTimeRestrictionList(JsonArray o) : this()
        {
            this.fromJson(o);
        }


        /// <summary>
        /// nur das eigentliche Soeichern
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach (var tr in this.List)
            {
                sb.AppendLine("Restriction for " + tr.Key);
                sb.Append(tr.Value.ToString());
                sb.AppendLine("--------------------------");
            }
            return sb.ToString();
        }


        /// <summary>
        /// When set, every lookup uses Sunday's entry whatever day is asked for.
        /// </summary>
        public bool fullweekMode { get; set; }

        public void addEntry(SurfTimeRestriction tr)
        {
            // switching full week mode: existing entries will be overwritten
            if (tr.weekday == Weekday.Fullweek)
            {
                // Clearing first lets the seven Adds succeed, since Dictionary.Add throws on an
                // existing key.
                List.Clear();
                List.Add(DayOfWeek.Monday, new SurfTimeRestriction(tr, DayOfWeek.Monday));
                List.Add(DayOfWeek.Tuesday, new SurfTimeRestriction(tr, DayOfWeek.Tuesday));
                List.Add(DayOfWeek.Wednesday, new SurfTimeRestriction(tr, DayOfWeek.Wednesday));
                List.Add(DayOfWeek.Thursday, new SurfTimeRestriction(tr, DayOfWeek.Thursday));
                List.Add(DayOfWeek.Friday, new SurfTimeRestriction(tr, DayOfWeek.Friday));
                List.Add(DayOfWeek.Saturday, new SurfTimeRestriction(tr, DayOfWeek.Saturday));
                List.Add(DayOfWeek.Sunday, new SurfTimeRestriction(tr, DayOfWeek.Sunday));
                return;
            }

            var dow = Converter.asDayOfWeek(tr.weekday);
            // Stores tr itself, not a copy, so later changes to tr show up in the list.
            if (List.ContainsKey(dow))
                List[Converter.asDayOfWeek(tr.weekday)] = tr;
            else
                List.Add(Converter.asDayOfWeek(tr.weekday), tr);

        }

        public SurfTimeRestriction getSurfTimeRestriction(System.DayOfWeek dayofweek)
        {
            if (fullweekMode)
                dayofweek = DayOfWeek.Sunday;

            // Returns null when the day has no entry; callers must check.
            if (!this.List.ContainsKey(dayofweek))
                return null;

            return this.List[dayofweek];
        }
        public SurfTimeRestriction getSurfTimeRestriction(DateTime relevantDate)
        {
            var key = relevantDate.DayOfWeek;
            return this.getSurfTimeRestriction(key);
        }
        public SurfTimeRestriction getSurfTimeRestriction(Weekday dayofweek)
        {
            return this.getSurfTimeRestriction(Converter.asDayOfWeek(dayofweek));
        }

        public JsonArray toJson()
        {
            var a = new JsonArray();
            foreach (var tr in this.List)
            {
                var o = tr.Value.toJson();
                a.Add(o);
            }
            return a;
        }
        /// <summary>
        /// Merges into the existing entries without clearing them; when two array items map to the
        /// same day, the later one wins.
        /// </summary>
        public void fromJson(JsonArray a)
        {
            foreach (var val in a)
            {
                var r = new SurfTimeRestriction(val as JsonObject);
                var dow = Converter.asDayOfWeek(r.weekday);
                if (List.ContainsKey(dow))
                    List[dow] = r;
                else
                    List.Add(dow, r);
            }
        }

        /// <summary>
        /// Greife auf die Blockliste zu und gib ein TimeSpan zurück (0 oder x Sekunden)
        /// </summary>
        /// <param name="relevantStartTime"></param>
        /// <returns>enthält 0, wenn in Block</returns>
        internal int getTimeLeftInCurrentBlock(DateTime relevantStartTime)
        {
            var sr = this.getSurfTimeRestriction(relevantStartTime);
            // A day without a restriction has no blocked hours: a whole day, as for its allowance.
            if (sr == null)
                return 1440 * 60;
            // A blocked current hour yields 0; otherwise the free seconds come from the
            // restriction.
            if (sr.isIncluded(relevantStartTime))
            {
                return sr.secondsToEnd(relevantStartTime);
            }
            else
            {
                return 0;
            }
        }
    }

}
