// Stand-in for Triangle.NET (TriangleNet): polygons of simple contours, triangulated by ear clipping.
using System;
using System.Collections.Generic;
using TriangleNet.Geometry;
using TriangleNet.Topology;

namespace TriangleNet.Geometry
{
    /// <summary>
    /// Polygon collects outer contours, and Triangulate turns each into triangles of one Mesh.
    /// Winding is read from the signed area, so either orientation works, and collinear points are
    /// dropped without a triangle; the triangles come from ear clipping, not the constrained
    /// Delaunay triangulation Triangle.NET makes.
    /// </summary>
    public class Vertex
    {
        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }

    public class Contour
    {
        public Contour(IEnumerable<Vertex> points)
        {
            Points = new List<Vertex>(points);
        }

        public List<Vertex> Points { get; }
    }

    public class Polygon
    {
        readonly List<Contour> contours = new List<Contour>();

        public void Add(Contour contour, bool hole = false)
        {
            if (hole)
            {
                // Triangle.NET leaves holes empty in the mesh; this stub throws instead.
                throw new NotSupportedException("TriangleNet stand-in: holes are not triangulated");
            }
            contours.Add(contour);
        }

        /// <summary>Splits each contour into triangles that cover it exactly; a self-crossing contour stops where no ear is left.</summary>
        public Mesh Triangulate()
        {
            var triangles = new List<Triangle>();
            foreach (var contour in contours)
            {
                var ring = new List<Vertex>(contour.Points);
                if (ring.Count > 1 && ring[0].X == ring[ring.Count - 1].X && ring[0].Y == ring[ring.Count - 1].Y)
                {
                    ring.RemoveAt(ring.Count - 1);
                }
                double area = 0;
                for (int i = 0; i < ring.Count; i++)
                {
                    Vertex p = ring[i], q = ring[(i + 1) % ring.Count];
                    area += p.X * q.Y - q.X * p.Y;
                }
                double turn = area < 0 ? -1 : 1;
                int at = 0, misses = 0;
                while (ring.Count >= 3 && misses < ring.Count)
                {
                    at %= ring.Count;
                    Vertex a = ring[(at + ring.Count - 1) % ring.Count], b = ring[at], c = ring[(at + 1) % ring.Count];
                    double cross = turn * Cross(a, b, c);
                    if (cross == 0 || ring.Count == 3 || (cross > 0 && !ring.Exists(p => p != a && p != b && p != c && Inside(p, a, b, c, turn))))
                    {
                        if (cross > 0)
                        {
                            triangles.Add(new Triangle(a, b, c));
                        }
                        ring.RemoveAt(at);
                        misses = 0;
                    }
                    else
                    {
                        at++;
                        misses++;
                    }
                }
            }
            return new Mesh(triangles);
        }

        static double Cross(Vertex a, Vertex b, Vertex c) => (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);

        static bool Inside(Vertex p, Vertex a, Vertex b, Vertex c, double turn) =>
            turn * Cross(a, b, p) >= 0 && turn * Cross(b, c, p) >= 0 && turn * Cross(c, a, p) >= 0;
    }
}

namespace TriangleNet.Topology
{
    public class Triangle
    {
        readonly Vertex[] vertices;

        public Triangle(Vertex a, Vertex b, Vertex c)
        {
            vertices = new[] { a, b, c };
        }

        public Vertex GetVertex(int index) => vertices[index];
    }
}

namespace TriangleNet
{
    public class Mesh
    {
        public Mesh(ICollection<Triangle> triangles)
        {
            Triangles = triangles;
        }

        public ICollection<Triangle> Triangles { get; }
    }
}
