/*
 * Lists every pair of overlapping cells between one selected puzzle piece and all other pieces,
 * using the transformed cells in each piece's CubesCopy. CubesCopy must be filled, for example by
 * TransformCubes, on every piece before the call, or the loops below throw.
 */
using System.Collections.Generic;

namespace MengerSpongeClipping
{
    public static class CollisionDetection
    {
        public static List<string> GetIntersectingCubes(int selectedPiece, SomaPiece[] somaPieces)
        {
            List<string> intersections = new List<string>();

            // selectedPiece is an index into somaPieces. The same piece is skipped later through
            // Equals, so only other pieces are compared with it.
            SomaPiece somaPiece1 = somaPieces[selectedPiece];

            if (somaPiece1.Cubes == null)
            {
                System.Diagnostics.Debug.WriteLine(string.Format("piece {0} has null Cubes", somaPiece1.Name));
                throw new System.Exception(string.Format("piece {0} has null Cubes", somaPiece1.Name));
            }

            int intersectionCount = 0;

            // Each pair is tested in both argument orders. The second order runs only when the
            // first finds nothing, so a pair adds at most one entry.
            foreach (Cube3D cube1 in somaPiece1.CubesCopy)
            {
                if (cube1 == null) continue;

                foreach (SomaPiece somaPiece2 in somaPieces)
                {
                    if (somaPiece2.Equals(somaPiece1)) continue;

                    if (somaPiece2.CubesCopy == null)
                    {
                        System.Diagnostics.Debug.WriteLine(string.Format("piece {0} has null CubesCopy", somaPiece2.Name));
                        throw new System.Exception(string.Format("piece {0} has null CubesCopy", somaPiece2.Name));
                    }

                    foreach (Cube3D cube2 in somaPiece2.CubesCopy)
                    {
                        if (cube2 == null) throw new System.Exception(string.Format("piece {0} has a null cube", somaPiece2.Name));

                        if (Cube3D.CubesIntersect(cube1, cube2))
                        {
                            intersectionCount++;

                            // Entries are numbered from 1 in the order found and give the other
                            // piece's name followed by the selected cell Id and the other cell Id.
                            // An empty list means no overlap was found.
                            string intersectString = string.Format("{0}. {1}, ({2}, {3})", intersectionCount, somaPiece2.Name, cube1.Id, cube2.Id);
                            System.Diagnostics.Debug.WriteLine(intersectString); // writes to debug output window
                            intersections.Add(intersectString);
                        }
                        else if (Cube3D.CubesIntersect(cube2, cube1))
                        {
                            intersectionCount++;

                            string intersectString = string.Format("{0}. {1}, ({2}, {3})", intersectionCount, somaPiece2.Name, cube1.Id, cube2.Id);
                            System.Diagnostics.Debug.WriteLine(intersectString); // writes to debug output window
                            intersections.Add(intersectString);
                        }
                    }
                }
            }

            System.Diagnostics.Debug.WriteLine(string.Format("intersections: {0}", intersectionCount));

            return intersections;
        }
    }
}
