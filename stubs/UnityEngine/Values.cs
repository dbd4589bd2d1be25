// Stand-in for the Unity engine: vectors, colours, rectangles and the maths that the scripts call.
using System;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0, 0);
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public Color(float r, float g, float b) : this(r, g, b, 1) { }

        /// <summary>
        /// Unity's Color.yellow is (1, 0.92, 0.016, 1); this stub gives (1, 1, 0, 1).
        /// </summary>
        public static Color yellow => new Color(1, 1, 0);
        public static Color cyan => new Color(0, 1, 1);
        public static Color green => new Color(0, 1, 0);
    }

    public record struct Rect(float x, float y, float width, float height)
    {
        public Vector2 center => new Vector2(x + width / 2, y + height / 2);

        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }

        /// <summary>
        /// Moves current toward target as a critically damped spring that settles in about
        /// smoothTime, over one Time.deltaTime and never faster than maxSpeed.
        /// </summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
        {
            float dt = Time.deltaTime;
            float omega = 2 / smoothTime;
            float offset = current - target;
            float slope = currentVelocity + omega * offset;
            float decay = (float)Math.Exp(-omega * dt);
            float next = target + (offset + slope * dt) * decay;
            // Unity instead caps the distance to target at maxSpeed times smoothTime and keeps the
            // value from passing target.
            currentVelocity = Math.Clamp((slope - omega * (offset + slope * dt)) * decay, -maxSpeed, maxSpeed);
            return current + Math.Clamp(next - current, -maxSpeed * dt, maxSpeed * dt);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            // A maxExclusive below minInclusive throws here, as System.Random.Next does; Unity
            // returns a value between the two.
            return random.Next(minInclusive, maxExclusive);
        }

        /// <summary>
        /// Draws hue, saturation and value within the given ranges and turns them into RGB.
        /// </summary>
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            float hue = Between(hueMin, hueMax) * 6 % 6;
            float value = Between(valueMin, valueMax);
            float chroma = value * Between(saturationMin, saturationMax);
            float second = chroma * (1 - Math.Abs(hue % 2 - 1));
            float low = value - chroma;
            (float r, float g, float b) = (int)hue switch
            {
                0 => (chroma, second, 0f),
                1 => (second, chroma, 0f),
                2 => (0f, chroma, second),
                3 => (0f, second, chroma),
                4 => (second, 0f, chroma),
                _ => (chroma, 0f, second),
            };
            return new Color(r + low, g + low, b + low);
        }

        static float Between(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
