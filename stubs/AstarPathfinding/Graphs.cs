// Stand-in for the A* Pathfinding Project (Pathfinding): the AstarPath scene object, its graph data and grid graphs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pathfinding
{
    public abstract class NavGraph
    {
        public string name;
        public uint graphIndex;

        public abstract void Scan();

        internal abstract IEnumerable<GraphNode> AllNodes { get; }
    }

    public enum NumNeighbours
    {
        Four,
        Eight
    }

    /// <summary>
    /// A width x depth grid of square nodes lying in the XY plane (the 2D layout), centred on center.
    /// Scan makes every node walkable but those whose centre a 2D collider on collision.mask covers; callers mark
    /// nodes unwalkable or give them a penalty afterwards.
    /// </summary>
    public class GridGraph : NavGraph
    {
        public Vector3 center;
        public GraphCollision collision = new GraphCollision();
        public float nodeSize = 1f;
        public NumNeighbours neighbours = NumNeighbours.Eight;
        public GridNode[] nodes = new GridNode[0];

        public int Width { get; private set; }
        public int Depth { get; private set; }

        public void SetDimensions(int width, int depth, float nodeSize)
        {
            Width = width;
            Depth = depth;
            this.nodeSize = nodeSize;
        }

        public override void Scan()
        {
            nodes = new GridNode[Width * Depth];
            for (int z = 0; z < Depth; z++)
            {
                for (int x = 0; x < Width; x++)
                {
                    Vector3 pos = center + new Vector3((x + 0.5f - Width * 0.5f) * nodeSize, (z + 0.5f - Depth * 0.5f) * nodeSize, 0f);
                    nodes[z * Width + x] = new GridNode { graph = this, x = x, z = z, position = (Int3)pos,
                        Walkable = collision.mask == 0 || Physics2D.OverlapPoint(pos, new ContactFilter2D { useLayerMask = true, layerMask = collision.mask }, new List<Collider2D>()) == 0 };
                }
            }
        }

        internal override IEnumerable<GraphNode> AllNodes => nodes;

        /// <summary>The nodes whose centre lies in the bounds, seen from above the grid (z is ignored).</summary>
        public List<GraphNode> GetNodesInRegion(Bounds bounds)
        {
            return nodes.Where(n =>
            {
                Vector3 p = (Vector3)n.position;
                return p.x >= bounds.min.x && p.x <= bounds.max.x && p.y >= bounds.min.y && p.y <= bounds.max.y;
            }).Cast<GraphNode>().ToList();
        }

        internal GridNode GetNode(int x, int z)
        {
            return x < 0 || z < 0 || x >= Width || z >= Depth ? null : nodes[z * Width + x];
        }

        /// <summary>The closest point to p on the node's square.</summary>
        internal Vector3 ClosestPointOnNode(GridNode node, Vector3 p)
        {
            Vector3 c = (Vector3)node.position;
            float h = nodeSize * 0.5f;
            return new Vector3(Mathf.Clamp(p.x, c.x - h, c.x + h), Mathf.Clamp(p.y, c.y - h, c.y + h), c.z);
        }
    }

    /// <summary>The grid's obstacle test at scan: the layers whose colliders make a node unwalkable (none by default).</summary>
    public class GraphCollision
    {
        public LayerMask mask;
    }

    public class AstarData
    {
        public NavGraph[] graphs = new NavGraph[0];

        public GridGraph gridGraph => graphs.OfType<GridGraph>().FirstOrDefault();

        public NavGraph AddGraph(Type type)
        {
            NavGraph graph = (NavGraph)Activator.CreateInstance(type);
            graph.graphIndex = (uint)graphs.Length;
            graphs = graphs.Append(graph).ToArray();
            return graph;
        }
    }

    /// <summary>The scene's pathfinding object: holds the graphs and answers nearest-node and path queries at once.</summary>
    public class AstarPath : MonoBehaviour
    {
        public static AstarPath active;

        public AstarData data = new AstarData();
        public string[] tagNames = Enumerable.Range(0, 32).Select(i => i == 0 ? "Basic Ground" : "Tag " + i).ToArray();

        void Awake()
        {
            active = this;
        }

        void OnDestroy()
        {
            if (active == this)
            {
                active = null;
            }
        }

        public NNInfo GetNearest(Vector3 position)
        {
            return GetNearest(position, NNConstraint.None);
        }

        /// <summary>The suitable node nearest to position, measured in the XY plane, over the graphs the constraint allows.</summary>
        public NNInfo GetNearest(Vector3 position, NNConstraint constraint)
        {
            GraphNode best = null;
            float bestDist = float.MaxValue;
            foreach (NavGraph graph in data.graphs.Where(g => constraint.graphMask.Contains(g.graphIndex)))
            {
                foreach (GraphNode node in graph.AllNodes)
                {
                    float dist = ((Vector2)(Vector3)node.position - (Vector2)position).sqrMagnitude;
                    if (dist < bestDist && constraint.Suitable(node))
                    {
                        bestDist = dist;
                        best = node;
                    }
                }
            }
            return new NNInfo { node = best };
        }
    }
}
