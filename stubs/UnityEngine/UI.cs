// Stand-in for the Unity engine, which can't run here: the UI components the game's scripts touch.
namespace UnityEngine.UI
{
    /// <summary>
    /// A button; the host clicks it only while it is interactable and its object shows
    /// </summary>
    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    /// <summary>
    /// A label
    /// </summary>
    public class Text : Behaviour
    {
        public string text { get; set; }
    }
}
