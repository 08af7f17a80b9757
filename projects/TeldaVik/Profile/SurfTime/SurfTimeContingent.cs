using System;
using System.Json;

namespace TeldaVik.Profile.SurfTime
{
    /// <summary>
    /// Daily internet allowance for one profile; the remaining seconds and the day they belong to
    /// live in the profile's user registry key, not in this object.
    /// </summary>
    public class SurfTimeContingent
    {
        private DateTime _modTime;

        protected Profile profile { get; private set; }

        protected int _dayOfYear;

        /// <summary>
        /// Lässt alles verfallen
        /// </summary>
        protected int _contingentSecondsDaily;

        /// <summary>
        /// Lässt nur in einem Block verfallen
        /// </summary>
        protected int _contingentSecondsInCurrentBlock;

        /// <summary>
        /// Das, was auch tatsächlich abgebucht wird
        /// </summary>
        protected int _contingentSeconds;


        public SurfTimeContingent(Profile p)
        {
            this.profile = p;
        }

        public SurfTimeRestrictionList Restrictions { get;  private set; }

        public JsonObject toJson()
        {
            if (Restrictions == null)
                return null;

            JsonObject o = new JsonObject();
            o.Add("restrictions", Restrictions.toJson());
            o.Add("fullweek_mode", Restrictions.fullweekMode.ToString());
            return o;
        }
        /// <summary>
        /// A missing or malformed "restrictions" entry leaves Restrictions unchanged, null for a
        /// new user. Without "fullweek_mode" the week is treated as full-week.
        /// </summary>
        public void fromJson(JsonObject o)
        {
            try
            {
                var rs = o["restrictions"] as JsonArray;
                Restrictions = new SurfTimeRestrictionList(rs);

                if (o.ContainsKey("fullweek_mode"))
                {
                    // The flag is stored as a quoted string, so the quotes are trimmed before
                    // parsing.
                    Restrictions.fullweekMode = bool.Parse(o["fullweek_mode"].ToString().Trim(new char[] { '\"' }));
                }
                else
                {
                    Restrictions.fullweekMode = true;
                }
            }
            catch
            {
                // missing, will not exist when user is initialized
            }
        }

        /// <summary>
        /// Default ohne Block und ohne Deckel
        /// </summary>
        public void makeDefault() 
        {
            var restriction = new SurfTimeRestriction();
            // 1439 minutes is one minute short of a full day; together with no blocked hours this
            // leaves usage unrestricted.
            restriction.contingentInMinutes = 1439;
            restriction.weekday = TeldaVik.Profile.SurfTime.Weekday.Fullweek;
            restriction.makeDefaultBlocking();

            Restrictions = new SurfTimeRestrictionList();
            this.Restrictions.addEntry(restriction);
            this.Restrictions.fullweekMode = true;

            return;
        }

        public override string ToString()
        {
            return "SurfTimeContingent:" + Environment.NewLine + Restrictions?.ToString();
        }

        /// <summary>
        /// Order matters: a blocked hour wins over a remaining allowance, so a child inside a
        /// blocked slot gets EndOfAvailiableBlock even with minutes left. maxSurftimeToday is only
        /// written when time is available.
        /// </summary>
        internal SurfTimeBalloutType getSurftimeContingent(ref TimeSpan availiableToNextBlocker, ref TimeSpan maxSurftimeToday, DateTime relevantStartTime, bool hardRecalc)
        {
            var secsToEndOfBlockList = getTimeLeftInCurrentBlock(relevantStartTime);
            if (secsToEndOfBlockList == 0)
            {
                availiableToNextBlocker = new TimeSpan(0,0,0);
                return SurfTimeBalloutType.EndOfAvailiableBlock;
            }

            var secsToContingent = getTimeLeftOrDailyContingent(relevantStartTime, hardRecalc);

            if (secsToContingent <=0)
            {
                availiableToNextBlocker = new TimeSpan(0, 0, 0);
                return SurfTimeBalloutType.DailyContingentExhausted;
            }

            // Example: 1800 s to the next blocked hour and 3000 s of allowance give 1800 s until
            // the next stop, and 3000 s as today's maximum.
            int secsToGo = Math.Min(secsToEndOfBlockList, secsToContingent);

            availiableToNextBlocker = new TimeSpan(0, 0, secsToGo);
            maxSurftimeToday = new TimeSpan(0,0,secsToContingent);

            return SurfTimeBalloutType.TimeAvailiable;
        }

