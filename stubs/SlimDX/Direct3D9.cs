// Stand-in for SlimDX.Direct3D9, Direct3D being a renderer that is not rebuilt: Material is named as a type only.
namespace SlimDX.Direct3D9
{
    public struct Material
    {
    }
}
