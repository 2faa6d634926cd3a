/// <summary>
/// Four precision units ordered smallest to largest, SECONDS at 0 up to DAYS at 3.
/// </summary>
public enum UIDateTimePrecision
{
    SECONDS, MINUTES, HOURS,DAYS
}
