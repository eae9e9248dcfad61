// Stand-in for the host SDK's ABB.Robotics.RobotStudio.Stations, written from this library's calls.
using System.Collections.Generic;
using ABB.Robotics.Math;

namespace ABB.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// Placement of a component relative to its parent.
    /// </summary>
    public class Transform
    {
        public Matrix4 Matrix { get; set; } = new Matrix4(new Vector3(), new Quaternion { q1 = 1 });
    }

    /// <summary>
    /// Component of a station, placed by its transform and holding child components.
    /// </summary>
    public class GraphicComponent
    {
        public Transform Transform { get; } = new Transform();
        public List<GraphicComponent> ChildInstances { get; } = new List<GraphicComponent>();
    }

    /// <summary>
    /// Component with geometry of its own.
    /// </summary>
    public class Part : GraphicComponent
    {
        public Mesh Mesh { get; } = new Mesh();
    }

    /// <summary>
    /// Robot or other mechanism made of graphic components.
    /// </summary>
    public class Mechanism
    {
        public List<GraphicComponent> GraphicComponents { get; } = new List<GraphicComponent>();
    }

    public class Mesh : List<MeshPart>
    {
    }

    public class MeshPart
    {
        public List<MeshBody> Bodies { get; } = new List<MeshBody>();
    }

    public class MeshBody
    {
        public List<MeshFace> Faces { get; } = new List<MeshFace>();
    }

    public class MeshFace
    {
        public List<Vector3> Vertices { get; } = new List<Vector3>();
    }
}
