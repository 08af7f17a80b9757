/*
 * Counts down a user's surf-time allowance with a Stopwatch and a repeating five-second Timer,
 * raising events as the time changes, nears its end or runs out. getInstance creates one shared
 * instance, which follows the ProfileManager: while restrictions are on it attaches to each
 * non-functional profile, and while they are off it halts its clocks. Start resets the stopwatch
 * and warning counters, fetches the allowed seconds from the profile's contingent and runs the
 * clocks. Each tick and Stop store the seconds left back into the profile. Start and Stop read
 * _currentProfile, so a profile change must have set it first.
 */
using TeldaVik.Utils.Logging;
using System;
using System.Diagnostics;
using System.Timers;

namespace TeldaVik.Profile.SurfTime
{
    public enum ExpirationWarnType : int { ExhausedMessage, WillExhauseShortlyMessage };

    public class SurfTimeWatcher
    {
        public event EventHandler<SurfTimeExhausedEventArgs> OnSurfTimeExhaused;
        public event EventHandler<SurfTimeChangedEventArgs> OnSurfTimeChanged;

        protected Stopwatch _watch;
        protected Timer _timer;

        /// <summary>
        /// Seconds allowed at Start until the next blocked hour; availiableContingent is this minus
        /// stopwatch time.
        /// </summary>
        protected int startingContingent;
        protected int availiableContingent;

        /// <summary>
        /// The same pair for the day's remaining allowance, counted down by the same stopwatch.
        /// </summary>
        protected int startingContingentToday;
        protected int availiableContingentToday;

        protected DayOfWeek _currentDayOfWeek;
        protected enum mode { start, stop, tick };

        private ProfileManager _pm;

        /// <summary>
        /// Ticks every 5000 ms, so the stored remainder moves in steps of about five seconds.
        /// </summary>
        private const short _intervalSecs = 5;

        public bool Enabled { 
            get; protected set; 
        }

        protected static SurfTimeWatcher _instance;
        protected Profile _currentProfile;
        protected SurfTimeRestriction _currentTimeRestriction;

        /// <summary>
        /// Warning counters: each warning is raised once, and only Start resets them.
        /// </summary>
        protected short _noTimeWarnings;
        protected short _noTimeExhausedWarnings;


        protected Logger logger { get; set; }

        /// <summary>
        /// Subscribes to profile changes right away; the timer starts disabled, so nothing counts
        /// until Start.
        /// </summary>
        protected SurfTimeWatcher(ProfileManager pm)
        {
            this._pm = pm;

            this._pm.OnProfileChangedEvent += _pm_OnProfileChangedEvent;

            this.startingContingent = 0;
            this.availiableContingent = this.startingContingent;

            this.startingContingentToday = 0;
            this.availiableContingentToday = this.startingContingentToday;

            this._watch = new Stopwatch();

            this._noTimeWarnings = 0;
            this._noTimeExhausedWarnings = 0;

            this._timer = new Timer();
            this._timer.Interval = _intervalSecs*1000;
            this._timer.AutoReset = true;
            this._timer.Enabled = false;

            this._timer.Elapsed += _timer_Elapsed;

            this.Enabled = false;
        }

        /// <summary>
        /// Only the first call's pm is used; later arguments are ignored. The logger is attached
        /// only here.
        /// </summary>
        public static SurfTimeWatcher getInstance(ProfileManager pm)
        {
            if (_instance == null)
            { 
                _instance = new SurfTimeWatcher(pm);
                _instance.logger = TeldaVik.Utils.Logging.Logger.getInstance(
                    nameof(SurfTimeWatcher),
                    "surftimewatcher.log");
            }
            return _instance;
        }

        private void _pm_OnProfileChangedEvent(object sender, ProfileChangedEventArgs e)
        {
            if (e.Profile.profileManager.useSurftimeRestrictions)
            { 
                // release the old profile
                if (this._currentProfile != null && !this._currentProfile.isFunctional)
                    this._currentProfile.releaseSurftimeWatcher(this);

                // register watch with profile
                this._currentProfile = e.Profile;
                if (!this._currentProfile.isFunctional)
                {
                    this._currentProfile.connectSurftimeWatcher(this);
                }
            }
            else
            {
                // With restrictions off, both clocks stop but the counted values are kept.
                if (_watch.IsRunning)
                {
                    _watch.Stop();
                }

                if (_timer.Enabled)
                {
                    _timer.Enabled = false;
                    _timer.Stop();
                }
            }
        }

  
        /// <summary>
        /// System.Timers raises this on a thread-pool thread. For a functional profile the timer is
        /// disabled, but this tick is still processed.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (this._currentProfile.isFunctional)
            {
                logger?.Critcal("Running timer for functional profile");
                _timer.Enabled = false;
            }

