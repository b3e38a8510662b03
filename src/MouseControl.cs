using UnityEngine;

/// <summary>
/// This class will parent mouse input to game system
/// So interactables can move any direction in 3D space
/// </summary>
public class MouseControl : MonoBehaviour
{
    /// <summary>
    /// owner of this script should an interactable
    /// </summary>
    [SerializeField]
    private Interactables.BaseInteractable ownerInteractable;

    /// <summary>
    /// Min distance that an interactable object can stay away from goal.
    /// This will enhance game experience but will prevent interactables from touchs.
    /// </summary>
    private const float MinDistanceToGoal = 10;

    private Transform goalTransform;
    private GameLogic gameLogic;

    /// <summary>
    /// Discover target position to limit movements
    /// </summary>
    private void Awake()
    {
        // Looked up by name once; a scene with no GoalSphere throws at this point.
        goalTransform = GameObject.Find("GoalSphere").transform;
        gameLogic = FindObjectOfType<GameLogic>();
    }

    /// <summary>
    /// here we rely on OnMouseDrag unity event
    /// </summary>
    public void OnMouseDrag()
    {
        // Dragging is blocked after a solve and for locked pieces.
        if (gameLogic.IsPlaying == false)
        {
            return;
        }
        if (ownerInteractable.IsLocked)
        {
            return;
        }
        // The mouse is taken at the camera's distance from the play plane, so a perspective camera
        // maps it onto that plane too; z is then set to 0 to keep pieces in the play plane.
        var worldPositionMouse = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z);
        worldPositionMouse = Camera.main.ScreenToWorldPoint(worldPositionMouse);
        worldPositionMouse.z = 0;
        var distance = Vector3.Distance(goalTransform.position, worldPositionMouse);
        // A drag within 10 units of the goal is ignored and the piece stays where it was, so
        // pieces cannot sit on the goal.
        if (distance > MinDistanceToGoal)
        {
            transform.position = worldPositionMouse;
        }
    }
}
