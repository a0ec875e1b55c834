namespace ReconstructionService
{
    /// <summary>
    /// A wrapper around one build of the native engine, which can also stop a reconstruction.
    /// </summary>
    public interface INativeReconstructionService : IReconstructionService
    {
        void CancelReconstruction();
    }
}
