/*
 * Profile model received from the server, which applyToProfile copies onto a local Profile from a
 * ProfileManager. createLocally and createLocallyAdmin first add a new local profile with
 * placeholder values and the server uuid, then apply this data. Admin profiles get only the login,
 * password hashes, Windows account and a fixed age. Other profiles also get the migration flag,
 * incentive counters, age, domain lists, time restrictions, functional URL rules and filter
 * switches. All values arrive as strings: some are parsed leniently with fallbacks, others
 * strictly, so a bad value throws.
 */
using TeldaVik.Profile;
using TeldaVik.Utils.Collections;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TeldaVik.Qualatia.Api.Model
{
    public class QualatiaProfile
    {
        public String uuid { get; set; }
        public String loginName { get; set; }
        public String localLoginName { get; set; }
        public String passwordHashBc { get; set; }
        public String passwordHashLegacy { get; set; }
        public String needPwdMigration { get; set; }

        public String contingentIncentive { get; set; }
        public String contingentIncentiveReserved { get; set; }

        public String age { get; set; }

        public String isParentProfile { get; set; }

        public List<QualatiaConfigEntry> configEntries { get; set; }
        public QualatiaTimeRestriction timeRestriction { get; set; }
        public List<QualatiaDomainRestriction> domainRestrictions { get; set; }

        public List<String> whitelist { get; set; }
        public List<String> blacklist { get; set; }

        /// <summary>
        /// The return value only reports whether a non-admin profile had time restriction entries.
        /// An exception from a strict parse ends the method and keeps the changes made before it.
        /// </summary>
        public bool applyToProfile(ProfileManager pm, Profile.Profile profile, bool adminProfile)
        {
            bool needsCreateRestrictionContainer = false;
            profile.loginName = loginName;
            // Null hashes are stored as empty strings, never as null.
            if (passwordHashLegacy == null)
            {
                profile.passwordHash = "";
            }
            else
            {
                profile.passwordHash = passwordHashLegacy;
            }

            if (passwordHashBc == null)
            {
                profile.passwordHashBc = "";
            }
            else
            {
                profile.passwordHashBc = passwordHashBc;
            }

            // Outside Windows account mode, the profile's WindowsAccount is left unchanged.
            if (pm.IsWindowsAccountMode)
            {
                if (localLoginName == null)
                {
                    profile.WindowsAccount = "";
                }
                else
                {
                    profile.WindowsAccount = localLoginName;
                }
            }

            // Admin profiles skip every list, restriction and switch below. Migration is turned
            // off and the age is set from the string "99".
            if (adminProfile)
            {
                profile.jpmNeedPasswordMigration = false;
                profile.applyJpmAge("99");
            } else
            {


                bool needsPwdMigration = true;
                // Lenient parse: "false" in any case gives false and "true" gives true. Null,
                // empty or any other text, such as "1", falls back to true.
                if (Boolean.TryParse(needPwdMigration, out needsPwdMigration))
                {
                    profile.jpmNeedPasswordMigration = needsPwdMigration;
                }
                else
                {
                    profile.jpmNeedPasswordMigration = true;
                }

                int contingentIncentive_i = 0;
                // Null, non-numeric or out-of-range text becomes 0; for example "15" gives 15 and
                // "abc" gives 0. The same variable is then reused for the reserved counter.
                if (!int.TryParse(contingentIncentive, out contingentIncentive_i))
                {
                    contingentIncentive_i = 0;
                }

                profile.contingentIncentive = contingentIncentive_i;
                if (!int.TryParse(contingentIncentiveReserved, out contingentIncentive_i))
                {
                    contingentIncentive_i = 0;
                }

                profile.contingentIncentiveReserved = contingentIncentive_i;
                profile.applyJpmAge(age);


                // The list must not be null. An empty list leaves the profile's existing white
                // list untouched; a non-empty one replaces it entirely.
                if (whitelist.Count > 0)
                {
                    DomainList whiteList = profile.WhiteList;
                    whiteList.Clear();
                    foreach (String site in whitelist)
                    {
                        whiteList.addDomain(site, true, true);
                    }
                }

                // Same rule for the black list.
                if (blacklist.Count > 0)
                {
                    DomainList blackList = profile.BlackList;
                    blackList.Clear();
                    foreach (String site in blacklist)
                    {
                        blackList.addDomain(site, true, true);
                    }
                }


                // A null timeRestriction skips time limits, but its timeRestrictions list must not
                // be null.
                if (timeRestriction != null)
                {
                    if (timeRestriction.timeRestrictions.Count > 0)
                    {
                        needsCreateRestrictionContainer = true;

                        foreach (QualatiaTimeRestrictionEntry tr in timeRestriction.timeRestrictions)
                        {
                            // The mode comes from the container, so every entry is read under the
                            // same mode. An unknown mode applies nothing, yet the method still
                            // returns true.
                            String mode = timeRestriction.TimeRestrictionMode;

                            switch (mode)
                            {
                                // Each entry is applied to all seven days, so with several entries
                                // the last one sets every day.
                                case "all_days":
                                    String weekday = tr.weekday;
                                    foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                                    {
                                        profile.surfTimeContingent.Restrictions.List[day].applyFromJpmTr(tr.minutesContingent, day, tr.freeblock24, tr.freeblock);
                                    }
                                    break;
                                // The weekday codes "mon" to "sun" pick a single day. Any other
                                // code is ignored, although fullweekMode is still switched on.
                                case "weekdays":
                                    String targetDay = tr.weekday;
                                    profile.surfTimeContingent.Restrictions.fullweekMode = true;
                                    switch (targetDay)
                                    {
                                        case "mon": profile.surfTimeContingent.Restrictions.List[DayOfWeek.Monday].applyFromJpmTr(tr.minutesContingent, DayOfWeek.Monday, tr.freeblock24, tr.freeblock); break;
                                        case "tue": profile.surfTimeContingent.Restrictions.List[DayOfWeek.Tuesday].applyFromJpmTr(tr.minutesContingent, DayOfWeek.Tuesday, tr.freeblock24, tr.freeblock); break;
                                        case "wed": profile.surfTimeContingent.Restrictions.List[DayOfWeek.Wednesday].applyFromJpmTr(tr.minutesContingent, DayOfWeek.Wednesday, tr.freeblock24, tr.freeblock); break;
                                        case "thu": profile.surfTimeContingent.Restrictions.List[DayOfWeek.Thursday].applyFromJpmTr(tr.minutesContingent, DayOfWeek.Thursday, tr.freeblock24, tr.freeblock); break;
                                        case "fri": profile.surfTimeContingent.Restrictions.List[DayOfWeek.Friday].applyFromJpmTr(tr.minutesContingent, DayOfWeek.Friday, tr.freeblock24, tr.freeblock); break;
                                        case "sat": profile.surfTimeContingent.Restrictions.List[DayOfWeek.Saturday].applyFromJpmTr(tr.minutesContingent, DayOfWeek.Saturday, tr.freeblock24, tr.freeblock); break;
                                        case "sun": profile.surfTimeContingent.Restrictions.List[DayOfWeek.Sunday].applyFromJpmTr(tr.minutesContingent, DayOfWeek.Sunday, tr.freeblock24, tr.freeblock); break;
                                    }
                                    break;
                                // Only this mode creates the profile's collections when
                                // Restrictions is null.
                                case "school_free":
                                    if (profile.surfTimeContingent.Restrictions == null)
                                    {
                                        profile.createCollections();
                                    }
                                    String period = tr.weekday;
                                    profile.surfTimeContingent.Restrictions.fullweekMode = true;
                                    switch (period)
                                    {
                                        // "school" applies the entry to Monday through Friday and
                                        // "non_school" to Saturday and Sunday; other codes are
                                        // ignored.
                                        case "school":
                                            List<DayOfWeek> schooldays = new List<DayOfWeek>();
                                            schooldays.Add(DayOfWeek.Monday);
                                            schooldays.Add(DayOfWeek.Tuesday);
                                            schooldays.Add(DayOfWeek.Wednesday);
                                            schooldays.Add(DayOfWeek.Thursday);
                                            schooldays.Add(DayOfWeek.Friday);

                                            foreach (DayOfWeek day in schooldays)
                                            {
                                                profile.surfTimeContingent.Restrictions.List[day].applyFromJpmTr(tr.minutesContingent, day, tr.freeblock24, tr.freeblock);
                                            }
                                            break;
                                        case "non_school":
                                            List<DayOfWeek> freedays = new List<DayOfWeek>();
                                            freedays.Add(DayOfWeek.Saturday);
                                            freedays.Add(DayOfWeek.Sunday);

                                            foreach (DayOfWeek day in freedays)
                                            {
                                                profile.surfTimeContingent.Restrictions.List[day].applyFromJpmTr(tr.minutesContingent, day, tr.freeblock24, tr.freeblock);
                                            }
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                }

                // Strict parsing: only "true" or "false", in any case and with surrounding
                // whitespace, are accepted. Other text throws FormatException and null throws
                // ArgumentNullException, which ends the method with earlier changes kept. The list
                // must not be null.
                if (domainRestrictions.Count > 0)
                {
                    foreach (QualatiaDomainRestriction domainResctiction in this.domainRestrictions)
                    {
                        bool access = Boolean.Parse(domainResctiction.access);
                        bool onlySafeSearch = Boolean.Parse(domainResctiction.onlySafeSearch);
                        profile.setFunctionalUrl(domainResctiction.name, access, onlySafeSearch);
                    }
                }

                // Known keys set filter switches with the same strict parsing. Unknown keys are
                // ignored, and a later entry with the same key overwrites an earlier one.
                if (configEntries.Count > 0)
                {
                    foreach (QualatiaConfigEntry pair in configEntries)
                    {
                        switch (pair.key)
                        {
                            case "otf": profile.ifOtf = Boolean.Parse(pair.value); break;
                            case "agede": profile.ifAgeDeXml = Boolean.Parse(pair.value); break;
                            case "ssengine": profile.ifSafeSearchEngine = Boolean.Parse(pair.value); break;
                            case "sssocial": profile.ifSafeModeSocial = Boolean.Parse(pair.value); break;
                            case "ssvideo": profile.ifSafeModeVideo = Boolean.Parse(pair.value); break;

                        }
                    }
                }
            }

            return needsCreateRestrictionContainer;
        }

        /// <summary>
        /// Adds a local profile under loginName with empty strings and the FromYear99 age, stores
        /// the server uuid on it and applies this data as a non-admin profile. Returns
        /// applyToProfile's result.
        /// </summary>
        public bool createLocally(ProfileManager pm)
        {
            Profile.Profile profile = pm.addProfile(loginName, "", Profile.Profile.AgeDefinition.FromYear99, "");
            profile.UUID = this.uuid;
            return this.applyToProfile(pm, profile, false);
        }

        /// <summary>
        /// Same as createLocally, but through addAdminProfile and the admin path. The result is
        /// dropped; that path always returns false.
        /// </summary>
        public void createLocallyAdmin(ProfileManager pm)
        {
            Profile.Profile profile = pm.addAdminProfile(loginName, "", Profile.Profile.AgeDefinition.FromYear99, "");
            profile.UUID = this.uuid;
            this.applyToProfile(pm, profile, true);
        }
    }
}
