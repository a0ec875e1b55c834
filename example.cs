/*
 * Reconstructs a region from three stacked 4 × 4 squares, then prints its volume, the corners of
 * its bounding box and three random points in it.
 */
#:project src/ReconstructionService.csproj
using MathNet.Spatial.Euclidean;

// 4 x 4 squares on the planes z = 0, 1 and 2, on voxels of 0.5.
var contours = new[] { 0.0, 1, 2 }.Select(z => new[] { new Point3D(0, 0, z), new Point3D(4, 0, z), new Point3D(4, 4, z), new Point3D(0, 4, z) });

using var service = new ReconstructionService.ReconstructionService();
service.Initialize(contours, 0.5);
service.GetCorners(out var corners);
service.GetRandomROIPoints(3, out var points);
Console.WriteLine($"Volume: {service.CalculateVolume()}\nCorners: {string.Join(" ", corners)}\nRandom points: {string.Join(" ", points)}");
