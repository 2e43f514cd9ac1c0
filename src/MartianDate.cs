using UnityEngine;

/// <summary>
/// A date on Mars: 24 months of 28 sols a year, 24 hours a sol. Year, month and day count from 1.
/// </summary>
public class MartianDate
{
    const int DAYS_IN_MONTH = 28;
    const int MONTHS_IN_YEAR = 24;
    const int HOURS_IN_DAY = 24;

    public int year;
    public int month;
    public int day;
    public int hour;

    public MartianDate()
    {
        year = month = day = 1;
    }

    public MartianDate(MartianDate other)
    {
        year = other.year;
        month = other.month;
        day = other.day;
        hour = other.hour;
    }

    public MartianDate(int year, int month, int day)
    {
        this.year = year;
        this.month = month;
        this.day = day;
    }

    /// <summary>
    /// Advances by one round: a sol, which leaves no hour, or an hour (past the last hour the next
    /// sol begins).
    /// </summary>
    public void Tick(Scenario.RoundUnitType unit)
    {
        if (unit == Scenario.RoundUnitType.Hour)
        {
            hour++;
            if (hour < HOURS_IN_DAY)
                return;
        }
        hour = 0;
        AddDays(1);
    }

    /// <summary>
    /// Both ends are included.
    /// </summary>
    public void AddRandomNumberOfDays(int minDays, int maxDays)
    {
        AddDays(Random.Range(minDays, maxDays + 1));
    }

    private void AddDays(int days)
    {
        int total = ((year - 1) * MONTHS_IN_YEAR + month - 1) * DAYS_IN_MONTH + day - 1 + days;
        day = total % DAYS_IN_MONTH + 1;
        month = total / DAYS_IN_MONTH % MONTHS_IN_YEAR + 1;
        year = total / (DAYS_IN_MONTH * MONTHS_IN_YEAR) + 1;
    }

    /// <summary>
    /// For example "Sol 12, Month 3, Year 1", with ", 14:00" added when the hour is not 0.
    /// </summary>
    public override string ToString()
    {
        string text = "Sol " + day + ", Month " + month + ", Year " + year;
        if (hour != 0)
            text += ", " + hour.ToString("D2") + ":00";
        return text;
    }
}
