// Stand-in for the A* Pathfinding Project (Pathfinding): graph nodes, integer positions, nearest-node constraints and tags.
using System;
using UnityEngine;

namespace Pathfinding
{
    /// <summary>A position in thousandths of a world unit, as nodes keep it.</summary>
    public struct Int3
    {
        public const int Precision = 1000;

        public int x;
        public int y;
        public int z;

        public Int3(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static explicit operator Vector3(Int3 p) => new Vector3(p.x, p.y, p.z) / Precision;

        public static explicit operator Int3(Vector3 v) => new Int3((int)Math.Round(v.x * Precision), (int)Math.Round(v.y * Precision), (int)Math.Round(v.z * Precision));
    }

    public abstract class GraphNode
    {
        public Int3 position;

        public bool Walkable { get; set; } = true;
        public uint Penalty { get; set; }
        public uint Tag { get; set; }

        internal NavGraph graph;
    }

    public abstract class GridNodeBase : GraphNode
    {
        internal int x;
        internal int z;
    }

    public class GridNode : GridNodeBase
    {
    }

    /// <summary>A free-standing node, such as either end of a NodeLink2.</summary>
    public class PointNode : GraphNode
    {
    }

    public struct NNInfo
    {
        public GraphNode node;
    }

    /// <summary>Which nodes a nearest-node query may return. None accepts any node.</summary>
    public class NNConstraint
    {
        public bool constrainWalkability = true;
        public bool walkable = true;
        internal int tags = -1;
        internal GraphMask graphMask = -1;

        public static NNConstraint None => new NNConstraint { constrainWalkability = false };

        internal bool Suitable(GraphNode node)
        {
            return (!constrainWalkability || node.Walkable == walkable) && ((tags >> (int)node.Tag) & 1) != 0;
        }
    }

    /// <summary>A bit per graph index; -1 takes every graph.</summary>
    public struct GraphMask
    {
        public int value;

        public static implicit operator GraphMask(int value) => new GraphMask { value = value };

        internal bool Contains(uint graphIndex) => ((value >> (int)graphIndex) & 1) != 0;
    }

    /// <summary>One of the 32 node tags, named in AstarPath.tagNames.</summary>
    public struct PathfindingTag
    {
        public uint value;

        public static PathfindingTag FromName(string tagName)
        {
            int index = Array.IndexOf(AstarPath.active.tagNames, tagName);
            if (index < 0)
            {
                throw new ArgumentException("There is no tag with the name '" + tagName + "'");
            }
            return new PathfindingTag { value = (uint)index };
        }
    }
}
