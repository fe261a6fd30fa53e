/*
 * Has two values, Create (0, the default) and Modify (1).
 */
namespace CLMDevice
{
    public enum DeviceOperationType
    {
        Create,
        Modify
    }
}
