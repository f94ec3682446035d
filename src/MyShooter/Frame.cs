/*
 * Holds one named MD2 frame; Mesh fills vertexPool and normalsPool in step, so index i in both
 * lists belongs to the same vertex.
 */
using System.Collections.Generic;

namespace MyShooter
{
    public class Frame : IFrame
    {
        private string name;
        public List<Vertex> vertexPool = new List<Vertex>();
        public List<Vector3> normalsPool = new List<Vector3>();

        public Frame(string pn)
        {
            name = pn;
        }

        public string getName()
        {
            return name;
        }

        public void setName(string pn)
        {
            name = pn;
        }
    }
}
