/*
 * Checks SerialDataConver's dash-separated array text and its packing of a four-entry RGB order
 * into one byte.
 */
namespace PDLayer.ModuleInfo.Tests
{
    public class SerialDataConverTests
    {
        [Fact]
        public void Arrays_ToStringsAndBack()
        {
            // Text that does not parse, and an empty entry after a trailing dash, both read back
            // as 0. Null and empty inputs give empty results.
            Assert.Equal("1-22-255", SerialDataConver.ByteConverToString(new byte[] { 1, 22, 255 }));
            Assert.Equal(new byte[] { 1, 22, 0 }, SerialDataConver.StringConverByte("1-22-x"));
            Assert.Equal("", SerialDataConver.ByteConverToString(null));
            Assert.Equal("3-1000", SerialDataConver.IntConverToString(new[] { 3, 1000 }));
            Assert.Equal(new[] { 3, 1000, 0 }, SerialDataConver.StringConverInt("3-1000-"));
            Assert.Empty(SerialDataConver.StringConverByte(""));
            Assert.Empty(SerialDataConver.StringConverInt(""));
        }

        [Fact]
        public void RGBCode_ToBytesAndBack()
        {
            // Each entry takes two bits, lowest first: 0xB1 is 10 11 00 01 in binary, read from
            // the right as 1,0,3,2.
            Assert.Equal(new byte[] { 1, 0, 3, 2 }, SerialDataConver.RGBCodeValueToBytes(0xB1));
            Assert.Equal(0xB1, SerialDataConver.RGBCodeBytesToValue(new byte[] { 1, 0, 3, 2 }));
        }

        [Fact]
        public void RGBCode_ZeroMeansDefaultOrder()
        {
            // 0 unpacks to 0,1,2,3, and all-zero bytes or null pack to 0xE4, which is 11 10 01 00,
            // the same default order.
            Assert.Equal(new byte[] { 0, 1, 2, 3 }, SerialDataConver.RGBCodeValueToBytes(0));
            Assert.Equal(0xE4, SerialDataConver.RGBCodeBytesToValue(new byte[] { 0, 0, 0, 0 }));
            Assert.Equal(0xE4, SerialDataConver.RGBCodeBytesToValue(null));
        }
    }
}
