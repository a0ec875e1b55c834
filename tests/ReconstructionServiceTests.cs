/*
 * Checks ReconstructionService against stacked square contours: the volume and bounding corners of
 * a solid box, the volume and random points of a ring with a hole, the failures when a contour or
 * the voxel size is unusable, and the state after Dispose.
 */
using MathNet.Spatial.Euclidean;
using System.Linq;
using Xunit;

namespace ReconstructionService.Tests
{
    public class ReconstructionServiceTests
    {
        private static Point3D[][] Squares(double low, double high)
        {
            return new[] { 0.0, 1, 2 }.Select(z => new[]
            {
                new Point3D(low, low, z), new Point3D(high, low, z), new Point3D(high, high, z), new Point3D(low, high, z),
            }).ToArray();
        }

        [Fact]
        public void BoxHasItsVolumeAndCorners()
        {
            using var service = new ReconstructionService();

            Assert.True(service.Initialize(Squares(0, 10), 0.5));
            // Squares of 10 × 10 spanning z = 0 to 2 give 10 · 10 · 2 = 200, compared to 9 decimal
            // places.
            Assert.Equal(200, service.CalculateVolume(), 9);
            Assert.True(service.GetCorners(out var corners));
            // The eight expected corners are compared in order, with x varying slowest and z
            // fastest.
            Assert.Equal(from x in new[] { 0.0, 10 } from y in new[] { 0.0, 10 } from z in new[] { 0.0, 2 } select new Point3D(x, y, z), corners);
        }

        [Fact]
        public void RingLosesTheHoleAndItsRandomPointsAvoidIt()
        {
            using var service = new ReconstructionService();

            Assert.True(service.Initialize(Squares(0, 10).Concat(Squares(3, 7)), 1));
            // The 3 to 7 hole takes 16 of the 100 units of area per unit of height, so (100 − 16)
            // · 2 = 168.
            Assert.Equal((100 - 16) * 2, service.CalculateVolume(), 9);
            Assert.True(service.GetRandomROIPoints(500, out var points));
            Assert.Equal(500, points.Count);
            Assert.DoesNotContain(points, p => p.X is > 3 and < 7 && p.Y is > 3 and < 7);
        }

        [Fact]
        public void NothingToBuildLeavesNoRegion()
        {
            using var service = new ReconstructionService();

            Assert.False(service.Initialize(new[] { Squares(0, 10)[0].Take(2) }, 1));
            Assert.True(service.Initialize(Squares(0, 10), 1));
            // A zero voxel size fails, and the asserts below show that the region from the
            // previous successful call is gone.
            Assert.False(service.Initialize(Squares(0, 10), 0));
            Assert.False(service.GetRandomROIPoints(3, out var points));
            Assert.Empty(points);
            Assert.False(service.GetCorners(out var corners));
            Assert.Empty(corners);
        }

        [Fact]
        public void DisposeCancelsAndReleasesTheEngine()
        {
            var service = new ReconstructionService();
            Assert.True(service.Initialize(Squares(0, 10), 1));

            service.Dispose();

            Assert.Equal(0, service.CalculateVolume());
            Assert.False(service.Initialize(Squares(0, 10), 1));
        }
    }
}