            syncStopWatchWithContingent(mode.tick);
        }
        protected void syncStopWatchWithContingent(mode startStop)
        {
            if (startStop == mode.tick)
            {
                // still free to use
                var elapsed = (int)_watch.Elapsed.TotalSeconds;
                availiableContingent = startingContingent - elapsed;
                availiableContingentToday = startingContingentToday - elapsed;

                if (_currentProfile != null)
                {
                    logger?.Info(string.Format("P: {0} avail: {1}", this._currentProfile.loginName, this.availiableContingent));
                }
                else
                {
                    logger?.Info("profile is null");    
                }
            }
            else if (startStop == mode.start)
            {
                var availiableToNextBlocker = TimeSpan.FromSeconds(0);
                var availiableToday = TimeSpan.FromSeconds(0);
                // Asks the profile's contingent for seconds to the next blocked hour and seconds
                // left today, passing the recalc flag, which is then cleared, so later Starts skip
                // recalculation until it is set again.
                var result = _currentProfile.surfTimeContingent.getSurftimeContingent(
                    ref availiableToNextBlocker, ref availiableToday, DateTime.Now, _currentProfile.recalcSurftimeContingent);
                _currentProfile.recalcSurftimeContingent = false;
                // eager to end?
                if (result == SurfTimeBalloutType.TimeAvailiable)
                {
                    startingContingent = (int)availiableToNextBlocker.TotalSeconds;
                    startingContingentToday = (int)availiableToday.TotalSeconds;
                }
                else
                {
                    // Any non-TimeAvailiable result gives zero, which raises the exhausted message
                    // below.
                    startingContingent = 0;
                    startingContingentToday = 0;
                }

                // Elapsed is zero here because Start resets the stopwatch before this call.
                var elapsed = (int)_watch.Elapsed.TotalSeconds;
                availiableContingent = startingContingent - elapsed;
                availiableContingentToday = startingContingentToday - elapsed;

                logger?.Info(string.Format("Starting for {0} ({1} sec left)", this._currentProfile.loginName, this.availiableContingent));
            } 
            else if (startStop == mode.stop)
            {
                // Stop does not recompute from the stopwatch; the values from the last tick are
                // saved.
                logger?.Info(string.Format("Stopping for {0} ({1} sec left)", this._currentProfile.loginName, this.availiableContingent));
            }

            // Runs in every mode, so the profile always holds the latest remainder.
            this._currentProfile.surfTimeContingent.setContingent(this.availiableContingent, this.availiableContingentToday);

            // Example: at 60 seconds left with no warning yet, the near-end warning fires; later
            // ticks at 55 or 50 fall through to the changed event. A value already at zero or
            // below at Start skips the near-end warning.
            if (this.availiableContingent <= 0 && _noTimeExhausedWarnings == 0)
            {
                RaiseExhaustedEvent(ExpirationWarnType.ExhausedMessage);
            }
            else if (this.availiableContingent <= 90 && _noTimeWarnings == 0)
            {
                RaiseExhaustedEvent(ExpirationWarnType.WillExhauseShortlyMessage);
            }
            else
            {
                RaiseChangedEvent(this.availiableContingent);
            }
        }

        /// <summary>
        /// A near-end warning only notifies. Exhausted always stops both clocks and clears Enabled,
        /// but notifies only the first time after Start.
        /// </summary>
        public virtual void RaiseExhaustedEvent(ExpirationWarnType type)
        {
            if (type == ExpirationWarnType.WillExhauseShortlyMessage)
            {
                if (this._noTimeWarnings > 0)
                    return;

                this._noTimeWarnings++;

                var eventArgs = new SurfTimeExhausedEventArgs(type);
                OnSurfTimeExhaused?.Invoke(this, eventArgs);
            }
            else if (type == ExpirationWarnType.ExhausedMessage)
            {
                _watch.Stop();
                _timer.Stop();
                _timer.Enabled = false;

                this.Enabled = false;
                
                this._noTimeExhausedWarnings++;

                if (this._noTimeExhausedWarnings <= 1)
                {
                    var eventArgs = new SurfTimeExhausedEventArgs(type);
                    OnSurfTimeExhaused?.Invoke(this, eventArgs);
                }
            }
        }

        public virtual void RaiseChangedEvent(int seconds)
        {
            // Writes to the manager's current profile, which is not necessarily _currentProfile.
            var prof = this._pm.CurrentProfile;
            if (prof != null)
                prof.currentContingentSecs = seconds;
            var eventArgs = new SurfTimeChangedEventArgs(seconds);
            OnSurfTimeChanged?.Invoke(this, eventArgs);
        }

        public void Start()
        {
            // Reset and the counter resets come before the sync so elapsed is zero and warnings
            // can fire on this Start.
            this._watch.Reset();

            this._noTimeWarnings = 0;
            this._noTimeExhausedWarnings = 0;

            syncStopWatchWithContingent(mode.start);

            this.Enabled = true;

            _watch.Start();

            _timer.Start();
            _timer.Enabled = true;
        }
        public void Stop()
        {
            // Clocks stop before the sync so no tick runs during the final save.
            _watch.Stop();

            _timer.Stop();
            _timer.Enabled = false;

            syncStopWatchWithContingent(mode.stop);
            this.Enabled = false;
        }
    }
}
