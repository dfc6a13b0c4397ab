using Xunit;
using ZenteTo.Encode;

namespace Automation.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void Base64RoundTrip()
        {
            Assert.Equal("打包机 abc", Base64.Decrypt(Base64.Encrypt("打包机 abc")));
        }
    }
}
