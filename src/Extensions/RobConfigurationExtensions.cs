/*
 * Reads and writes robot controller configuration values in the MOC domain. Vectors and frames are
 * built from attributes named by a prefix plus x/y/z or orient_u0 to u3. Joints are found through
 * the use_joint attributes of a ROBOT or SINGLE instance, and joint limits come from the ARM that
 * a JOINT names. Most reads use TryGetAttributeValue with a default of 0 or null, so a missing
 * attribute gives a zero value or a skipped joint; GetJointLimit's JOINT reads use
 * GetAttributeValue with no default.
 */
using ABB.Robotics.Math;
using RobotStudio.Services.RobApi;
using RobotStudio.UI.Controller;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SafeMoveCommon.Extensions
{
    public static class RobConfigurationExtensions
    {
        static readonly string cfgDomain = "MOC";

        public static bool HasSafetyGrant(this RobControllerConnection connection)
        {
            // Checks the connection for the UAS_SAFETY_CONFIG grant through the controller command
            // helper, discarding its message output.
            return ControllerCommandHelper.CheckCtrlAvailability(connection, "UAS_SAFETY_CONFIG", false, false, false, out string _, false, true);
        }

        public static async Task<Matrix4> GetMatrix4(this RobConfiguration configuration, string cfgType, string instanceName)
        {
            // Position comes from base_frame_pos_x/y/z; the four base_frame_orient_u attributes
            // map in order to q1 to q4, and each missing one becomes 0.
            var translation = await GetVector3(configuration, cfgType, instanceName, "base_frame_pos_");

            var rotation = new Quaternion();
            rotation.q1 = await configuration.TryGetAttributeValue<double>(cfgDomain, cfgType, instanceName, "base_frame_orient_u0", 0);
            rotation.q2 = await configuration.TryGetAttributeValue<double>(cfgDomain, cfgType, instanceName, "base_frame_orient_u1", 0);
            rotation.q3 = await configuration.TryGetAttributeValue<double>(cfgDomain, cfgType, instanceName, "base_frame_orient_u2", 0);
            rotation.q4 = await configuration.TryGetAttributeValue<double>(cfgDomain, cfgType, instanceName, "base_frame_orient_u3", 0);

            var m = new Matrix4(translation, rotation);
            m.CleanRigid();
            return m;
        }

        public static async Task<Vector3> GetVector3(this RobConfiguration configuration, string cfgType, string instanceName, string attributePrefix)
        {
            Vector3 result = new Vector3();

            // Example: prefix base_frame_pos_ reads base_frame_pos_x, base_frame_pos_y and
            // base_frame_pos_z, and any missing one becomes 0.
            result.x = await configuration.TryGetAttributeValue<double>(cfgDomain, cfgType, instanceName, attributePrefix + "x", 0);
            result.y = await configuration.TryGetAttributeValue<double>(cfgDomain, cfgType, instanceName, attributePrefix + "y", 0);
            result.z = await configuration.TryGetAttributeValue<double>(cfgDomain, cfgType, instanceName, attributePrefix + "z", 0);

            return result;
        }

        public static async Task SetVector3(this RobConfiguration configuration, string cfgType, string instanceName, string attributePrefix, Vector3 value)
        {
            // Each component is awaited in turn, so if a later write fails, the earlier ones stay
            // written.
            await configuration.SetAttributeValue(cfgDomain, cfgType, instanceName, attributePrefix + "x", value.x);
            await configuration.SetAttributeValue(cfgDomain, cfgType, instanceName, attributePrefix + "y", value.y);
            await configuration.SetAttributeValue(cfgDomain, cfgType, instanceName, attributePrefix + "z", value.z);
        }

        public static async Task<IEnumerable<string>> GetJointNames(this RobConfiguration configuration, string instanceName, bool excludeLockedJoints = true)
        {
            // first check if the instance is a robot or single, and if so get the names of all the joints
            if (await configuration.TryGetAttributeValue<string>(cfgDomain, "ROBOT", instanceName, "name", null) != null)
            {
                // A ROBOT is read at use_joint_0 to use_joint_5; null or empty names, meaning
                // missing or excluded locked joints, are dropped, so the result may hold fewer
                // than six names.
                return await GetJointNames(configuration, "ROBOT", instanceName, 6, excludeLockedJoints);
            }
            else if (await configuration.TryGetAttributeValue<string>(cfgDomain, "SINGLE", instanceName, "name", null) != null)
            {
                // A SINGLE has only the use_joint attribute, and GetJointName ignores jointId for
                // it, so 0 here has no effect.
                var name = await GetJointName(configuration, "SINGLE", instanceName, 0, excludeLockedJoints);
                // A locked joint is left out as it is for robots, unless excludeLockedJoints is false.
                return !string.IsNullOrEmpty(name) ? new string[] { name } : new string[] { };
            }
            else
            {
                throw new ArgumentException($"There are no robot or single with the name { instanceName } in the configuration");
            }
        }

        private static async Task<IEnumerable<string>> GetJointNames(RobConfiguration configuration, string type, string instanceName, int maxJoints, bool excludeLockedJoints)
        {
            var jointNames = new List<string>();
            // Indexes run from 0 to maxJoints − 1 and are read one after another, so the names
            // keep their index order.
            for (int i = 0; i < maxJoints; i++)
            {
                var name = await GetJointName(configuration, type, instanceName, i, excludeLockedJoints);
                if (!string.IsNullOrEmpty(name))
                {
                    jointNames.Add(name);
                }
            }

            return jointNames;
        }

        public static async Task<string> GetJointName(this RobConfiguration configuration, string type, string instanceName, int jointId, bool nullForLockedJoints = true)
        {
            // Upper-casing lets callers pass the type in any case. SINGLE reads use_joint and any
            // other type reads use_joint_{jointId}, so jointId 2 reads use_joint_2.
            type = type.ToUpper();
            var jointName = type.Equals("SINGLE") ?
                await configuration.TryGetAttributeValue<string>(cfgDomain, type, instanceName, "use_joint", null) :
                await configuration.TryGetAttributeValue<string>(cfgDomain, type, instanceName, $"use_joint_{ jointId }", null);

            // A name containing "locked" in any letter case becomes null when nullForLockedJoints
            // is true; when it is false, the name is returned unchanged.
            if (jointName != null && nullForLockedJoints && jointName.ToLower().Contains("locked"))
            {
                return null;
            }

            return jointName;
        }

        /// <summary>
        /// Returns (logical_axis, lower bound, upper bound). The axis number comes from the JOINT
        /// entry, and the bounds come from the ARM named by its use_arm attribute, each defaulting
        /// to 0.
        /// </summary>
        public static async Task<Tuple<int, double, double>> GetJointLimit(this RobConfiguration configuration, string jointName)
        {
            int jointId = await configuration.GetAttributeValue<int>(cfgDomain, "JOINT", jointName, "logical_axis");
            string armName = await configuration.GetAttributeValue<string>(cfgDomain, "JOINT", jointName, "use_arm");

            double lowerBound = await configuration.TryGetAttributeValue<double>(cfgDomain, "ARM", armName, "lower_joint_bound", 0);
            double upperBound = await configuration.TryGetAttributeValue<double>(cfgDomain, "ARM", armName, "upper_joint_bound", 0);

            return new Tuple<int, double, double>(jointId, lowerBound, upperBound);
        }
    }
}
