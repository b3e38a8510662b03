using System;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game's jobs, played on the example's scenes: a scene is laid out, frames run, and then
    /// what the screen shows is read
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// Seconds per simulated frame; Wait turns a duration into a frame count with it, so
        /// Wait(1.9f) runs 95 frames.
        /// </summary>
        private const float FrameTime = 0.02f;

        [Fact]
        public void Beams_LeaveThePrismTowardTheirTargetsInTheirColours()
        {
            Load(1);

            var white = Assert.Single(Lines(Color.white));
            Near(new Vector3(-20, 0), white.GetPosition(0));
            // The white beam is 10 units long, from x -20 back to x -30.
            Near(new Vector3(-30, 0), white.GetPosition(1));
            var red = Assert.Single(Lines(LightColor.Red));
            // The red beam ends 1000 units from its start at x -20, so at x 980.
            Near(new Vector3(980, 0), red.GetPosition(1));
            var blue = Assert.Single(Lines(LightColor.Blue));
            Near(new Vector3(-20, 0) + new Vector3(1, 1).normalized * 1000, blue.GetPosition(1));

            // Counting live materials before and after one more frame shows that redrawing the
            // beams releases as many materials as it makes.
            int materials = Resources.FindObjectsOfTypeAll<Material>().Length;
            Player.Frame(FrameTime);
            Assert.Equal(materials, Resources.FindObjectsOfTypeAll<Material>().Length);
        }

        [Fact]
        public void Reflector_MirrorsABeamOnItsFrontAndStopsItOnItsBack()
        {
            Load(1);
            Drag("Reflector", 0, 0);

            // Near with assert false acts as a filter, picking the one red line that starts at
            // this point.
            var down = Lines(LightColor.Red).Single(l => Near(new Vector3(-0.21f, 0), l.GetPosition(0), false));
            Near(new Vector3(-0.21f, -9.75f), down.GetPosition(1));

            GameObject.Find("Mirror").transform.localRotation = Quaternion.AngleAxis(45, Vector3.forward);
            // A frame is needed after turning the mirror so the beams are traced again.
            Player.Frame(FrameTime);
            var stopped = Assert.Single(Lines(LightColor.Red));
            Assert.True(stopped.GetPosition(1).x < 0.5f);
        }

        [Fact]
        public void Spitter_SplitsABeamIntoItsShiftedColoursAtBothAngles()
        {
            Load(1);
            Drag("Spitter", -5, 15);

            var hit = Assert.Single(Lines(LightColor.Blue)).GetPosition(1);
            var green = Assert.Single(Lines(LightColor.Green));
            var yellow = Assert.Single(Lines(LightColor.Yellow));
            Near(hit, green.GetPosition(0));
            Near(hit + Vector3.right * 1000, green.GetPosition(1));
            Near(hit + Vector3.up * 1000, yellow.GetPosition(1));
        }

        [Fact]
        public void Gate_SendsABeamOnFromItsPairedGate()
        {
            Load(1);
            Drag("Reflector", 0, 0);

            // The red line leaving at (20, -10) runs 1000 units straight up, to (20, 990).
            var exit = Lines(LightColor.Red).Single(l => Near(new Vector3(20, -10), l.GetPosition(0), false));
            Near(new Vector3(20, 990), exit.GetPosition(1));
        }

        [Fact]
        public void ColourRules_ShowOnTheMarkersAndAFilterStopsOtherColours()
        {
            Load(1);

            Assert.Equal(new[] { false, true, false, false, false }, Markers("Reflector").Select(r => r.enabled));
            Assert.Equal(Color.red, Markers("Reflector")[1].material.color);
            Assert.Equal(new[] { false, false, false, true, true }, Markers("Spitter").Select(r => r.enabled));
            Assert.Equal(Color.green, Markers("Spitter")[3].material.color);
            Assert.True(Markers("Gate")[0].enabled);

            Drag("Reflector", -10, 10);
            // A wider tolerance of 0.2 is used because the blue beam stops at the reflector's
            // surface rather than at its centre.
            Near(new Vector3(-10, 10), Assert.Single(Lines(LightColor.Blue)).GetPosition(1), true, 0.2f);
            Assert.Single(Lines(LightColor.Red));
        }

        [Fact]
        public void Goal_LightsTheMarkerOfEachColourReachingItAndIsSolvedWhenAllDo()
        {
            Load(1);
            Near(new Vector3(20, 16.3f), GameObject.Find("Red").transform.position);
            Near(new Vector3(20, 13.7f), GameObject.Find("Green").transform.position);

            Drag("Reflector", 0, 0);
            Assert.Equal(new[] { "Red_bg" }, Lit());
            // The third argument is xUnit's decimal precision, so the red channel is compared to 3
            // places.
            Assert.Equal(1 / 3f, GameObject.Find("Star").GetComponent<MeshRenderer>().material.color.r, 3);
            Assert.True(UnityEngine.Object.FindObjectOfType<GameLogic>().IsPlaying);

            Drag("Spitter", -5, 15);
            Assert.Equal(new[] { "Red_bg", "Green_bg" }, Lit());
            Assert.False(UnityEngine.Object.FindObjectOfType<GameLogic>().IsPlaying);
        }

        [Fact]
        public void Goal_IsNotReachedByABeamThatAPieceStopsBeforeIt()
        {
            Load(1);
            Drag("Spitter", -5, 15);
            Assert.Equal(new[] { "Green_bg" }, Lit());

            // At (5, 14.3) the reflector lies in the green beam's path before the goal, so no goal
            // marker lights; moving it to (5, -15) clears the path again.
            Drag("Reflector", 5, 14.3f);
            Assert.Empty(Lit());

            Drag("Reflector", 5, -15);
            Assert.Equal(new[] { "Green_bg" }, Lit());
        }

        [Fact]
        public void Solved_FreezesTheBoard()
        {
            Solve();
            // End points are kept as strings so the arrays can be compared exactly after the
            // blocked drag.
            var lines = Lines(LightColor.Red).Select(l => l.GetPosition(1).ToString()).ToArray();

            Drag("Reflector", 10, 5);

            Assert.True(GameObject.Find("InteractionPreventer").GetComponent<Collider>().enabled);
            Near(Vector3.zero, GameObject.Find("Reflector").transform.position);
            Assert.Equal(lines, Lines(LightColor.Red).Select(l => l.GetPosition(1).ToString()));
        }

        [Fact]
        public void LevelEnd_GrowsTheStarThenShowsNextWhichLoadsTheNextLevel()
        {
            Solve();
            var star = GameObject.Find("Star").transform;
            var next = Scenes.Buttons["Next"].button;
            Wait(1.9f);
            Assert.Equal(0.25f, star.localScale.x, 3);

            // After 1.9 s and then 3.2 s more, 255 frames in all, the scale is 15.25, checked to
            // whole units by precision 0.
            Wait(3.2f);
            Assert.Equal(0.25f + 15, star.localScale.x, 0);
            Assert.Equal(15f, star.position.z, 3);
            Assert.True(next.activeInHierarchy);

            Scenes.Buttons["Next"].press();
            // Player.Frame loads a scene set pending by LoadSceneAsync only at its end, so one
            // frame must run before the build index is read.
            Player.Frame(FrameTime);
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void LevelEnd_OnTheLastLevelDisablesNext()
        {
            Load(3);
            var next = Scenes.Buttons["Next"].button;
            Assert.False(next.GetComponent<UnityEngine.UI.Button>().interactable);
            Assert.Equal("FINITO!", next.GetComponent<UnityEngine.UI.Text>().text);

            Scenes.Buttons["Next"].press();
            Player.Frame(FrameTime);
            // Pressing Next on the last level leaves build index 3 active.
            Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void Menu_ShowsTheLevelsThenSlidesTheMaskAndLoadsTheLevel()
        {
            Load(0);
            Scenes.Buttons["Play"].press();
            Assert.True(GameObject.Find("LevelSelectionScreen").activeSelf);
            Assert.Null(GameObject.Find("PlayButtonScreen"));

            Scenes.Buttons["Level 2"].press();
            Wait(1.9f);
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            // After 95 frames the mask has moved 19 units from x -40 to about -21, while the menu
            // scene is still active.
            Assert.Equal(-40 + 19, GameObject.Find("LoadingMask").transform.position.x, 0);

            Wait(0.2f);
            Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        }

        [Fact]
        public void Dragging_MovesAFreePieceButNotNearTheGoalNorALockedOne()
        {
            Load(1);
            Drag("Spitter", 10, 5);
            Near(new Vector3(10, 5), GameObject.Find("Spitter").transform.position);

            Drag("Spitter", 15, 15);
            // The drag to (15, 15) is refused, so the spitter stays at (10, 5).
            Near(new Vector3(10, 5), GameObject.Find("Spitter").transform.position);

            Drag("Gate", -20, -15);
            // The gate is locked, so dragging it leaves it at (10, -10).
            Near(new Vector3(10, -10), GameObject.Find("Gate").transform.position);

            Camera.main.orthographic = false;
            Drag("Spitter", 10, 5);
            // With a perspective camera, ScreenToWorldPoint scales by fieldOfView and the depth
            // instead of orthographicSize, so the same world target gives a different point.
            Near(new Vector3(2.89f, 1.44f), GameObject.Find("Spitter").transform.position);
        }

        [Fact]
        public void TimeCounter_RaisesTimeIsUpOnceAfterItsLifeTime()
        {
            Load(1);
            int raised = 0;
            UnityEngine.Object.FindObjectOfType<TimeCounter>().OnTimeIsUp += () => raised++;

            // 19.9 s is 995 frames; the extra 50 frames then cross the lifetime, and a further 50
            // must not raise the event again.
            Wait(19.9f);
            Assert.Equal(0, raised);
            Wait(1f);
            Assert.Equal(1, raised);
            Wait(1f);
            Assert.Equal(1, raised);
        }

        [Fact]
        public void Escape_QuitsAlsoAfterSolving()
        {
            Solve();
            int quits = 0;
            Action quit = () => quits++;
            Application.quitting += quit;
            Player.Frame(FrameTime);
            Assert.Equal(0, quits);

            Input.heldKeys.Add(KeyCode.Escape);
            Player.Frame(FrameTime);
            // The key and the handler are removed again because Input.heldKeys and
            // Application.quitting are static and would carry into later tests.
            Input.heldKeys.Clear();
            Application.quitting -= quit;
            Assert.Equal(1, quits);
        }

        private static void Load(int buildIndex)
        {
            Player.layOut = Scenes.LayOut;
            Player.LoadScene(buildIndex);
            // One frame makes the new scene's behaviours run Awake, Start and a first Update
            // before the test reads anything.
            Player.Frame(FrameTime);
        }

        private static void Solve()
        {
            Load(1);
            Drag("Reflector", 0, 0);
            Drag("Spitter", -5, 15);
        }

        private static void Drag(string piece, float x, float y)
        {
            // Scenes.Pixel converts a world point into the mouse pixel that the drag code reads
            // back through Input.mousePosition.
            Input.mousePosition = Scenes.Pixel(x, y);
            GameObject.Find(piece).GetComponent<MouseControl>().OnMouseDrag();
            Player.Frame(FrameTime);
        }

        private static void Wait(float seconds)
        {
            // Math.Round absorbs floating-point error in the division: 1.9f / 0.02f comes out just
            // under 95, and truncating it would drop a frame.
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            {
                Player.Frame(FrameTime);
            }
        }

        private static LineRenderer[] Lines(LightColor lightColor)
        {
            // LightColorDatabase maps a game colour to its engine Color, which the overload below
            // matches.
            return Lines(Utilities.GameUtilities.LightColorDatabase[lightColor]);
        }

        private static LineRenderer[] Lines(Color color)
        {
            // A line counts only when its start and end colours both equal the given colour.
            return UnityEngine.Object.FindObjectsOfType<LineRenderer>().Where(l => l.startColor.Equals(color) && l.endColor.Equals(color)).ToArray();
        }

        /// <summary>
        /// The piece's lock, filter and shifted colour markers, in that order
        /// </summary>
        private static MeshRenderer[] Markers(string piece)
        {
            // GetComponentsInChildren also returns deeper descendants, so only renderers whose
            // parent is the piece itself are kept.
            return GameObject.Find(piece).GetComponentsInChildren<MeshRenderer>().Where(r => r.transform.parent == GameObject.Find(piece).transform).ToArray();
        }

        private static string[] Lit()
        {
            // The result holds the names of the enabled renderers under the goal whose object
            // names end in _bg, in child order.
            return UnityEngine.Object.FindObjectOfType<Goal>().GetComponentsInChildren<MeshRenderer>().Where(r => r.enabled && r.gameObject.name.EndsWith("_bg")).Select(r => r.gameObject.name).ToArray();
        }

        private static bool Near(Vector3 expected, Vector3 actual, bool assert = true, float tolerance = 0.02f)
        {
            // The default tolerance of 0.02 world units allows for float rounding; with assert
            // false the method simply reports whether the point is near.
            bool near = Vector3.Distance(expected, actual) < tolerance;
            Assert.True(near || !assert, "expected " + expected + ", was " + actual);
            return near;
        }
    }
}
