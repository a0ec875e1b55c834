// Stand-in for the native engine's 64-bit build, which no registry serves: a managed voxelizer.
using MathNet.Spatial.Euclidean;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReconstructionService
{
    /// <summary>
    /// A voxel is inside when its centre is inside an odd number of the nearest plane's contours.
    /// </summary>
    public class NativeReconstructionServiceWrapper64 : INativeReconstructionService
    {
        private List<Point3D> voxelCentres = new List<Point3D>();
        private double voxelSize;
        private volatile bool cancelled;
        private Random random = new Random();

        public bool Initialize(IEnumerable<IEnumerable<Point3D>> _input_contours, double _voxel_size)
        {
            voxelCentres.Clear();
            voxelSize = _voxel_size;
            var contours = _input_contours.Select(c => c.ToList()).Where(c => c.Count >= 3).ToList();
            if (contours.Count == 0 || _voxel_size <= 0)
                return false;

            var planes = contours.ToLookup(c => c[0].Z, c => new Polygon2D(c.Select(p => new Point2D(p.X, p.Y))));
            var points = contours.SelectMany(c => c).ToList();
            double[] Along(Func<Point3D, double> axis)
            {
                double low = points.Min(axis);
                int count = Math.Max(1, (int)Math.Ceiling((points.Max(axis) - low) / _voxel_size));
                return Enumerable.Range(0, count).Select(i => low + (i + 0.5) * _voxel_size).ToArray();
            }

            double[] xs = Along(p => p.X), ys = Along(p => p.Y);
            voxelCentres = (from z in Along(p => p.Z).TakeWhile(_ => !cancelled)
                let polygons = planes.OrderBy(plane => Math.Abs(plane.Key - z)).First()
                from y in ys
                from x in xs
                where polygons.Count(polygon => polygon.EnclosesPoint(new Point2D(x, y))) % 2 == 1
                select new Point3D(x, y, z)).ToList();
            if (cancelled)
                voxelCentres.Clear();
            return voxelCentres.Count > 0;
        }

        public double CalculateVolume()
        {
            return voxelCentres.Count * voxelSize * voxelSize * voxelSize;
        }

        public bool GetRandomROIPoints(uint iNumberOfPoints, out IList<Point3D> oSelection)
        {
            double Offset() => (random.NextDouble() - 0.5) * voxelSize;
            oSelection = voxelCentres.Count == 0 ? new List<Point3D>() : Enumerable.Range(0, (int)iNumberOfPoints)
                .Select(_ => voxelCentres[random.Next(voxelCentres.Count)] + new Vector3D(Offset(), Offset(), Offset())).ToList();
            return voxelCentres.Count > 0;
        }

        /// <summary>
        /// The corners of the box bounded by the outer faces of the inside voxels.
        /// </summary>
        public bool GetCorners(out IList<Point3D> _oCorners)
        {
            double[] Faces(Func<Point3D, double> axis) =>
                new[] { voxelCentres.Min(axis) - voxelSize / 2, voxelCentres.Max(axis) + voxelSize / 2 };
            _oCorners = voxelCentres.Count == 0 ? new List<Point3D>()
                : (from x in Faces(p => p.X) from y in Faces(p => p.Y) from z in Faces(p => p.Z) select new Point3D(x, y, z)).ToList();
            return voxelCentres.Count > 0;
        }

        public void CancelReconstruction()
        {
            cancelled = true;
        }

        public void Dispose()
        {
            voxelCentres.Clear();
        }
    }
}
