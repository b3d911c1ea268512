// Stand-in for RageSpline's IRageSpline interface: the spline calls the game makes.
using UnityEngine;

public interface IRageSpline
{
	void ClearPoints();
	void AddPointWorldSpace(int index, Vector3 position, Vector3 outCtrl);
	Vector2 GetTextureOffset();
	void SetTextureOffset(Vector2 offset);
	void SetTextureAngleDeg(float angle);
	void RefreshMesh();
	int GetPointCount();
	Vector3 GetPosition(int index);
	Vector3 GetPositionWorldSpace(int index);
	void SetPoint(int index, Vector3 position);
	void RemovePoint(int index);
	void SetFillColor1(Color color);
}
