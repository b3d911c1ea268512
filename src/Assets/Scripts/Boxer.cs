/*
 * Drives the opponent boxer in a touch-controlled boxing event. It places screen-relative hit
 * zones in world space, passes hits, blocked hits, KO and attacks on to the two BoxeGlove objects
 * while cross-fading the boxer's animation clips, and picks which glove answers a finger. Awake
 * claims the static manager, and Start turns each zone's reference viewport position into a world
 * position. InstantiateGFX must run before any animation or booster call, since it creates the
 * model and fills animationBoxer, the glove graphics and the renderer list. Update tints those
 * renderers by the opponent's score ratio, and does nothing until InstantiateGFX has found
 * hitMaterial.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boxer : MonoBehaviour
{
    /// <summary>
    /// Set by the first Boxer to wake; later instances leave it unchanged.
    /// </summary>
    public static Boxer manager;

    Animation animationBoxer;
    GameObject boxerGfxGO;
    public BoxeGlove leftGlove;
    public BoxeGlove rightGlove;

    public float         distCameraGloves;
    public Vector2       matrixLogSize;
    public bool          debug;
    public Material      materialCubeDebug;
    public string        clipAnimIdle;
    public string        clipAnimHit;
    public string        clipAnimFailKO;
    public string        clipAnimLeftHook;
    public string        clipAnimRightHook;
    public string        clipAnimVictory;
    public bool          isKO;
    Material             hitMaterial;
    public string        hitMaterialParentName;
    public string        boxerGfxLeftGloveGOName;
    public string        boxerGfxRightGloveGOName;
    GameObject           boxerGfxLeftGloveGO;
    GameObject           boxerGfxRightGloveGO;
    /// <summary>
    /// Indexed by zoneIndex in KO, BoxerHasBeenHit, InstantiateBlockedHit and
    /// AtLeastOneGloveIsProtectingZone, so an index outside the list throws;
    /// StartAnimateHasFinished uses indices 0 to 3 and needs at least four zones.
    /// </summary>
    public List<HIT_ZONE> hitZones = new List<HIT_ZONE>();

    /// <summary>
    /// These are read from BoxeVariables.manager on every access, so they always reflect its
    /// current values.
    /// </summary>
    float coefHitZoneIntersection { get { return BoxeVariables.manager.coefHitZoneIntersection; } }
    float gloveInitRelScreenPosX  { get { return BoxeVariables.manager.gloveInitRelScreenPosX; } }
    float gloveInitRelScreenPosY  { get { return BoxeVariables.manager.gloveInitRelScreenPosY; } }
    float hitZoneRadius           { get { return BoxeVariables.manager.hitZoneRadius; } }

    #region Awake, Start
    void Awake()
    {
        if(!manager)
            manager = this;
    }

    void Start()
    {
        foreach(HIT_ZONE hitZone in hitZones)
        {
            // Scales the horizontal offset from screen centre by 4:3 over the real aspect. For
            // example, refRelPos.x 0.8 on a 16:9 screen gives 0.3*1.3333/1.7778 = 0.225, so
            // relPos.x is 0.725; on a 4:3 screen the value is unchanged.
            hitZone.relPos.x                  = (hitZone.refRelPos.x-0.5f)*1.3333334f/((float)Screen.width/(float)Screen.height) + 0.5f;
            hitZone.relPos.y                  = hitZone.refRelPos.y;
            // The depth distCameraGloves puts the zones on the same plane as the gloves, so the
            // distance tests compare points on one plane.
            hitZone.pos                       = Camera.main.ViewportToWorldPoint(new Vector3(hitZone.relPos.x,hitZone.relPos.y,distCameraGloves));
            hitZone.radius                    = hitZoneRadius;
            hitZone.coefHitZoneIntersection   = coefHitZoneIntersection;
        }
    }
    #endregion

    #region StartAnimateHasFinished
    public void StartAnimateHasFinished()
    {
        // Shows a blocked-hit effect with duration 2 at zones 0 to 3, then moves the boxer root to
        // (100,100,100).
        for(int i = 0; i < 4; ++i)
            InstantiateBlockedHit(i,2);
        transform.position    = Vector3.one*100.0f;

        leftGlove.StartAnimateHasFinished();
        rightGlove.StartAnimateHasFinished();
    }
    #endregion

    #region Actions
    public void EndAction()
    {
        // The victory clip plays only when the objective is reached; otherwise the current
        // animation keeps running.
        if(AthleticEvent.manager.objectiveIsReached)
            animationBoxer.CrossFade(clipAnimVictory);
    }

    public void KO(int zoneIndex)
    {
        isKO           = true;
        HIT_ZONE hitZone = hitZones[zoneIndex];
        // Effect 4 at the zone, facing the camera. It uses half the scale and duration of an
        // ordinary hit, and unlike that hit it is not parented to the camera.
        GameObject go    = GameManager.InstantiateHit(4,hitZone.pos,-Camera.main.transform.forward,Vector3.one*0.15f,0.5f,0.0f);
        go.layer = LayerMask.NameToLayer("glove");

        animationBoxer.CrossFade(clipAnimFailKO);
        AthleticEvent.manager.PlaySound("FALL2",0.0f,false);

        leftGlove.KO();
        rightGlove.KO();
    }

    public void BoxerHasBeenHit(int zoneIndex)
    {
        HIT_ZONE hitZone = hitZones[zoneIndex];
        animationBoxer.CrossFade(clipAnimHit);
        // Queued so the idle clip resumes once the hit clip ends.
        animationBoxer.CrossFadeQueued(clipAnimIdle);

        GameObject go = GameManager.InstantiateHit(4,hitZone.pos,-Camera.main.transform.forward,Vector3.one*0.3f,1.0f,0.0f);
        go.layer      = LayerMask.NameToLayer("glove");
        // Parenting to the camera makes the effect follow camera movement.
        go.transform.parent = Camera.main.transform;
    }

    public void InstantiateBlockedHit(int zoneIndex,float duration)
    {
        HIT_ZONE hitZone = hitZones[zoneIndex];
        GameManager.InstantiateHit(6,hitZone.pos,-Camera.main.transform.forward,Vector3.one*0.2f,duration,0.0f);
    }

    public void AnimateAttackingGlove(BoxeGlove attackingGlove,Vector3 headWordlPos,bool attackSuccess = true)
    {
        // Projects the head to the screen and back out at distCameraGloves, so the glove target is
        // the point on the glove plane that appears over the head.
        Vector3 gloveScreenPosition = Camera.main.WorldToScreenPoint(headWordlPos);
        gloveScreenPosition.z       = distCameraGloves;
        Vector3 gloveScreenToWorld  = Camera.main.ScreenToWorldPoint(gloveScreenPosition);

        Debug.Log("Boxer attackSuccess = " + attackSuccess);
        attackingGlove.AnimateAttackingGlove(gloveScreenToWorld,attackSuccess);

        switch(attackingGlove.side)
        {
            case SIDE.left:
                animationBoxer.CrossFade(clipAnimLeftHook);
                break;
            case SIDE.right:
                animationBoxer.CrossFade(clipAnimRightHook);
                break;
        }
        animationBoxer.CrossFadeQueued(clipAnimIdle);
    }
    #endregion

    #region Conditions
    /// <summary>
    /// True only when both gloves are in the defending step; any other step on either glove makes
    /// it false.
    /// </summary>
    public bool bothGlovesAreNotAttacking { get { return leftGlove.step == BoxeGlove.STEP.defending && rightGlove.step == BoxeGlove.STEP.defending; } }

    public bool AtLeastOneGloveIsProtectingZone(int zoneIndex)
    {
        HIT_ZONE hitZone = hitZones[zoneIndex];
        // The left glove is tested first and a hit returns at once; the zone counts as protected
        // if either glove overlaps it.
        if(hitZone.ZoneIsIntersectedByDiscus(leftGlove.transform.position,leftGlove.sphCollider.radius))
            return true;
        if(hitZone.ZoneIsIntersectedByDiscus(rightGlove.transform.position,rightGlove.sphCollider.radius))
            return true;

        return false;
    }
    #endregion

    #region Glove positions
    public BoxeGlove GetClosestFreeGloveToScreenPoint(Vector2 fingerPos)
    {
        // Maps the finger onto the glove plane so distances compare like with like.
        Vector3 screenPosWorld = Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x,fingerPos.y,distCameraGloves));
        float distLeftGlove    = (leftGlove.transform.position - screenPosWorld).magnitude;
        float distRightGlove   = (rightGlove.transform.position - screenPosWorld).magnitude;

        // Equal distances fall to the else branch and favour the right glove.
        if(distLeftGlove < distRightGlove)
        {
            // The closer glove is skipped if it is attacking, or if it is locked while the other
            // is not; the fallback glove is returned even if it is attacking or locked itself.
            if(leftGlove.step == BoxeGlove.STEP.attacking || (leftGlove.locked && !rightGlove.locked))
                return rightGlove;
            else
                return leftGlove;
        }
        else
        {
            if(rightGlove.step == BoxeGlove.STEP.attacking || (rightGlove.locked && !leftGlove.locked))
                return leftGlove;
            else
                return rightGlove;
        }
    }

    public Vector3 GetGlovePosition(Vector2 screenPos,SIDE side)
    {
        Vector3 relPos = Vector3.zero;
        // Vector2.zero and Vector2.one act as markers rather than screen points: zero gives the
        // rest positions, one gives points outside the viewport. With gloveInitRelScreenPosX 0.2
        // the left rest x is 0.2 and the right is mirrored to 0.8.
        if(screenPos.Equals(Vector2.zero))
        {
            switch(side)
            {
                case SIDE.left:
                    relPos = new Vector3(gloveInitRelScreenPosX,gloveInitRelScreenPosY,distCameraGloves);
                    break;

                case SIDE.right:
                    relPos = new Vector3(1.0f-gloveInitRelScreenPosX,gloveInitRelScreenPosY,distCameraGloves);
                    break;
            }
            return Camera.main.ViewportToWorldPoint(relPos);
        }
        else if(screenPos.Equals(Vector2.one))
        {
            switch(side)
            {
                case SIDE.left:
                    // Negated values put the left glove left of and below the viewport; with 0.2
                    // the right glove lands at x 1.2, also below.
                    relPos = new Vector3(-gloveInitRelScreenPosX,-gloveInitRelScreenPosY,distCameraGloves);
                    break;

                case SIDE.right:
                    relPos = new Vector3(1.0f + gloveInitRelScreenPosX,-gloveInitRelScreenPosY,distCameraGloves);
                    break;
            }
            return Camera.main.ViewportToWorldPoint(relPos);
        }
        else
            return Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x,screenPos.y,distCameraGloves));
    }
    #endregion

    #region init
    public void Init()
    {
        leftGlove.Init();
        rightGlove.Init();

        // Debug spheres are sized to a diameter of 2*hitZoneRadius and lose their colliders. They
        // use relPos from Start, so they only show adapted positions if Init runs after Start.
        if(debug)
        {
            foreach(HIT_ZONE hit in hitZones)
            {
                GameObject go          = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                go.renderer.material   = materialCubeDebug;
                go.transform.position  = Camera.main.ViewportToWorldPoint(new Vector3(hit.relPos.x,hit.relPos.y,distCameraGloves));
                go.transform.localScale = Vector3.one*hitZoneRadius*2.0f;
                Destroy(go.GetComponent<SphereCollider>());
            }
        }
    }
    #endregion

    #region Update
    
    void Update()
    {
        // Opponent score over the objective, clamped to 0..1; for example, 3 of 10 gives 0.3.
        float score = Mathf.Clamp01(BoxeManager.manager.scoreOpponent/AthleticEvent.manager.objective);

        if(hitMaterial && listSkinnedMeshRenderers.Count > 0)
        {
            // The blend is written to the one material instance, which is then assigned to each
            // matching renderer every frame.
            hitMaterial.SetFloat("_Blend",score);
            foreach(SkinnedMeshRenderer smr in listSkinnedMeshRenderers)
            {
                smr.material    = hitMaterial;
            }
        }
    }
    #endregion

    #region InstantiateBooster
    public void InstantiateBooster()
    {
        leftGlove.InstantiateBooster();
        rightGlove.InstantiateBooster();

        // Replaces each glove graphic on the model with a copy of the BOOSTER media at the same
        // local transform, scaled by 0.9. The field is repointed, so a later call replaces the
        // booster in turn.
        GameObject go     = GameObject.Instantiate(MediaManager.manager.GetMedia("BOOSTER")) as GameObject;
        go.transform.parent         = boxerGfxLeftGloveGO.transform.parent;
        go.transform.localPosition  = boxerGfxLeftGloveGO.transform.localPosition;
        go.transform.localEulerAngles = boxerGfxLeftGloveGO.transform.localEulerAngles;
        go.transform.localScale       = boxerGfxLeftGloveGO.transform.localScale*0.9f;

        Destroy(boxerGfxLeftGloveGO);
        boxerGfxLeftGloveGO           = go;

        go     = GameObject.Instantiate(MediaManager.manager.GetMedia("BOOSTER")) as GameObject;
        go.transform.parent             = boxerGfxRightGloveGO.transform.parent;
        go.transform.localPosition      = boxerGfxRightGloveGO.transform.localPosition;
        go.transform.localEulerAngles   = boxerGfxRightGloveGO.transform.localEulerAngles;
        go.transform.localScale         = boxerGfxRightGloveGO.transform.localScale*0.9f;

        Destroy(boxerGfxRightGloveGO);
        boxerGfxRightGloveGO            = go;
    }
    #endregion

    #region InstantiateGFX
    /// <summary>
    /// Renderers whose material name matches hitMaterial. InstantiateGFX fills the list and appends
    /// on each call without clearing.
    /// </summary>
    List<SkinnedMeshRenderer> listSkinnedMeshRenderers = new List<SkinnedMeshRenderer>();
    public void InstantiateGFX()
    {
        boxerGfxGO                   = GameObject.Instantiate(MediaManager.manager.GetMedia("BOXER")) as GameObject;
        boxerGfxGO.transform.parent  = transform;
        boxerGfxGO.transform.localPosition  = Vector3.zero;
        boxerGfxGO.transform.localEulerAngles  = Vector3.zero;

        // Takes the first Animation found under the model and starts the idle clip, which later
        // clips cross-fade from.
        animationBoxer               = boxerGfxGO.GetComponentInChildren<Animation>();
        animationBoxer.Play(clipAnimIdle);

        boxerGfxLeftGloveGO          = GameManager.FindChildRecursive(boxerGfxGO.transform,boxerGfxLeftGloveGOName).gameObject;
        boxerGfxRightGloveGO         = GameManager.FindChildRecursive(boxerGfxGO.transform,boxerGfxRightGloveGOName).gameObject;

        leftGlove.InstantiateGFX();
        rightGlove.InstantiateGFX();

        // Reading material on the renderer found under hitMaterialParentName yields the material
        // that Update blends.
        hitMaterial = GameManager.FindChildRecursive(boxerGfxGO.transform,hitMaterialParentName).GetComponent<SkinnedMeshRenderer>().material;

        SkinnedMeshRenderer[] skinnedMeshRendereres = boxerGfxGO.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach(SkinnedMeshRenderer skinnedMesh in skinnedMeshRendereres)
        {
            // Matching by name means every skinned mesh with that material name receives the
            // blended material in Update.
            if(skinnedMesh.material.name.Equals(hitMaterial.name))
                listSkinnedMeshRenderers.Add(skinnedMesh);
        }
    }
    #endregion

    #region datas
    [System.Serializable]
    public class HIT_ZONE
    {
        /// <summary>
        /// refRelPos is authored in viewport coordinates for 4:3; relPos is hidden and recomputed
        /// in Start for the real aspect.
        /// </summary>
        public Vector2 refRelPos;
        [HideInInspector]
        public Vector3 relPos;

        public Vector3 pos;
        public float   radius;
        public float   coefHitZoneIntersection;

        public bool ZoneIsIntersectedByDiscus(Vector3 center, float radius)
        {
            Vector3 dist = center - pos;
            // Overlap when the centre distance is under the summed radii times the coefficient.
            // For example, radii 0.5 and 0.3 with coefficient 1.2 need a distance under 0.96; the
            // comparison is strict, so the exact boundary does not count.
            return dist.magnitude < (radius + this.radius) * this.coefHitZoneIntersection;
        }
    }

    public enum SIDE { left,right }
    #endregion
}
