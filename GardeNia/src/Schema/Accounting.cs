/*
 * Turns two dates into compact strings: YearMonth keeps the year and month as six digits, and
 * AccountedOn adds a two-digit day for eight, so month 3 becomes "03".
 */
using System;

namespace GardeNia.Schema
{
    internal class Accounting
    {
        public string YearMonth { get; set; }
        public string Workbook { get; set; }
        public string AccountedOn { get; set; }

        public Accounting(DateTime yearMonth, string workbook, DateTime accountedOn)
        {
            YearMonth = $"{yearMonth.Year:0000}{yearMonth.Month:00}";
            Workbook = workbook;
            AccountedOn = $"{accountedOn.Year:0000}{accountedOn.Month:00}{accountedOn.Day:00}";
        }
    }
}
