using System.Threading.Tasks;
using RobotStudio.Services.RobApi;
using SafeMoveCommon.Extensions;
using Xunit;

namespace SafeMoveCommon.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public async Task ASinglesLockedJointIsKeptWhenAskedFor()
        {
            var configuration = new RobConfiguration();
            await configuration.SetAttributeValue("MOC", "SINGLE", "STN_1", "name", "STN_1");
            await configuration.SetAttributeValue("MOC", "SINGLE", "STN_1", "use_joint", "stn1_locked");

            Assert.Equal(new[] { "stn1_locked" }, await configuration.GetJointNames("STN_1", excludeLockedJoints: false));
            Assert.Empty(await configuration.GetJointNames("STN_1"));
        }
    }
}
