/*
 * Names three data transmission modes; Block is the default value, 0.
 */
namespace CLMDevice
{
    public enum DataTransmissionMode
    {
        Block,
        UnBlock,
        CLT313
    }
}