        public SurfTimeRestriction getSurfTimeRestriction(DateTime relevantDate)
        {
            return Restrictions?.getSurfTimeRestriction(relevantDate);
        }
        public SurfTimeRestriction getSurfTimeRestriction(DayOfWeek dayofweek)
        {
            return Restrictions.getSurfTimeRestriction(dayofweek);
        }

        /// <summary>
        /// greif auf die Judendprävention zu, um herauszufinden, wie viele Sekunden im Block noch nutzbar sind
        /// </summary>
        /// <param name="relevantStartTime"></param>
        /// <returns></returns>
        private int getTimeLeftInCurrentBlock(DateTime relevantStartTime)
        {
            // With no restrictions nothing is blocked: a whole day, as getTimeLeftOrDailyContingent
            // allows then.
            if (Restrictions == null)
                return 1440 * 60;  // keine Einschränkung

            return Restrictions.getTimeLeftInCurrentBlock(relevantStartTime);
        }

        /// <summary>
        /// add extra contingent
        /// </summary>
        /// <param name="extraTimeInMinutes"></param>
        /// <returns></returns>
        public bool addExtraContingent(int extraTimeInMinutes)
        {
            // Returns false when the profile has no registry key, so no extra time is granted.
            // Both stored counters are set to the same new total.
            var ukey = this.profile.userRegKey;
            if (ukey == null)
                return false;

            // Brings the stored counters to today first; setContingent writes the day set there.
            getTimeLeftOrDailyContingent(DateTime.Now, false);

            // When was last update
            var storedDayOfYear = (int)ukey.GetValue("H6Hd", 0);

            // How many seconds in Total, can be expired anytime
            var seconds = (int)ukey.GetValue("BCGHZ6HD", 0);

            // How many seconds in Total, does not expire
            var secondsInCurrentBlock = (int)ukey.GetValue("BCGHX5HD", 0);

            seconds += extraTimeInMinutes * 60;
            // The value read for the second counter is overwritten here, so only the first counter
            // plus the extra minutes counts.
            secondsInCurrentBlock = seconds;

            setContingent(seconds, secondsInCurrentBlock);

            return true;
        }

        /// <summary>
        /// get remaining Time in current block
        /// </summary>
        /// <param name="relevantStartTime"></param>
        /// <param name="recalc"></param>
        /// <returns></returns>
        private int getTimeLeftOrDailyContingent(DateTime relevantStartTime, bool recalc)
        {
            var ukey = this.profile.userRegKey;
            if (ukey == null)
                return 0;

            // When was last update
            var storedDayOfYear = (int)ukey.GetValue("H6Hd", 0);

            // How many seconds in Total, can be expired anytime
            var seconds = (int)ukey.GetValue("BCGHZ6HD", 0);

            // How many seconds in Total, does not expire
            var secondsInCurrentBlock = (int)ukey.GetValue("BCGHX5HD", 0);

            _dayOfYear = relevantStartTime.DayOfYear;
            if (storedDayOfYear != this._dayOfYear || recalc)
            {
                var srl = this.getSurfTimeRestriction(relevantStartTime);
                if (srl != null)
                {
                    secondsInCurrentBlock = (srl.contingentInMinutes * 60);
                    seconds = secondsInCurrentBlock;
                }
                else
                {
                    // With no restriction for the day, the allowance is a whole day, 1440 minutes.
                    secondsInCurrentBlock = (1440 * 60);
                    seconds = secondsInCurrentBlock;
                }

                setContingent(seconds, secondsInCurrentBlock);
            }
            // Returns the second stored counter, which setContingent writes from its
            // secondsLeftToday argument.
            return secondsInCurrentBlock;
        }

        /// <summary>
        /// Set contingent to registry
        /// </summary>
        /// <param name="secondsLeftInBlock"></param>
        /// <param name="secondsLeftToday"></param>
        /// <returns></returns>
        public int setContingent(int secondsLeftInBlock, int secondsLeftToday)
        {
            try
            {
                this._modTime = DateTime.Now;

                var ukey = this.profile.userRegKey;
                if (ukey != null)
                {
                    ukey.SetValue("H6Hd", this._dayOfYear);

                    if (secondsLeftInBlock < 0)
                        secondsLeftInBlock = 0;
                    ukey.SetValue("BCGHZ6HD", secondsLeftInBlock);

                    // daily contingent
                    if (secondsLeftToday < 0)
                        secondsLeftToday = 0;
                    ukey.SetValue("BCGHX5HD", secondsLeftToday);
                }


                return secondsLeftInBlock;
            }
            catch
            {
                return 0;
            }

        }
        public int contingentMinutesEditable { get; set; }
    }

}
