// Stand-in for the Unity engine's UI (UnityEngine.UI, .EventSystems, .Events, .SceneManagement,
// .SocialPlatforms): UI state without drawing; buttons keep their listeners as a scene wires them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy(Dictionary<object, object> map);
    }

    /// <summary>Listeners on an object keep their target, so a copied button calls the copy (as persistent listeners do).</summary>
    public class UnityEvent : UnityEventBase
    {
        readonly List<(Object target, MethodInfo method, object arg, UnityAction action)> listeners = new List<(Object, MethodInfo, object, UnityAction)>();

        public void AddListener(UnityAction action)
        {
            if (action.Target is Object target) listeners.Add((target, action.Method, null, null));
            else listeners.Add((null, null, null, action));
        }
        /// <summary>A listener with one argument, as a scene file wires it.</summary>
        public void AddListener(Object target, string method, object arg)
        {
            var m = target.GetType().GetMethods().First(x => x.Name == method && x.GetParameters().Length == 1);
            listeners.Add((target, m, arg, null));
        }
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (var l in listeners.ToList())
            {
                try
                {
                    if (l.action != null) { l.action(); continue; }
                    var result = l.method.Invoke(l.target, l.method.GetParameters().Length == 0 ? null : new[] { l.arg });
                    if (result is System.Collections.IEnumerator routine && l.target is MonoBehaviour mb) mb.StartCoroutine(routine);
                }
                catch (TargetInvocationException e) { Player.LogException(e.InnerException); }
                catch (Exception e) { Player.LogException(e); }
            }
        }
        internal override UnityEventBase Copy(Dictionary<object, object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (var l in listeners)
                copy.listeners.Add((l.target == null ? null : (Object)Prefabs.Remap(l.target, map), l.method, Prefabs.Remap(l.arg, map), l.action));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material = new Material();
        public float alpha = 1;
        /// <summary>
        /// Sets alpha at once and ignores duration and ignoreTimeScale, unlike Unity, where
        /// CrossFadeAlpha tweens the rendered alpha over the duration and Graphic has no alpha
        /// field.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1; }
    public class RawImage : Graphic { public Texture2D texture; }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class InputField : Behaviour { public string text = ""; }

    public class ScrollRect : Behaviour { public float horizontalNormalizedPosition; public float verticalNormalizedPosition; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Player.RequestScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Player.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Player.ActiveScene.name, buildIndex = Player.ActiveScene.index };
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
