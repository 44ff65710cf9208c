// Stand-ins for the Unity engine's UI, scene, timeline and camera packages (UnityEngine.UI,
// UnityEngine.SceneManagement, UnityEngine.Playables, Cinemachine) and for TextMeshPro (TMPro):
// plain components that keep what the scripts set, and scene loading through Engine.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        float fill = 1;

        /// <summary>Held to 0..1, as the engine does.</summary>
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Button : Component
    {
        public class ButtonClickedEvent
        {
            Action listeners;

            public void AddListener(Action call) { listeners += call; }
            public void Invoke() { if (listeners != null) listeners(); }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Done at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }
    }
}

namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }

    public class PlayableDirector : Component
    {
        public double time;
        public DirectorUpdateMode timeUpdateMode = DirectorUpdateMode.GameTime;
        public void Evaluate() { }
    }
}

namespace Cinemachine
{
    using UnityEngine;

    public class CinemachineVirtualCamera : Component
    {
        public int Priority;
    }

    public class CinemachineTargetGroup : Component
    {
        public struct Target
        {
            public Transform target;
        }

        public Target[] m_Targets = new Target[2];
    }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text = "";
    }
}
