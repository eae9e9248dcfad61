/*
 * Stores a robot, a single, a joint and an arm as MOC attributes in an in-memory configuration.
 * The tests then check what the extension methods read back: joint names with and without locked
 * joints, the base frame as a matrix, joint limits and the safety grant.
 */
using System;
using System.Threading.Tasks;
using ABB.Robotics.Math;
using RobotStudio.Services.RobApi;
using SafeMoveCommon.Extensions;
using Xunit;

namespace SafeMoveCommon.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public async Task ARobotIsReadFromTheConfiguration()
        {
            var configuration = new RobConfiguration();
            await configuration.SetAttributeValue("MOC", "ROBOT", "ROB_1", "name", "ROB_1");
            await configuration.SetAttributeValue("MOC", "ROBOT", "ROB_1", "use_joint_0", "rob1_1");
            await configuration.SetAttributeValue("MOC", "ROBOT", "ROB_1", "use_joint_1", "rob1_2_LOCKED");
            await configuration.SetAttributeValue("MOC", "ROBOT", "ROB_1", "use_joint_2", "rob1_3");
            // The orientation is stored as u0 for the scalar part q1 and u3 for q4; the other
            // parts are left unset.
            await configuration.SetAttributeValue("MOC", "ROBOT", "ROB_1", "base_frame_orient_u0", GeometryTests.QuarterTurn.q1);
            await configuration.SetAttributeValue("MOC", "ROBOT", "ROB_1", "base_frame_orient_u3", GeometryTests.QuarterTurn.q4);
            await configuration.SetVector3("ROBOT", "ROB_1", "base_frame_pos_", new Vector3(100, 200, 300));
            await configuration.SetAttributeValue("MOC", "JOINT", "rob1_1", "logical_axis", 1);
            await configuration.SetAttributeValue("MOC", "JOINT", "rob1_1", "use_arm", "rob1_arm_1");
            await configuration.SetAttributeValue("MOC", "ARM", "rob1_arm_1", "lower_joint_bound", -3.1);
            await configuration.SetAttributeValue("MOC", "ARM", "rob1_arm_1", "upper_joint_bound", 3.1);

            // By default the joint ending in _LOCKED is left out; the names keep their use_joint
            // order.
            Assert.Equal(new[] { "rob1_1", "rob1_3" }, await configuration.GetJointNames("ROB_1"));
            Assert.Equal(new[] { "rob1_1", "rob1_2_LOCKED", "rob1_3" }, await configuration.GetJointNames("ROB_1", excludeLockedJoints: false));
            var baseFrame = await configuration.GetMatrix4("ROBOT", "ROB_1");
            // The quarter turn takes (10, 0, 0) to (0, 10, 0), and the base position moves that to
            // (100, 210, 300).
            GeometryTests.AssertPoint(100, 210, 300, baseFrame.MultiplyPoint(new Vector3(10, 0, 0)));
            // The limit is read through the joint's use_arm link: its logical axis, then the arm's
            // lower and upper bounds.
            Assert.Equal(Tuple.Create(1, -3.1, 3.1), await configuration.GetJointLimit("rob1_1"));
            // A robot the configuration does not hold gives ArgumentException.
            await Assert.ThrowsAsync<ArgumentException>(() => configuration.GetJointNames("ROB_2"));
        }

        [Fact]
        public async Task ASinglesLockedJointIsKeptWhenAskedFor()
        {
            var configuration = new RobConfiguration();
            await configuration.SetAttributeValue("MOC", "SINGLE", "STN_1", "name", "STN_1");
            // A single names its one joint in use_joint, without an index.
            await configuration.SetAttributeValue("MOC", "SINGLE", "STN_1", "use_joint", "stn1_locked");

            Assert.Equal(new[] { "stn1_locked" }, await configuration.GetJointNames("STN_1", excludeLockedJoints: false));
            Assert.Empty(await configuration.GetJointNames("STN_1"));
        }

        [Fact]
        public void OnlyTheSafetyConfigurationGrantCounts()
        {
            // Only UAS_SAFETY_CONFIG counts; UAS_ADMIN alone is not enough.
            Assert.True(new RobControllerConnection("UAS_ADMIN", "UAS_SAFETY_CONFIG").HasSafetyGrant());
            Assert.False(new RobControllerConnection("UAS_ADMIN").HasSafetyGrant());
        }
    }
}
