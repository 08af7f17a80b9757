/*
 * Numbers 0 to 6 match System.DayOfWeek so casts work; Fullweek (10) means every day.
 */
namespace TeldaVik.Profile.SurfTime
{
    public enum Weekday { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday, Fullweek = 10 }

}
