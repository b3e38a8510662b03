using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each game should have a goal condition
/// goal is puzzle solving completion.
/// </summary>
public class Goal : MonoBehaviour
{
    /// <summary>
    /// Visuals will evolve according each hit of goal spheres
    /// </summary>
    [SerializeField]
    private GameObject child;

    /// <summary>
    /// List of accepted colors in order to trigger puzzle solved event
    /// </summary>
    [SerializeField]
    private List<LightColor> colorForSuccessList;

    /// <summary>
    /// A dictionary to use easier manner
    /// </summary>
    private Dictionary<LightColor, MeshRenderer> colorToRendererMap;
    [SerializeField]
    private Material starMaterial;
    [SerializeField]
    private Material splitterMaterial;

    /// <summary>
    /// For each iteration this list will hold which colors received
    /// </summary>
    private List<LightColor> currentHittingColorList;

    /// <summary>
    /// When puzzle is solved this event will be invoke
    /// </summary>
    public event PuzzleSolved OnPuzzleSolved;

    private void Awake()
    {
        currentHittingColorList = new List<LightColor>();
        //assembling colorfull collider spheres circulary
        colorToRendererMap = new Dictionary<LightColor, MeshRenderer>();
        for (int i = 0; i < colorForSuccessList.Count; i++)
        {
            // Example: for 3 colours the angles are 0, 120 and 240 degrees around the goal.
            float angle = 360 * (i / (float)colorForSuccessList.Count);
            var circularOrientation = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.up;
            // 1.3 is the radius, in child-local units.
            var position = circularOrientation * 1.3f;
            var lightColor = colorForSuccessList[i];
            var colliderObject = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
            colliderObject.transform.eulerAngles = new Vector3(90, 0, 0);
            colliderObject.transform.localScale = Vector3.one * 0.07f;
            colliderObject.transform.parent = child.transform;
            colliderObject.transform.localPosition = position;
            colliderObject.name = lightColor.ToString();
            var meshRenderer = colliderObject.GetComponent<MeshRenderer>();
            meshRenderer.material = Instantiate(starMaterial);
            meshRenderer.material.color = Utilities.GameUtilities.LightColorDatabase[lightColor];

            //Our star will have a clear sphere around it. 
            var backgroundColliderObject = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
            backgroundColliderObject.transform.eulerAngles = new Vector3(90, 0, 0);
            backgroundColliderObject.transform.parent = colliderObject.transform;
            backgroundColliderObject.transform.localPosition = Vector3.back * 0.1f;
            backgroundColliderObject.transform.localScale = Vector3.one * 1.6f;
            backgroundColliderObject.name = lightColor.ToString() + "_bg";
            var backgroundMeshRenderer = backgroundColliderObject.GetComponent<MeshRenderer>();
            backgroundMeshRenderer.material = Instantiate(splitterMaterial);
            var backgroundColor = Color.white;
            backgroundColor.a = 0.4f;
            backgroundMeshRenderer.material.color = backgroundColor;
            backgroundMeshRenderer.enabled = false;
            // A colour listed twice in colorForSuccessList makes Add throw here.
            colorToRendererMap.Add(lightColor, backgroundMeshRenderer);
        }
    }

    /// <summary>
    /// Check if any LightRay is hit this goal
    /// </summary>
    /// <param name="lightRayList"></param>
    public void TestSuccessCase(List<Data.LightRay> lightRayList)
    {
        currentHittingColorList.Clear();
        foreach (var lightRay in lightRayList)
        {
            RaycastHit hitInfo;
            // Only the traced segment counts, from the ray's origin up to its end, so a beam
            // stopped before the goal does not score.
            if (Raycast(lightRay.ray, Vector3.Distance(lightRay.ray.origin, lightRay.end), out hitInfo))
            {
                currentHittingColorList.Add(lightRay.lightColor);
            }
        }
        foreach (var item in colorToRendererMap.Values)
        {
            item.enabled = false;
        }
        //we are going to remove every hitting color from our goal color list.
        List<LightColor> tempColorList = new List<LightColor>(colorForSuccessList);
        foreach (var hits in currentHittingColorList)
        {
            tempColorList.Remove(hits);
            if (colorToRendererMap.ContainsKey(hits))
            {
                colorToRendererMap[hits].enabled = true;
            }
        }

        //we do visual light color setup
        var colorBlendAmount = (colorForSuccessList.Count - tempColorList.Count) / (float)(colorForSuccessList.Count + 1);
        var color = Color.white * colorBlendAmount;
        color.a = 1.0f;
        // This changes the shared starMaterial asset itself, not the copies placed on the colour
        // markers.
        starMaterial.color = color;

        // Fires on every frame while the level stays solved; GameLogic stops calling this once
        // isPlaying is false. An empty success list counts as solved straight away.
        if (tempColorList.Count == 0 && OnPuzzleSolved != null)
        {
            //Puzzle solved if list is empty!
            OnPuzzleSolved(this);
        }
    }

    /// <summary>
    /// Check cura light rays between colliders
    /// </summary>
    /// <param name="incomingRay"></param>
    /// <param name="maxDistance">length of the traced segment</param>
    /// <param name="hitInfo"></param>
    /// <returns></returns>
    private bool Raycast(Ray incomingRay, float maxDistance, out RaycastHit hitInfo)
    {
        var colliders = GetComponentsInChildren<Collider>();
        hitInfo = new RaycastHit();
        foreach (var collider in colliders)
        {
            if (collider.Raycast(incomingRay, out hitInfo, maxDistance))
            {
                return true;
            }
        }
        return false;
    }
}
