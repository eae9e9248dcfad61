/*
 * Prints the merged bounding box of a capsule and a sphere. It then fills an in-memory controller
 * configuration with one robot's joints and base frame, and prints what the extension methods read
 * back from it. Last, it adds an item to an undoable list and undoes that through the global
 * UndoManager.
 */
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using ABB.Robotics.Math;
using RobotStudio.API.Core;
using RobotStudio.Services.RobApi;
using SafeMoveCommon.Collections;
using SafeMoveCommon.Extensions;
using SafeMoveCommon.Geometries;

namespace Example
{
    /// <summary>
    /// Uses the library on data it builds itself, through the host SDK's stand-ins in stubs/.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Wait blocks until the async part ends; any exception it throws comes back wrapped in
            // an AggregateException.
            MainAsync().Wait();
        }

        private static async Task MainAsync()
        {
            var capsule = new Capsule(new Vector3(0, 0, 0), new Vector3(10, 0, 0), 2);
            var sphere = new Sphere(new Vector3(5, 5, 5), 3);
            // Shapes grow their centre or segment ends by the radius, as GeometryTests checks:
            // (-2, -2, -2) to (12, 2, 2) merged with (2, 2, 2) to (8, 8, 8) prints (-2, -2, -2) to
            // (12, 8, 8).
            var box = capsule.GetBoundingBox().Merge(sphere.GetBoundingBox());
            Console.WriteLine($"Merged box: {Format(box.min)} to {Format(box.max)}");

            var configuration = new RobConfiguration();
            await configuration.SetAttributeValue("MOC", "ROBOT", "ROB_1", "name", "ROB_1");
            await configuration.SetAttributeValue("MOC", "ROBOT", "ROB_1", "use_joint_0", "rob1_1");
            await configuration.SetAttributeValue("MOC", "ROBOT", "ROB_1", "use_joint_1", "rob1_2");
            // This joint ends its name in locked, like the locked joints in the tests, so
            // GetJointNames leaves it out by default and the print lists only rob1_1, rob1_2.
            await configuration.SetAttributeValue("MOC", "ROBOT", "ROB_1", "use_joint_2", "rob1_3_locked");
            await configuration.SetVector3("ROBOT", "ROB_1", "base_frame_pos_", new Vector3(1000, 0, 0));
            // A quarter turn about z.
            await configuration.SetAttributeValue("MOC", "ROBOT", "ROB_1", "base_frame_orient_u0", Math.Sqrt(0.5));
            await configuration.SetAttributeValue("MOC", "ROBOT", "ROB_1", "base_frame_orient_u3", Math.Sqrt(0.5));
            Console.WriteLine($"Joints of ROB_1: {string.Join(", ", await configuration.GetJointNames("ROB_1"))}");
            var baseFrame = await configuration.GetMatrix4("ROBOT", "ROB_1");
            // The quarter turn takes (100, 0, 0) to (0, 100, 0), and the base position then adds
            // 1000 in x, giving (1000, 100, 0).
            Console.WriteLine($"Base frame maps (100, 0, 0) to {Format(baseFrame.MultiplyPoint(new Vector3(100, 0, 0)))}");

            var list = new UndoableNotificationList<Item>(null);
            list.Add(new Item());
            Console.WriteLine($"Items after Add: {list.Count}");
            // Undo pops the step that Add recorded and takes the item out again, so the counts
            // printed are 1 and then 0.
            UndoManager.Undo();
            Console.WriteLine($"Items after Undo: {list.Count}");
        }

        private static string Format(Vector3 v)
        {
            // Shows at most two decimals and drops trailing zeros, so 12.0 prints as 12.
            return $"({v.x:0.##}, {v.y:0.##}, {v.z:0.##})";
        }

        private class Item : IUndoableCollectionItem
        {
            public INotifyCollectionChanged ContainingCollection { get; set; }
        }
    }
}
