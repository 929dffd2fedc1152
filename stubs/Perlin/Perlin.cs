// Stand-in for the Perlin noise helper (global namespace): 1D gradient noise and its fractal sum.
public static class Perlin
{
    private static readonly int[] Permutation = MakePermutation(12345);
    private static readonly float[] Gradients = MakeGradients(67890);

    // Smooth noise in -1..1, 0 at every integer.
    public static float Noise(float x)
    {
        int xi = (int)System.Math.Floor(x);
        float t = x - xi;
        int i0 = xi & 255;
        int i1 = (xi + 1) & 255;
        float g0 = Gradients[Permutation[i0]];
        float g1 = Gradients[Permutation[i1]];
        float fade = t * t * t * (t * (t * 6f - 15f) + 10f);
        float a = g0 * t;
        float b = g1 * (t - 1f);
        // The raw blend lies in -0.5..0.5.
        return 2f * (a + (b - a) * fade);
    }

    // Sum over octaves i of Noise(x * 2^i) * 0.5^i.
    public static float Fbm(float x, int octave)
    {
        float sum = 0f;
        float frequency = 1f;
        float weight = 1f;
        for (int i = 0; i < octave; i++)
        {
            sum += Noise(x * frequency) * weight;
            frequency *= 2f;
            weight *= 0.5f;
        }
        return sum;
    }

    private static int[] MakePermutation(uint seed)
    {
        int[] p = new int[256];
        for (int i = 0; i < 256; i++)
        {
            p[i] = i;
        }
        for (int i = 255; i > 0; i--)
        {
            seed = Next(seed);
            int j = (int)((seed >> 8) % (uint)(i + 1));
            int tmp = p[i];
            p[i] = p[j];
            p[j] = tmp;
        }
        return p;
    }

    // Gradients evenly spread over -1..1, shuffled by the seed.
    private static float[] MakeGradients(uint seed)
    {
        int[] order = MakePermutation(seed);
        float[] g = new float[256];
        for (int i = 0; i < 256; i++)
        {
            g[i] = order[i] / 127.5f - 1f;
        }
        return g;
    }

    // Linear congruential step (Numerical Recipes constants).
    private static uint Next(uint state)
    {
        return unchecked(state * 1664525u + 1013904223u);
    }
}
