/// <summary>
/// Names three effects with fixed, non-consecutive integer values.
/// </summary>
public enum FX_LIST
{
    FX_TRAIL = 17,
    FX_RUNNING_IN_AREIA = 19,
    FX_BOOM = 23
}
