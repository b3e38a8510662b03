using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class responsible for controlling the whole game
/// </summary>
public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// If we encounter diffraction;
    /// this tells how far end of a light ray exit from prisma 
    /// </summary>
    private const float FarDistace = 1000f;

    [SerializeField]
    private Material rayMaterial;
    [SerializeField]
    private Collider interactionPreventer;
    /// <summary>
    /// Light ray prefab to show in our scene
    /// </summary>
    [SerializeField]
    private LineRenderer rayRendererPrefab;

    /// <summary>
    /// Prisma prefab to show in our scene
    /// </summary>
    [SerializeField]
    private GameObject prisma;

    [SerializeField]
    private GameObject lightSource;

    /// <summary>
    /// We use this target sphere to set directions of light rays
    /// </summary>
    private List<GameObject> colorTargetList;

    [SerializeField]
    private Goal goal;

    [SerializeField]
    private LightColor[] prismColors;

    /// <summary>
    /// holds every activate light ray in our scene
    /// </summary>
    private List<Data.LightRay> lightRayList;

    /// <summary>
    /// rendered activate light ray list
    /// </summary>
    private List<LineRenderer> rayRendererList;

    /// <summary>
    /// holds every active interactable in our scene
    /// </summary>
    private List<Interactables.BaseInteractable> activeInteractableList;

    /// <summary>
    /// holds light rays that emitted from prism
    /// </summary>
    private List<Data.LightRay> prismaRayList;

    /// <summary>
    /// Is it in play mode or not
    /// </summary>
    private bool isPlaying;

    public bool IsPlaying { get { return isPlaying; } }

    /// <summary>
    /// Sets up target objects
    /// </summary>
    private void Awake()
    {
        colorTargetList = new List<GameObject>();
        // Lookups are by scene object name; a missing object yields null and Update then throws on
        // its transform.
        colorTargetList.Add(GameObject.Find("target1"));
        colorTargetList.Add(GameObject.Find("target2"));
        colorTargetList.Add(GameObject.Find("target3"));
        colorTargetList.Add(GameObject.Find("target4"));
        colorTargetList.Add(GameObject.Find("target5"));
        colorTargetList.Add(GameObject.Find("target6"));
    }

	/// <summary>
	/// Initialize game conditions
	/// </summary>
	private void Start ()
    {
        // Runs after every Awake, so the colour targets are already found when the lists are
        // built.
        Initialize();
    }

    /// <summary>
    /// Initialize light ray data holders and detect exsisting interactables
    /// listen for goal events
    /// </summary>
    public void Initialize()
    {
        isPlaying = true;
        interactionPreventer.enabled = false;
        // Subscribes on each call, so calling Initialize again would add the handler again and run
        // it twice per solve.
        goal.OnPuzzleSolved += Goal_OnPuzzleSolved;
        lightRayList = new List<Data.LightRay>();
        // Interactables are collected once; pieces created later are never hit by beams.
        var interactableList = FindObjectsOfType<Interactables.BaseInteractable>();
        activeInteractableList = new List<Interactables.BaseInteractable>(interactableList);
        rayRendererList = new List<LineRenderer>();
        prismaRayList = new List<Data.LightRay>();
    }

    /// <summary>
    /// When Goal is solved we should stop any interaction
    /// </summary>
    /// <param name="goal"></param>
    private void Goal_OnPuzzleSolved(Goal goal)
    {
        Debug.LogWarning("Goal_OnPuzzleSolved");
        // Enabling this collider and clearing isPlaying freeze the board once the puzzle is
        // solved.
        interactionPreventer.enabled = true;
        isPlaying = false;
    }

    /// <summary>
    /// Main Update routine
    /// </summary>
	private void Update ()
    {
        // Checked before the isPlaying test so Escape still quits after the puzzle is solved.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (isPlaying == false)
        {
            return;
        }
        
        //Create light ray data from prismColors
        prismaRayList.Clear();
        // prismColors[i] aims at colorTargetList[i], so more than six prism colours would run past
        // the six targets and throw.
        for (int i = 0; i < prismColors.Length; i++)
        {
            //Calculate directiona vector for light ray
            var prismColor = prismColors[i];
            var colorTarget = colorTargetList[i];
            Vector3 direction = colorTarget.transform.position - prisma.transform.position;
            // Normalised so that FarDistace below is a true length in world units.
            direction = direction.normalized; //Number hassling is avoided

            //Instance a light ray
            var start = prisma.transform.position;
            Ray ray = new Ray(start, direction); //start is important!
            var lightRay = new Data.LightRay();
            lightRay.ray = ray;
            // Default end used when the beam hits nothing: 1000 units along the direction.
            lightRay.end = ray.origin + ray.direction * FarDistace;
            lightRay.lightColor = prismColor;
            prismaRayList.Add(lightRay);
        }
        // The ray graph is rebuilt, destroyed and redrawn every frame, so pieces dragged mid-frame
        // show up on the next frame.
        Logic(); //Main game logic
        CleanPreviousRender();
        Render(); //Show transformesd light rays
	}

    private void Logic()
    {
        //Clean produced light rays from previous frame
        lightRayList.Clear();
        // Prism rays are traced first; Raytrace appends every child ray to lightRayList during the
        // recursion.
        foreach (var lightRay in prismaRayList)
        {
            Vector3 hitPoint;
            bool didHit = Raytrace(null, lightRay, out hitPoint);
            // Computed again here because Raytrace does not set the end of the ray it is given.
            lightRay.end = didHit ? hitPoint : lightRay.ray.origin + lightRay.ray.direction * FarDistace;
            lightRayList.Add(lightRay);
        }
        // The goal sees every beam segment, both prism rays and rays produced by pieces.
        goal.TestSuccessCase(lightRayList);
    }

    /// <summary>
    /// Every interactable filter its light ray input according to its build up
    /// this method's duty is that
    /// </summary>
    /// <param name="excludedActiveInteractable"></param> this holds previosly hit interactable
    /// <param name="lightRay"></param> // our input light ray
    /// <param name="hitPoint"></param> // closest interactables point
    /// <returns></returns>
    private bool Raytrace(Interactables.BaseInteractable excludedActiveInteractable, Data.LightRay lightRay, out Vector3 hitPoint)
    {
        bool hit = false;
        hitPoint = Vector3.zero;
        var closestHitPoint = Vector3.zero;
        Interactables.BaseInteractable hittedInteractable = null;
        // Starts at infinity so that the first hit always becomes the closest.
        float distance = float.PositiveInfinity;
        //Find the closest interactable through all of our interactables
        foreach (var activeInteractable in activeInteractableList)
        {
            //If we are already hit same object then we should not test it
            if (excludedActiveInteractable != null && excludedActiveInteractable == activeInteractable)
            {
                continue;
            }

            RaycastHit tempHitInfo;
            if (activeInteractable.Raycast(lightRay.ray, out tempHitInfo))
            {
                // Distance is measured from the ray origin, so the nearest surface along the beam
                // wins.
                var tempDistance = Vector3.Distance(lightRay.ray.origin, tempHitInfo.point);
                if (tempDistance < distance) //closer than before
                {
                    distance = tempDistance;
                    hittedInteractable = activeInteractable;
                    closestHitPoint = tempHitInfo.point;
                }
            }
        }

        //if we hit an interactable then call its method in order to obtain more light rays
        if (hittedInteractable != null)
        {
            hit = true;
            hitPoint = closestHitPoint;
            var outputDirectedRayList = hittedInteractable.RetrieveDirectedRayList(lightRay, hitPoint);
            foreach (var directedRay in outputDirectedRayList)
            {
                //Produced light rays are processed again as if they were emited from our source
                //they are tested against closest interactable except the recent hittedInteractable
                Vector3 outhitPoint;
                // The piece just hit is excluded so a new ray starting on its surface does not hit
                // it again at once.
                bool didHit = Raytrace(hittedInteractable, directedRay, out outhitPoint);
                directedRay.end = didHit ? outhitPoint : directedRay.ray.origin + directedRay.ray.direction * FarDistace;
                // A child ray is added after its own descendants, so lightRayList is in
                // post-order.
                lightRayList.Add(directedRay);
            }
        }
        return hit;
    }

    /// <summary>
    /// Clean produced rendered lines
    /// </summary>
    private void CleanPreviousRender()
    {
        foreach (var item in rayRendererList)
        {
            // DestroyImmediate removes last frame's lines and their material copies before new ones
            // are drawn, so the two sets never overlap on screen and no copy is left behind.
            DestroyImmediate(item.sharedMaterial);
            DestroyImmediate(item.gameObject);
        }
        rayRendererList.Clear();
    }

    /// <summary>
    /// rendered produced light rays
    /// </summary>
    private void Render()
    {
        //Light Source to Prism Beam
        CreateRayRenderer(Color.white, prisma.transform.position, lightSource.transform.position, 0.4f);
        //Create rendered list
        foreach (var ray in lightRayList)
        {
            // Every beam colour must be in the colour database or this lookup throws.
            CreateRayRenderer(Utilities.GameUtilities.LightColorDatabase[ray.lightColor], ray.ray.origin, ray.end, 0.2f);
        }
    }

    /// <summary>
    /// Produce rendered line
    /// </summary>
    /// <param name="color">line color</param>
    /// <param name="start">line starting position</param>
    /// <param name="end">line ending position</param>
    /// <param name="rayWidth">line width</param>
    /// <returns></returns>
    private LineRenderer CreateRayRenderer(Color color, Vector3 start, Vector3 end, float rayWidth)
    {
        var rayRenderer = Instantiate(rayRendererPrefab);
        rayRenderer.widthMultiplier = rayWidth;
        // A fresh material copy is made for every line on every frame, and destroyed with the line.
        var material = Instantiate(rayMaterial);
        rayRenderer.GetComponent<Renderer>().material = material;
        rayRenderer.SetPosition(0, start);
        rayRenderer.SetPosition(1, end);
        rayRenderer.startColor = color;
        rayRenderer.endColor = color;
        rayRendererList.Add(rayRenderer);
        return rayRenderer;
    }
}
