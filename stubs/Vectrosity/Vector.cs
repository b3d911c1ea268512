// Stand-in for Vectrosity's Vector class: the line calls; a drawn line is only kept, a destroyed one is let go.
public static class Vector
{
	public static void DrawLine3D(VectorLine line)
	{
		// no rendering: the line keeps its points
	}

	public static void DestroyLine(ref VectorLine line)
	{
		line = null;
	}
}
