/*
 * Declares a disposable service that is set up from groups of 3D points and a voxel size, then
 * queried for volume, ROI points and corners.
 */
using MathNet.Spatial.Euclidean;
using System;
using System.Collections.Generic;

namespace ReconstructionService
{
    public interface IReconstructionService : IDisposable
    {
        bool Initialize(IEnumerable<IEnumerable<Point3D>> _input_contours, double _voxel_size);
        double CalculateVolume();
        bool GetRandomROIPoints(uint iNumberOfPoints, out IList<Point3D> oSelection);
        bool GetCorners(out IList<Point3D> _oCorners);
    }
}
