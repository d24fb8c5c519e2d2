/*
 * Picks random room positions for special drops inside each room view's spawn polygon collider.
 * Both public methods turn the collider's points into room space and triangulate them with
 * Triangle.NET. They pick a triangle with a chance proportional to its area, take an even random
 * point inside it, and reject points that land on a cafe object's drop collider, retrying up to 50
 * times with the game's random generator. One method also keeps the point near a spawner; the
 * other keeps it away from positions already spawned.
 */
using System.Collections.Generic;
using System.Linq;
using RandomUtil;
using Miraren.TravellersCafe.View;
using TriangleNet.Geometry;
using TriangleNet.Topology;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// Spawn position helpers for special drops.
    /// </summary>
    public static class SpecialDropSpawner
    {
        /// <summary>
        /// Get spawn position ignoring other room positions
        /// </summary>
        public static Vector2 GetSpecialDropItemRoomPosByMaxDist(GameLogicContext context, string roomId, Vector2 spawnerPos, float maxDistance = 1f)
        {
            // An empty room id returns Vector2.zero without looking up the view.
            if (string.IsNullOrEmpty(roomId))
                return Vector2.zero;

            RoomView roomView = context.view.GetRoomViewByRoomId(roomId);

            var spawnPolygon = ConvertSpawnPolygonToPoints(roomView.specialDropsSpawnPolygon);
            var triangles = new List<Triangle>();
            triangles.AddRange(Triangulate(spawnPolygon));

            // remove triangles that are too far away
            int removeIndex = 0;
            float maxDistSqr = maxDistance * maxDistance;
            while (removeIndex < triangles.Count)
            {
                Triangle t = triangles[removeIndex];
                bool keepTriangle = false;
                // A triangle stays if any of its three vertices is strictly within maxDistance. A
                // kept triangle can still reach past that distance, so the sampling loop checks
                // the point itself.
                for (int i = 0; i < 3; i++)
                {
                    var vertex = t.GetVertex(i);
                    Vector2 vertexPos = new Vector2((float)vertex.X, (float)vertex.Y);
                    float distSqr = (vertexPos - spawnerPos).sqrMagnitude;
                    if (distSqr < maxDistSqr)
                    {
                        keepTriangle = true;
                        break;
                    }
                }

                if (!keepTriangle)
                    triangles.RemoveAt(removeIndex);
                else
                    removeIndex++;
            }

            // With no triangle near enough, the whole polygon is used and the distance check
            // below decides.
            if (triangles.Count == 0)
                triangles.AddRange(Triangulate(spawnPolygon));

            // Only the kept triangles are summed, so the weighted pick covers just those
            // triangles.
            double area = GetPolygonArea(triangles);

            // Maximum number of tries to attempt to avoid an infinite loop
            int maxTries = 50;
            Vector2 roomPos = Vector2.zero;
            // A point passes when it hits no object and lies within maxDistance (inclusive). If no
            // try passes, the last sampled point is returned as it is.
            for (int i = 0; i < maxTries; i++)
            {
                // If no triangle was kept, the list holds the whole polygon, so it is not empty
                // here.
                Triangle triangle = GetRandomTriangle(context.game.Random, (float)area, triangles);
                roomPos = RandomWithinTriangle(context.game.Random, triangle);

                if (IsIntersectingObject(roomView, roomPos) == null)
                {
                    float distSqr = (roomPos - spawnerPos).sqrMagnitude;
                    if (distSqr <= maxDistSqr)
                        break;
                }
            }

            return roomPos;
        }

        /// <summary>
        /// Get spawn position.
        /// </summary>
        public static Vector2 GetSpecialDropItemRoomPos(GameLogicContext context, string roomId, List<Vector2> spawnedRoomPositions = null, float minDistance = 2f)
        {
            // An empty room id returns Vector2.zero.
            if (string.IsNullOrEmpty(roomId))
                return Vector2.zero;

            RoomView roomView = context.view.GetRoomViewByRoomId(roomId);

            var spawnPolygon = ConvertSpawnPolygonToPoints(roomView.specialDropsSpawnPolygon);
            var triangles = new List<Triangle>();
            triangles.AddRange(Triangulate(spawnPolygon));
            double area = GetPolygonArea(triangles);

            // Maximum number of tries to attempt to avoid an infinite loop
            int maxTries = 50;
            Vector2 roomPos = Vector2.zero;
            // Holds the latest point that missed every object, even if it was too near others; it
            // stays zero if no point missed them.
            Vector2 alternateForNextRound = Vector2.zero;
            bool pickedAlternate = false;
            // The loop ends at the first point that misses every object and keeps minDistance from
            // all the given positions.
            for (int i = 0; i < maxTries; i++)
            {
                Triangle triangle = GetRandomTriangle(context.game.Random, (float)area, triangles);
                roomPos = RandomWithinTriangle(context.game.Random, triangle);

                if (IsIntersectingObject(roomView, roomPos) == null)
                {
                    alternateForNextRound = roomPos;

                    // ensure not spawning too near other spawned positions
                    if (!IsTooNear(roomPos, spawnedRoomPositions, minDistance))
                    {
                        pickedAlternate = true;
                        break;
                    }
                }
            }

            // When no try met both rules, the latest object-free point is used instead, or
            // Vector2.zero if every try hit an object.
            if (!pickedAlternate)
            {
                return alternateForNextRound;
            }

            return roomPos;
        }

        /// <summary>
        /// Collider points are local to the collider, so its offset is added to each one. Returns
        /// null when the room has no collider.
        /// </summary>
        private static List<Vector2> ConvertSpawnPolygonToPoints(PolygonCollider2D polyColl)
        {
            if (polyColl == null)
                return null;

            var originalPoints = polyColl.points;
            var points = new List<Vector2>(originalPoints.Length);
            for (int i = 0; i < originalPoints.Length; i++)
            {
                points.Add(originalPoints[i] + polyColl.offset);
            }

            return points;
        }

        private static ICollection<Triangle> Triangulate(IEnumerable<Vector2> points)
        {
            // Builds one contour from the points in the given order. The false flag adds it as an
            // outline, not a hole, and the mesh's triangles fill its inside.
            var polygon = new Polygon();

            // Create vertices for the points
            List<Vertex> vertices = new List<Vertex>();
            foreach (Vector2 point in points)
            {
                vertices.Add(new Vertex(point.x, point.y));
            }

            // Create a polygon from the vertices
            polygon.Add(new Contour(vertices), false);

            // Triangulate the polygon
            var mesh = polygon.Triangulate();
            return mesh.Triangles;
        }

        private static double GetPolygonArea(ICollection<Triangle> triangles)
        {
            double totalArea = 0;
            foreach (var triangle in triangles)
            {
                totalArea += GetTriangleArea(triangle);
            }

            return totalArea;
        }

        private static double GetTriangleArea(Triangle t)
        {
            var p1 = t.GetVertex(0);
            var p2 = t.GetVertex(1);
            var p3 = t.GetVertex(2);
            Vector2 u1 = new Vector2((float)p1.X, (float)p1.Y);
            Vector2 u2 = new Vector2((float)p2.X, (float)p2.Y);
            Vector2 u3 = new Vector2((float)p3.X, (float)p3.Y);

            // The 2D vectors widen to Vector3 with z = 0, so the cross product's length is the
            // parallelogram's area and half of it is the triangle's. For (0,0), (1,0) and (0,1),
            // the differences (-1,0) and (0,-1) give a length of 1, so the area is 0.5.
            double area = Vector3.Cross(u1 - u2, u1 - u3).magnitude * 0.5f;
            return area;
        }

        private static Triangle GetRandomTriangle(Generator random, float area, List<Triangle> triangles)
        {
            // Each triangle's area is subtracted from a random value between 0 and area. With
            // areas 1 and 3 and r = 2.5, r drops to 1.5 and then to -1.5, so the second triangle
            // is picked. The final return covers rounding that leaves r just above zero.
            float r = random.Range(0, area);
            for (int i = 0; i < triangles.Count; ++i)
            {
                r -= (float)GetTriangleArea(triangles[i]);
                if (r <= 0.0f)
                    return triangles[i];
            }
            return triangles[triangles.Count - 1];
        }

        private static Vector2 RandomWithinTriangle(Generator random, Triangle t)
        {
            var p1 = t.GetVertex(0);
            var p2 = t.GetVertex(1);
            var p3 = t.GetVertex(2);
            Vector2 u1 = new Vector2((float)p1.X, (float)p1.Y);
            Vector2 u2 = new Vector2((float)p2.X, (float)p2.Y);
            Vector2 u3 = new Vector2((float)p3.X, (float)p3.Y);
            
            // The square root of r1 spreads points evenly over the area instead of bunching them
            // near u1, and a + b + c is 1. For example, r1 = 0 gives u1, while r1 = 1 gives u2
            // when r2 = 0 and u3 when r2 = 1.
            float r1 = Mathf.Sqrt(random.Range(0f, 1f));
            float r2 = random.Range(0f, 1f);

            float a = 1 - r1;
            float b = r1 * (1 - r2);
            float c = r2 * r1;
          
            return a * u1 + b * u2 + c * u3;
        }

        private static CafeObjectView IsIntersectingObject(RoomView roomView, Vector2 roomPos)
        {
            // Object colliders are tested in world space, so the room position is converted first.
            // Null views and views with no drop collider are skipped, and the first object hit is
            // returned.
            var pos = roomView.RoomToWorldPosition(roomPos);
            foreach (var cafeObject in roomView.GetAllCafeObjectViews())
            {
                if (cafeObject?.specialDropColl != null && cafeObject.specialDropColl.IsIntersecting(pos))
                    return cafeObject;
            }
            return null;
        }

        /// <summary>
        /// Check if newly spawned room pos is not too near other poss.
        /// </summary>
        private static bool IsTooNear(Vector2 pos, List<Vector2> otherPos, float minDistance)
        {
            // With no list or a distance of zero or less, no position counts as too near.
            if (otherPos == null || minDistance <= 0f)
                return false;

            float minDistSqr = minDistance * minDistance;

            foreach (Vector2 op in otherPos)
            {
                var distSqr = (op - pos).sqrMagnitude;
                // A distance exactly equal to minDistance counts as too near.
                if(distSqr <= minDistSqr)
                    return true;
            }

            return false;
        }
    }
}
