// Stand-in for SlimDX.DirectInput, an input device API that is not rebuilt: PMDConverter.cs names the namespace and calls nothing of it.
namespace SlimDX.DirectInput
{
    public sealed class DirectInput
    {
    }
}
