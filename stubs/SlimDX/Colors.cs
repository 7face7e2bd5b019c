// Stand-in for SlimDX's Color3 and Color4: only the members FaceAndLips calls.
namespace SlimDX
{
    public struct Color3
    {
        public float Red, Green, Blue;

        public Color3(float red, float green, float blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }
    }

    public struct Color4
    {
        public float Alpha, Red, Green, Blue;

        public Color4(float alpha, float red, float green, float blue)
        {
            Alpha = alpha;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public Color4(float red, float green, float blue)
            : this(1f, red, green, blue)
        {
        }

        public static Color4 Add(Color4 left, Color4 right)
        {
            return new Color4(left.Alpha + right.Alpha, left.Red + right.Red, left.Green + right.Green, left.Blue + right.Blue);
        }

        public static Color4 Subtract(Color4 left, Color4 right)
        {
            return new Color4(left.Alpha - right.Alpha, left.Red - right.Red, left.Green - right.Green, left.Blue - right.Blue);
        }

        public static Color4 Modulate(Color4 left, Color4 right)
        {
            return new Color4(left.Alpha * right.Alpha, left.Red * right.Red, left.Green * right.Green, left.Blue * right.Blue);
        }

        public static Color4 Scale(Color4 color, float scale)
        {
            return new Color4(color.Alpha * scale, color.Red * scale, color.Green * scale, color.Blue * scale);
        }
    }
}
