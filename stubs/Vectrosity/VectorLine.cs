// Stand-in for Vectrosity's VectorLine: a named line that keeps its points, material, width, colour, line type and joins; nothing is drawn.
using UnityEngine;

public enum LineType { Continuous, Discrete, Points }

public enum Joins { Fill, Weld, None }

public class VectorLine
{
	public string name;
	public Vector3[] points3;
	public Material material;
	public float lineWidth;
	public Color color = Color.white;
	public LineType lineType;
	public Joins joins;

	public VectorLine(string name, Vector3[] points, Material material, float width)
		: this(name, points, material, width, LineType.Discrete, Joins.None)
	{
	}

	public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins)
	{
		this.name = name;
		points3 = points;
		this.material = material;
		lineWidth = width;
		this.lineType = lineType;
		this.joins = joins;
	}
}
