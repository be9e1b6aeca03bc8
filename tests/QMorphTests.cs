/*
 * xUnit builds a new instance for each test, so every test runs in its own gmsh session. Each
 * session opens shapes.geo by a path relative to the test output directory and is finalized in
 * Dispose.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace GmshCommon.Tests
{
    public class QMorphTests : IDisposable
    {
        public QMorphTests()
        {
            gmshInitialize(0, IntPtr.Zero, 0, out _);
            gmshOpen("../../../../example/shapes.geo", out _);
        }

        public void Dispose()
        {
            gmshFinalize(out _);
        }

        [Fact]
        public void DefaultSettingsReportEachSurfaceInOrder()
        {
            // The call uses default settings. Surfaces 3 and 6 are expected to be periodic and
            // singular in shapes.geo. Tag 99 is absent, so it must still get a report with a
            // Reason.
            QMorphFaceReport[] reports = QMorph.QuadMeshSurfaces(new int[] { 1, 3, 6, 99 });
            Assert.True(reports[0].QMorph);
            Assert.Equal(6, reports[0].Background);
            Assert.True(reports[1].Periodic);
            Assert.True(reports[2].Singular);
            Assert.Equal(99, reports[3].Tag);
            Assert.False(reports[3].QMorph);
            Assert.NotNull(reports[3].Reason);
        }

        [Fact]
        public void CallerSettingsChooseTheBackground()
        {
            QMorphFaceReport report = QMorph.QuadMeshSurfaces(new int[] { 1 }, false, new int[] { 5 })[0];
            Assert.Equal(5, report.Background);
            // The lower bound always holds because |a×b| ≤ |a||b| ≤ (|a|²+|b|²)/2.
            Assert.InRange(report.P95Condition, 1, report.MaxCondition);
        }

        [DllImport("gmsh")]
        static extern void gmshInitialize(int argc, IntPtr argv, int readConfigFiles, out int ierr);
        [DllImport("gmsh")]
        static extern void gmshOpen(string fileName, out int ierr);
        [DllImport("gmsh")]
        static extern void gmshFinalize(out int ierr);
    }
}
