/*
 * Loads the shipped configuration through ProgramFolder.Start and checks what ConfigReader reports
 * for its models: the device list in order, transmission modes, device types, block indexes, a
 * unit and a value count.
 */
using Xunit;

namespace CLMDevice.Tests
{
    public class ConfigReaderTests
    {
        [Fact]
        public void ReadsTheShippedModelsAndTheirValues()
        {
            var configReader = ProgramFolder.Start();

            Assert.Equal(new[] { "CLM221", "UnBlockMeter", "TcpMeter" }, configReader.DeviceList);
            Assert.Equal(DataTransmissionMode.Block, configReader.GetTransmissionMode("CLM221"));
            Assert.Equal(DataTransmissionMode.UnBlock, configReader.GetTransmissionMode("UnBlockMeter"));
            Assert.Equal(DeviceType.Remote, configReader.GetDeviceType("TcpMeter"));
            // CLT313 is not in DeviceList, yet it still has a Local device type, while
            // GetDeviceInfo returns null for it.
            Assert.Equal(DeviceType.Local, configReader.GetDeviceType("CLT313"));
            Assert.Equal(3, configReader.GetBlockIndex("TcpMeter", "OUT3"));
            Assert.Equal(0, configReader.GetBlockIndex("TcpMeter", "DateTime"));
            // A value missing from the model's block gives -1, while DateTime sits at index 0.
            Assert.Equal(-1, configReader.GetBlockIndex("TcpMeter", "U1"));
            Assert.Equal("Hz", configReader.GetDataUnit("CLM221", "f"));
            Assert.Equal(4, configReader.GetDeviceInfo("UnBlockMeter").ListOfValues.Count);
            Assert.Null(configReader.GetDeviceInfo("CLT313"));
        }
    }
}
