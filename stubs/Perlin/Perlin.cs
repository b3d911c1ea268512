// Stand-in for Perlin (Unity "Procedural" example script): 3-D gradient noise, about -1..1.
public class Perlin
{
	const int Size = 256;
	int[] perm = new int[Size * 2];
	float[] grad = new float[Size * 3];

	public Perlin()
	{
		System.Random rng = new System.Random(12345);
		for (int i = 0; i < Size; i++)
		{
			// random unit gradient
			float gx, gy, gz, len;
			do
			{
				gx = (float)(rng.NextDouble() * 2.0 - 1.0);
				gy = (float)(rng.NextDouble() * 2.0 - 1.0);
				gz = (float)(rng.NextDouble() * 2.0 - 1.0);
				len = gx * gx + gy * gy + gz * gz;
			} while (len > 1f || len < 1e-4f);
			len = (float)System.Math.Sqrt(len);
			grad[i * 3] = gx / len;
			grad[i * 3 + 1] = gy / len;
			grad[i * 3 + 2] = gz / len;
			perm[i] = i;
		}
		for (int i = Size - 1; i > 0; i--)
		{
			int j = rng.Next(i + 1);
			int t = perm[i]; perm[i] = perm[j]; perm[j] = t;
		}
		for (int i = 0; i < Size; i++) perm[Size + i] = perm[i];
	}

	public float Noise(float x, float y, float z)
	{
		int xi = (int)System.Math.Floor(x), yi = (int)System.Math.Floor(y), zi = (int)System.Math.Floor(z);
		float fx = x - xi, fy = y - yi, fz = z - zi;
		xi &= Size - 1; yi &= Size - 1; zi &= Size - 1;
		float u = Fade(fx), v = Fade(fy), w = Fade(fz);

		float n000 = Corner(xi, yi, zi, fx, fy, fz);
		float n100 = Corner(xi + 1, yi, zi, fx - 1f, fy, fz);
		float n010 = Corner(xi, yi + 1, zi, fx, fy - 1f, fz);
		float n110 = Corner(xi + 1, yi + 1, zi, fx - 1f, fy - 1f, fz);
		float n001 = Corner(xi, yi, zi + 1, fx, fy, fz - 1f);
		float n101 = Corner(xi + 1, yi, zi + 1, fx - 1f, fy, fz - 1f);
		float n011 = Corner(xi, yi + 1, zi + 1, fx, fy - 1f, fz - 1f);
		float n111 = Corner(xi + 1, yi + 1, zi + 1, fx - 1f, fy - 1f, fz - 1f);

		float x00 = Lerp(n000, n100, u), x10 = Lerp(n010, n110, u);
		float x01 = Lerp(n001, n101, u), x11 = Lerp(n011, n111, u);
		return Lerp(Lerp(x00, x10, v), Lerp(x01, x11, v), w);
	}

	float Corner(int ix, int iy, int iz, float dx, float dy, float dz)
	{
		int g = perm[perm[perm[ix & (Size - 1)] + (iy & (Size - 1))] + (iz & (Size - 1))] * 3;
		return grad[g] * dx + grad[g + 1] * dy + grad[g + 2] * dz;
	}

	static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }
	static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
}
