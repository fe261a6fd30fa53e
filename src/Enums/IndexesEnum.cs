/*
 * Values 0 to 3 run in order; GraphIndex is 5, so no member is 4.
 */
namespace CLMDevice.Enums
{
    public enum IndexesEnum
    {
        ValueName,
        ActualValue,
        Min,
        Max,
        GraphIndex = 5
    }
}
