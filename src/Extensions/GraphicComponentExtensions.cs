using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using System.Collections.Generic;
using System.Linq;

namespace SafeMoveCommon.Extensions
{
    public static class GraphicComponentExtensions
    {
        /// <summary>
        /// Collects mechanism vertices in the mechanism's frame by walking all of its graphic
        /// components.
        /// </summary>
        public static IEnumerable<Vector3> GetAllVertices(this Mechanism mechanism)
        {
            return GetAllVertices((IEnumerable<GraphicComponent>)mechanism.GraphicComponents);
        }

        public static IEnumerable<Vector3> GetAllVertices(this GraphicComponent gc)
        {
            return GetAllVertices(new GraphicComponent[] { gc });
        }

        /// <summary>
        /// Get all vertices for all nested graphic components in the parameter list
        /// </summary>
        /// <param name="components"></param>
        /// <returns></returns>
        public static IEnumerable<Vector3> GetAllVertices(IEnumerable<GraphicComponent> components)
        {
            var vertices = new List<Vector3>();

            foreach (GraphicComponent gc in components)
            {
                if (gc is Part part)
                {
                    // only return vertices as defined in the mesh - which is the same as AllLocalVertices, when the
                    // part component has been put into a design and has no own design instances as child.
                    // In addition to that also needs to transform the vertices using the matrix of the part
                    vertices.AddRange(GetAllPoints(part.Mesh).Select(p => part.Transform.Matrix.MultiplyPoint(p)));
                }
                else
                {
                    // check all child components, adding they will also be transformed by THIS components matrix
                    vertices.AddRange(GetAllVertices((IEnumerable<GraphicComponent>)gc.ChildInstances).Select(p => gc.Transform.Matrix.MultiplyPoint(p)));
                }
            }

            return vertices;
        }

        private static IEnumerable<Vector3> GetAllPoints(Mesh mesh)
        {
            var vertices = new List<Vector3>();

            // iterate over all mesh parts, all bodies, and all faces to get vertices
            foreach (MeshPart mp in mesh)
            {
                foreach (MeshBody mb in mp.Bodies)
                {                    
                    foreach (MeshFace mf in mb.Faces)
                    {
                        vertices.AddRange(mf.Vertices);
                    }
                }
            }

            return vertices;
        }
    }
}
