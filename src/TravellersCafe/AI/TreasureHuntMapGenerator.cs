/*
 * Builds a fresh treasure-hunt map. It picks a map template, triangulates its spawn polygon with
 * TriangleNet, and scatters dig spots and then decors at uniformly random points inside it,
 * retrying each placement until it overlaps nothing already placed. Each dig spot's loot type
 * comes from RollLootSpec, which keeps per-type weights on game.treasureHuntManager across maps,
 * and Init must run first to seed and prune those weights. All randomness goes through
 * game.Random.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using TriangleNet.Geometry;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public class TreasureHuntMapGenerator
    {
        /// <summary>
        /// Adds a weight entry for each configured base weight the manager lacks, then drops every
        /// entry whose base weight is zero or below. Existing grown weights survive between maps.
        /// </summary>
        static void Init(CoreGame game)
        {
            var settings = TreasureHuntSettings.GetSettings();
            var treasureHuntManager = game.treasureHuntManager;

            foreach (var baseWeight in settings.digBaseWeights)
            {
                if (treasureHuntManager.GetWeight(baseWeight.specType) == null)
                {
                    treasureHuntManager.SetWeight(baseWeight.specType, baseWeight.weight);
                }
            }

            //Clear out all weights without a positive base weight
            for (var weightIndex = 0; weightIndex < treasureHuntManager.weights.Count;)
            {
                if (settings.GetDigBaseWeight(treasureHuntManager.weights[weightIndex].specType) <= SkyNum.Zero)
                {
                    treasureHuntManager.weights.RemoveAt(weightIndex);
                }
                else
                {
                    weightIndex++;
                }
            }
        }


        /// <summary>
        /// Makes a weighted pick in which types not chosen grow by their base weight and the chosen
        /// one resets to its base, so long-missed types become likelier. For example, with weights
        /// A 10 and B 20 equal to their bases and a roll of 15, A leaves 5 so A grows to 20; B
        /// takes the roll to -15, so B is chosen and reset to 20.
        /// </summary>
        static SpecType RollLootSpec(CoreGame game)
        {
            var settings = TreasureHuntSettings.GetSettings();
            var treasureHuntManager = game.treasureHuntManager;
            var totalWeight = treasureHuntManager.GetTotalWeight();
            var roll = game.Random.Range(SkyNum.Zero, totalWeight);
            SpecType specType = default;

            for (var weightIndex = 0; weightIndex < treasureHuntManager.weights.Count; weightIndex++)
            {
                var w = treasureHuntManager.weights[weightIndex].specType;
                roll -= treasureHuntManager.weights[weightIndex].weight;

                if (roll <= SkyNum.Zero)
                {
                    specType = w;
                    // Setting roll to MaxValue stops later entries from matching, so they all just
                    // grow.
                    roll = SkyNum.MaxValue;

                    //Reset to base weight
                    treasureHuntManager.weights[weightIndex].weight = settings.GetDigBaseWeight(w);
                }
                else
                {
                    treasureHuntManager.weights[weightIndex].weight += settings.GetDigBaseWeight(w);
                }
            }

            return specType;
        }

        public static TreasureHuntMap GenerateNewMap(CoreGame game)
        {
            var treasureHuntManager = game.treasureHuntManager;

            Init(game);


            //Dig spots
            var minDigSpots = 4;
            var maxDigSpots = 6;
            var digSpotsToGenerate = game.Random.Range(minDigSpots, maxDigSpots);

            var map = new TreasureHuntMap();

            map.digSpots = new List<TreasureHuntDigSpot>();
            map.decors = new List<TreasureHuntDecor>();

            var chosenMap = ChooseNextMap(game);
            var data = TreasureHuntMapData.GetMapDataById(chosenMap);
            map.templateId = chosenMap;
            map.digIndexes = new List<int>();

            {
                var triangles = new List<TriangleNet.Topology.Triangle>();

                triangles.AddRange(Triangulate(data.spawnPolygon));

                var area = GetPolygonArea(triangles);

                for (var i = 0; i < digSpotsToGenerate; ++i)
                {
                    var digSpot = new TreasureHuntDigSpot();

                    // instanceId is the loop index, so a dropped spot leaves a gap in the ids;
                    // lookups go through GetDigSpotIndex rather than position.
                    digSpot.instanceId = i;
                    digSpot.specType = RollLootSpec(game);
                    digSpot.isClaimed = false;

                    var maxTries = 50;
                    var localPlacementTries = 0;

                    for (localPlacementTries = 0; localPlacementTries < maxTries; localPlacementTries++)
                    {
                        var t = GetRandomTriangle(game.Random, (float) area, triangles);
                        var v = RandomWithinTriangle(game.Random, t);

                        digSpot.pos = v;
                        // Dig spots are placed before any decor, so here they only have to avoid
                        // earlier dig spots; decors later avoid both.
                        if (GetIntersectingObject(digSpot, map) == null)
                        {
                            break;
                        }
                    }

                    // A spot that fails all 50 placement tries is dropped and its weight roll is
                    // wasted. The map only throws when it holds fewer than minDigSpots.
                    if (localPlacementTries < maxTries)
                    {
                        map.digSpots.Add(digSpot);
                    }
                    else if (map.digSpots.Count < minDigSpots)
                    {
                        throw new UnityException(
                            "[TreasureHuntMapGenerator].GenerateNewMap Failed To Generate Min Num DigSpots on: " +
                            chosenMap);
                    }
                }


                //Decors
                {
                    var decorIds = new List<string>(data.decorTemplateIds);
                    decorIds = ArrayUtil.ShuffleList(decorIds, game.Random);

                    var minDecorsSpots = 2;
                    var maxDecorSpots = 5;
                    var decorsToGenerate = game.Random.Range(minDecorsSpots, maxDecorSpots);

                    // The loop is also bounded by the shuffled id list, so each decor template
                    // appears at most once. A decor that can't be placed in 50 tries is skipped
                    // without error.
                    for (var i = 0; i < decorsToGenerate && i < decorIds.Count; ++i)
                    {
                        var decor = new TreasureHuntDecor();

                        decor.templateId = decorIds[i];

                        var maxTries = 50;
                        int localPlacementTries;

                        for (localPlacementTries = 0; localPlacementTries < maxTries; localPlacementTries++)
                        {
                            // Scale is rerolled on each try, so the size tested for overlap is the
                            // one that is kept.
                            decor.scale = game.Random.Range(0.75f, 1.1f);

                            var t = GetRandomTriangle(game.Random, (float) area, triangles);
                            var v = RandomWithinTriangle(game.Random, t);

                            decor.pos = v;

                            if (GetIntersectingObject(decor, map) == null)
                            {
                                break;
                            }
                        }

                        if (localPlacementTries < maxTries)
                        {
                            decor.isFlipped = game.Random.Range(0, 2) == 0;
                            map.decors.Add(decor);
                        }
                    }
                }
            }

            return map;
        }


        /// <summary>
        /// Draws up to 10 random templates and returns the first that differs from the current
        /// map's templateId. The tenth draw is returned even if it matches, so a single template
        /// still yields a map. With no current map, the first draw is taken.
        /// </summary>
        static string ChooseNextMap(CoreGame game)
        {
            var allMaps = TreasureHuntMapData.GetAllMapData();
            var maxTries = 10;

            for (var i = 0; i < maxTries; i++)
            {
                var chosenMap = allMaps[game.Random.Range(0, allMaps.Count)];

                if (chosenMap.templateId != game.treasureHuntManager.treasureHuntMap?.templateId ||
                    i == maxTries - 1)
                {
                    return chosenMap.templateId;
                }
            }

            return null;
        }

        /// <summary>
        /// Wraps the points as one TriangleNet contour and triangulates it, so a concave spawn
        /// polygon splits into triangles covering its inside.
        /// </summary>
        static ICollection<TriangleNet.Topology.Triangle> Triangulate(IEnumerable<Vector2> points)
        {
            var poly = new TriangleNet.Geometry.Polygon();

            var newPoints = new List<Vertex>();

            foreach (var p in points)
            {
                newPoints.Add(new Vertex(p.x, p.y));
            }

            poly.Add(new Contour(newPoints));

            return poly.Triangulate().Triangles;
        }

        static double GetPolygonArea(ICollection<TriangleNet.Topology.Triangle> triangles)
        {
            var totalArea = 0.0;

            foreach (var t in triangles)
            {
                totalArea += GetTriangleArea(t);
            }

            return totalArea;
        }

        /// <summary>
        /// The two edge vectors become Vector3 with z 0, so the cross product's length is the
        /// parallelogram area and half of it is the triangle's. For example, (0,0), (2,0), (0,2)
        /// gives 4 × 0.5 = 2.
        /// </summary>
        static double GetTriangleArea(TriangleNet.Topology.Triangle t)
        {
            var v0 = t.GetVertex(0);
            var v1 = t.GetVertex(1);
            var v2 = t.GetVertex(2);

            var v00 = new Vector2((float)v0.X, (float)v0.Y);
            var v11 = new Vector2((float)v1.X, (float)v1.Y);
            var v22 = new Vector2((float)v2.X, (float)v2.Y);

            return Vector3.Cross(v00 - v11, v00 - v22).magnitude * 0.5f;
        }

        /// <summary>
        /// Picks a triangle with probability proportional to its area by subtracting areas from a
        /// random offset in [0, area] until it drops to zero or below. The last triangle is the
        /// fallback when float rounding leaves the offset slightly positive.
        /// </summary>
        static TriangleNet.Topology.Triangle
            GetRandomTriangle(RandomUtil.Generator random, float area,
                List<TriangleNet.Topology.Triangle> triangles)
        {
            var areaOffset = random.Range(0.0f, area);

            for (var i = 0; i < triangles.Count; i++)
            {
                areaOffset -= (float) GetTriangleArea(triangles[i]);

                if (areaOffset <= 0.0f)
                {
                    return triangles[i];
                }
            }

            return triangles[triangles.Count - 1];
        }

        /// <summary>
        /// Square-rooting the first draw makes the barycentric weights uniform over the triangle's
        /// area; without it, points would bunch near vertex 0. The three weights always sum to 1.
        /// </summary>
        static Vector2 RandomWithinTriangle(RandomUtil.Generator random, TriangleNet.Topology.Triangle t)
        {
            var r1 = Mathf.Sqrt(random.Range(0.0f, 1.0f));
            var r2 = random.Range(0.0f, 1.0f);

            float w0 = 1 - r1;
            float w1 = r1 * (1 - r2);
            float w2 = r1 * r2;

            var v0 = t.GetVertex(0);
            var v1 = t.GetVertex(1);
            var v2 = t.GetVertex(2);

            var v00 = new Vector2((float)v0.X, (float)v0.Y);
            var v11 = new Vector2((float)v1.X, (float)v1.Y);
            var v22 = new Vector2((float)v2.X, (float)v2.Y);

            return w0 * v00 + w1 * v11 + w2 * v22;
        }


        /// <summary>
        /// Returns the first dig spot, then decor, that curObject intersects, or null when the spot
        /// is free; the caller only tests for null.
        /// </summary>
        static TreasureHuntObject GetIntersectingObject(TreasureHuntObject curObject, TreasureHuntMap map)
        {
            foreach (var digSpot in map.digSpots)
            {
                if (curObject.IsIntersecting(digSpot))
                {
                    return digSpot;
                }
            }

            foreach (var decor in map.decors)
            {
                if (curObject.IsIntersecting(decor))
                {
                    return decor;
                }
            }

            return null;
        }
    }
}
