// Stand-in for the native engine's 32-bit build: the 64-bit stand-in, as managed code has no bitness.
namespace ReconstructionService
{
    public class NativeReconstructionServiceWrapper32 : NativeReconstructionServiceWrapper64
    {
    }
}
