/*
 * Builds and scrolls an endless terrain line on a RageSpline. CreateNewLandscape lays pointCount
 * flat points at minY from startX to startX2. FixedUpdate drops a point once the next one is 20
 * units behind the camera and appends a new one from GetNewLandscapePoint. It then moves the
 * object forward one gap while shifting all local points back one gap, so the remaining points
 * keep their world places.
 */
using UnityEngine;

public class ProceduralLandscapeBMX : MonoBehaviour
{


    public Transform departFlag, arrivalFlag;
	public bool background;

	public int pointCount;

	public float startX;

	public float startX2;



	public float minY;
	public float maxY;

	public Camera cam;

    private float pointGapWidth;

    private IRageSpline rageSpline;

    float distanceToRide    {   get { return BMXVariables.manager.distanceToRide; } }

    public float deltaTextureOffsetX;
    public float textureOffSetX;
    int nNewPoints;
    public float backgroundHeight = 10;
    public float curSteepness = 0.1f;
    public float steepness = 0.1f;


    void Start()
    {
        rageSpline = GetComponent(typeof(RageSpline)) as IRageSpline;
        CreateNewLandscape();
    }

    public void CreateNewLandscape()
    {
        // Needs pointCount of at least 2; e.g. startX 0, startX2 100 and 11 points give a gap of
        // 10.
        pointGapWidth = (startX2 - startX) / (pointCount - 1);
        rageSpline.ClearPoints();
        for (int i = 0; i < pointCount; i++)
        {
            float pointX = startX + i * pointGapWidth;
            // Each tangent is a third of the gap along transform.right.
            rageSpline.AddPointWorldSpace(i, new Vector3(pointX, minY, 0), transform.right * pointGapWidth * 0.33f);
        }


        Vector2 textOffset = rageSpline.GetTextureOffset();
        rageSpline.SetTextureOffset(new Vector2(0, textOffset.y));
        rageSpline.SetTextureAngleDeg(0);

        rageSpline.RefreshMesh();

        // The flag's x uses integer division of pointCount, not a position along the spline.
        departFlag.transform.position = new Vector3(pointCount / 2, minY, 0.5f);

    }

    void FixedUpdate()
    {
		for (int i = 0; i < rageSpline.GetPointCount()-1; i++)
		{

            // After a removal the later points shift down one index while i still advances.
            if(rageSpline.GetPositionWorldSpace(i+1).x < cam.transform.position.x - 20)
			{
                
                rageSpline.RemovePoint(i);
                // The new point goes one gap past the current last point.
                float newPointPositionX = rageSpline.GetPositionWorldSpace(rageSpline.GetPointCount()-1).x + pointGapWidth;
                rageSpline.AddPointWorldSpace(rageSpline.GetPointCount(), GetNewLandscapePoint(newPointPositionX), transform.right * pointGapWidth * 0.33f);
                
                transform.position += new Vector3(pointGapWidth, 0, 0);

                for(int j = 0; j < rageSpline.GetPointCount(); j++)
                {
                    rageSpline.SetPoint(j, rageSpline.GetPosition(j) + new Vector3(-pointGapWidth,0,0));
                }

                Vector2 textOffset = rageSpline.GetTextureOffset( );
                // The texture offset steps with each shift so the texture keeps its place along
                // the ground.
                rageSpline.SetTextureOffset(new Vector2(textOffset.x + deltaTextureOffsetX, textOffset.y));

                rageSpline.RefreshMesh();
			}

		}
    }

    public Vector3 GetNewLandscapePoint(float x)
    {
        if (background)
        {
            // Background points rise with curSteepness and sit backgroundHeight higher.
            return new Vector3(x, Random.Range(minY, maxY) + x * curSteepness + backgroundHeight, 0);
        }
        else
        {
            Vector3 point = new Vector3(x, Random.Range(minY, maxY) + x * curSteepness, 0);
            // Points within 40 units of distanceToRide are flattened, e.g. with 500 every x from
            // 461 to 539 sits at minY.
            if(Mathf.Abs(x - distanceToRide) < 40)
            {
                point.y = minY;
            }
            nNewPoints++;
            return point;
        }
    }
}
