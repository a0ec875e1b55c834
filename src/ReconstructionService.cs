/*
 * Forwards each call to a wrapper picked by process bitness at construction, and runs every call
 * under one lock so only one thread reaches the wrapper at a time. When no wrapper exists, the
 * queries return -1.0, false or an empty list instead of calling through. Disposal cancels the
 * wrapper's work before disposing it, and happens once.
 */
using MathNet.Spatial.Euclidean;
using System;
using System.Collections.Generic;

namespace ReconstructionService
{
    public class ReconstructionService : IReconstructionService
    {
        /// <summary>
        /// Only the constructor assigns this, yet every method null-checks it before use.
        /// </summary>
        private INativeReconstructionService NativeServiceInstance;
        private object NativeServiceInstanceLock = new object();
        private bool disposedValue;

        public ReconstructionService()
        {
            NativeServiceInstance = CreateReconstructionServiceWrapper();
        }

        public double CalculateVolume()
        {
            // With no wrapper, -1.0 comes back in place of a volume.
            lock (NativeServiceInstanceLock)
                return NativeServiceInstance?.CalculateVolume() ?? -1.0;
        }

        public bool GetRandomROIPoints(uint iNumberOfPoints, out IList<Point3D> oSelection)
        {
            lock (NativeServiceInstanceLock)
            {
                // The out list must be set on every path, so an empty list is returned alongside
                // false.
                if (NativeServiceInstance == null)
                {
                    oSelection = new List<Point3D>();
                    return false;
                }

                return NativeServiceInstance.GetRandomROIPoints(iNumberOfPoints, out oSelection);

            }
        }

        public bool GetCorners(out IList<Point3D> oCorners)
        {
            lock (NativeServiceInstanceLock)
            {
                if (NativeServiceInstance == null)
                {
                    oCorners = new List<Point3D>();
                    return false;
                }

                return NativeServiceInstance.GetCorners(out oCorners);
            }
        }

        public bool Initialize(IEnumerable<IEnumerable<Point3D>> _input_contours, double _voxel_size)
        {
            lock (NativeServiceInstanceLock)
                return NativeServiceInstance?.Initialize(_input_contours, _voxel_size) ?? false;
        }

        private INativeReconstructionService CreateReconstructionServiceWrapper()
        {
            // A native library can only load into a process of matching bitness, hence the two
            // wrappers.
            if (Environment.Is64BitProcess)
            {
                return new NativeReconstructionServiceWrapper64();
            }
            else
            {
                return new NativeReconstructionServiceWrapper32();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The lock makes disposal wait for any call already in progress.
                    lock (NativeServiceInstanceLock)
                    {
                        // Cancelling first ensures no reconstruction is still running when the
                        // wrapper is released.
                        NativeServiceInstance?.CancelReconstruction();
                        NativeServiceInstance?.Dispose();
                    }
                }

                // Set even when disposing is false, so any later Dispose call does nothing.
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
