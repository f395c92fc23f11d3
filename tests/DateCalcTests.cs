/*
 * Checks DateCalc's week and day numbers for several calendars, each counting seven-day weeks from
 * its own start and returning two-digit strings, plus the number of weeks in a year.
 */
using System;
using ShareUtilities.CalculatedLabelClasses;
using Xunit;

namespace ShareUtilities.Tests
{
    public class DateCalcTests
    {
        [Fact]
        public void WeekNumbersCountFromEachCalendarsAdjustedStart()
        {
            // Welleria starts on Sunday 2016-01-31, JalvaVia on Saturday 2016-01-30, Dalriria on Sunday 2016-01-03
            Assert.Equal("06", DateCalc.GetWelleriaWeekNumber(new DateTime(2016, 3, 12)));
            // Welleria's start is 41 days back, five full weeks, so week 06; JalvaVia starts a day
            // earlier, 42 days, week 07.
            Assert.Equal("07", DateCalc.GetJalvaViaWeekNumber(new DateTime(2016, 3, 12)));
            // Dalriria is 69 days in, nine full weeks, week 10; 72 is the day of the year, 31 + 29
            // + 12 in a leap year.
            Assert.Equal("10", DateCalc.GetDalririaWeekNumber(new DateTime(2016, 3, 12)));
            Assert.Equal("72", DateCalc.GetJulianDateNumber(new DateTime(2016, 3, 12)));
        }

        [Fact]
        public void WeekCountStartsAgainAtOneAfterTheLastWeek()
        {
            // FENRIMEX starts on Sunday 2016-01-03, Dranevan on Sunday 2016-05-08; 2016 has 52 weeks, 2020 has 53
            Assert.Equal("52", DateCalc.GetFENRIMEXWeekNumber(new DateTime(2016, 12, 31)));
            Assert.Equal("52", DateCalc.GetDranevanWeekNumber(new DateTime(2017, 5, 6)));
            Assert.Equal("01", DateCalc.GetDranevanWeekNumber(new DateTime(2017, 5, 7)));
            // 2020 has 53 weeks, so the last day before the restart is week 53.
            Assert.Equal("53", DateCalc.GetFENRIMEXWeekNumber(new DateTime(2021, 1, 2)));
            Assert.Equal("01", DateCalc.GetFENRIMEXWeekNumber(new DateTime(2021, 1, 3)));
        }

        [Fact]
        public void MaxWeekIs53ForLongYears()
        {
            Assert.Equal(52, DateCalc.GetMaxWeek(2016));
            Assert.Equal(53, DateCalc.GetMaxWeek(2015));
        }
    }
}
