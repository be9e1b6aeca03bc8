// Stand-in: the native Q-Morph engine is not in this source and no package serves it; gmsh's own
// recombination of the background triangles (gmshModelMeshRecombine) stands in for it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GmshCommon
{
    public partial class QMorph
    {
        /// <summary>
        /// Reports come back in the order of surfaceTags. For each surface, the background
        /// algorithms are tried in order: the whole mesh is cleared, the algorithm is set for this
        /// surface, and all surfaces are meshed again. The first algorithm that leaves triangles on
        /// the surface wins, and its triangles are then recombined. QMorph is true only if quads
        /// exist and no triangle remains.
        /// </summary>
        public static QMorphFaceReport[] QuadMeshSurfaces(int[] surfaceTags, bool smooth, int[] backgroundAlgorithms)
        {
            // With abort disabled, a failing gmsh call only sets the discarded ierr. A failed
            // attempt then shows up as zero triangles instead of ending the process.
            gmshOptionSetNumber("General.AbortOnError", 0, out _);
            gmshOptionSetNumber("Mesh.Smoothing", smooth ? 1 : 0, out _);
            QMorphFaceReport[] reports = new QMorphFaceReport[surfaceTags.Length];
            for (int i = 0; i < surfaceTags.Length; i++)
            {
                Stopwatch watch = Stopwatch.StartNew();
                int tag = surfaceTags[i];
                // This default Reason stays when every algorithm leaves zero triangles or the list
                // is empty, for example for a tag absent from the model.
                QMorphFaceReport report = new QMorphFaceReport { Tag = tag, Reason = "no background algorithm meshed the surface" };
                foreach (int algorithm in backgroundAlgorithms)
                {
                    // An empty dimTags list clears the mesh of every entity, so each attempt
                    // starts with no elements at all.
                    gmshModelMeshClear(null, UIntPtr.Zero, out _);
                    gmshModelMeshSetAlgorithm(2, tag, algorithm, out _);
                    gmshModelMeshGenerate(2, out _);
                    // Element type 2 is the 3-node triangle, so each triangle contributes 3 nodes
                    // × 3 coordinates = 9 doubles.
                    report.Triangles = Corners(2, tag).Length / 9;
                    if (report.Triangles > 0)
                    {
                        report.Background = algorithm;
                        gmshModelMeshRecombine(out _);
                        int left = Corners(2, tag).Length / 9;
                        double[] xyz = Corners(3, tag);
                        // Element type 3 is the 4-node quadrangle, so each quad contributes 4 × 3
                        // = 12 doubles.
                        report.Quads = xyz.Length / 12;
                        report.QMorph = report.Quads > 0 && left == 0;
                        report.Reason = report.QMorph ? null : left + " triangles left after recombining";
                        Measure(report, xyz);
                        break;
                    }
                }
                // The result is oriented and not combined, so it holds (dim, signed tag) pairs and
                // the curve tags sit at odd indices. A curve met twice marks the surface Periodic.
                // A curve that carries no 2-node line elements marks it Singular.
                gmshModelGetBoundary(new int[] { 2, tag }, (UIntPtr)2, out IntPtr dimTags, out UIntPtr dimTagCount, 0, 1, 0, out _);
                int[] boundary = Take<int>(dimTags, dimTagCount);
                HashSet<int> curves = new HashSet<int>();
                for (int k = 1; k < boundary.Length; k += 2)
                {
                    report.Periodic |= !curves.Add(Math.Abs(boundary[k]));
                    report.Singular |= Corners(1, Math.Abs(boundary[k])).Length == 0;
                }
                // The time covers every meshing attempt and the boundary checks.
                report.Seconds = watch.Elapsed.TotalSeconds;
                reports[i] = report;
            }
            return reports;
        }

        static void Measure(QMorphFaceReport report, double[] xyz)
        {
            // With no quads, the angle and condition fields keep their defaults.
            if (xyz.Length == 0)
            {
                return;
            }
            double[] conditions = new double[xyz.Length / 12];
            report.MinAngle = 180;
            for (int q = 0; q < xyz.Length / 3; q++)
            {
                // Corners are grouped in fours per quad and wrap around within each group: q=3
                // takes 0 as next, and q=4 takes 7 as previous.
                int next = 3 * (q % 4 == 3 ? q - 3 : q + 1);
                int previous = 3 * (q % 4 == 0 ? q + 3 : q - 1);
                double aa = 0, bb = 0, ab = 0;
                for (int k = 0; k < 3; k++)
                {
                    double a = xyz[next + k] - xyz[3 * q + k];
                    double b = xyz[previous + k] - xyz[3 * q + k];
                    aa += a * a;
                    bb += b * b;
                    ab += a * b;
                }
                // This gives |a×b| from |a|²|b|²−(a·b)², clamped at 0 against rounding.
                double cross = Math.Sqrt(Math.Max(0, aa * bb - ab * ab));
                // Atan2 returns the corner angle in [0,180]. For a=(1,0,0) and b=(0,1,0): ab=0,
                // cross=1, giving 90°.
                double angle = Math.Atan2(cross, ab) * 180 / Math.PI;
                report.MinAngle = Math.Min(report.MinAngle, angle);
                report.MaxAngle = Math.Max(report.MaxAngle, angle);
                // Each quad keeps its worst corner value (|a|²+|b|²)/(2|a×b|). The value is 1 for
                // a square corner and grows as the corner degenerates.
                conditions[q / 4] = Math.Max(conditions[q / 4], (aa + bb) / (2 * cross));
            }
            Array.Sort(conditions);
            // This is the nearest-rank 95th percentile. With 10 quads, ceil(9.5)−1=9 gives the
            // maximum; with 20 quads it gives index 18.
            report.P95Condition = conditions[(int)Math.Ceiling(0.95 * conditions.Length) - 1];
            report.MaxCondition = conditions[conditions.Length - 1];
        }

        /// <summary>
        /// Returns the node coordinates of every element of elementType on entity tag, three
        /// doubles per node. The node tags and parametric coordinates are freed unread.
        /// </summary>
        static double[] Corners(int elementType, int tag)
        {
            gmshModelMeshGetNodesByElementType(elementType, out IntPtr nodeTags, out _, out IntPtr coord, out UIntPtr coordCount, out IntPtr parametricCoord, out _, tag, 0, out _);
            gmshFree(nodeTags);
            gmshFree(parametricCoord);
            return Take<double>(coord, coordCount);
        }

        /// <summary>
        /// Copies count items out of the gmsh-allocated buffer, then frees that buffer, so the
        /// caller must not use data afterwards.
        /// </summary>
        static unsafe T[] Take<T>(IntPtr data, UIntPtr count) where T : unmanaged
        {
            T[] items = new ReadOnlySpan<T>((void*)data, (int)count).ToArray();
            gmshFree(data);
            return items;
        }

        [DllImport("gmsh")]
        static extern void gmshFree(IntPtr p);
        [DllImport("gmsh")]
        static extern void gmshOptionSetNumber(string name, double value, out int ierr);
        [DllImport("gmsh")]
        static extern void gmshModelMeshClear(int[] dimTags, UIntPtr dimTags_n, out int ierr);
        [DllImport("gmsh")]
        static extern void gmshModelMeshSetAlgorithm(int dim, int tag, int val, out int ierr);
        [DllImport("gmsh")]
        static extern void gmshModelMeshGenerate(int dim, out int ierr);
        [DllImport("gmsh")]
        static extern void gmshModelMeshRecombine(out int ierr);
        [DllImport("gmsh")]
        static extern void gmshModelGetBoundary(int[] dimTags, UIntPtr dimTags_n, out IntPtr outDimTags, out UIntPtr outDimTags_n, int combined, int oriented, int recursive, out int ierr);
        [DllImport("gmsh")]
        static extern void gmshModelMeshGetNodesByElementType(int elementType, out IntPtr nodeTags, out UIntPtr nodeTags_n, out IntPtr coord, out UIntPtr coord_n, out IntPtr parametricCoord, out UIntPtr parametricCoord_n, int tag, int returnParametricCoord, out int ierr);
    }
}
