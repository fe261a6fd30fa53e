/*
 * Has two values, Remote (0, the default) and Local (1).
 */
namespace CLMDevice
{
    public enum DeviceType
    {
        Remote,
        Local
    }
}
