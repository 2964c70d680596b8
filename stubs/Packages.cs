// Stand-in for the packages the scripts use, not their code: Unity UI, UnityEvent, TextMeshPro,
// DOTween's DOFade, the post-processing stack and the visual effect graph. Nothing is drawn; the
// values are kept.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        /// <summary>
        /// color is a field here, so a caller can set color.a in place, as the tweener does; in
        /// Unity, Graphic.color is a property, and that assignment would not compile.
        /// </summary>
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
    }

    /// <summary>
    /// This stub's Button never invokes onClick itself, unlike Unity's Button, which invokes it
    /// when clicked; only a direct Invoke call runs the listeners.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public Image image;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent : System.ICloneable
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in listeners.ToList())
            {
                listener();
            }
        }

        public object Clone() => new UnityEvent { listeners = new List<UnityAction>(listeners) };
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";

        public float alpha
        {
            get => color.a;
            set => color.a = value;
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Fades a graphic's alpha over the duration in scaled time.
    /// </summary>
    public class Tweener
    {
        internal static readonly List<Tweener> active = new List<Tweener>();

        readonly Graphic target;
        readonly float from, to, duration;
        float elapsed;
        TweenCallback onComplete;

        internal Tweener(Graphic target, float to, float duration)
        {
            this.target = target;
            from = target.color.a;
            this.to = to;
            this.duration = duration;
            active.Add(this);
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// Stops without completing.
        /// </summary>
        public void Kill() => active.Remove(this);

        internal static void Step(float dt)
        {
            foreach (var tween in active.ToList().Where(t => active.Contains(t)))
            {
                if (!tween.target) { active.Remove(tween); continue; }
                tween.elapsed += dt;
                float t = tween.duration > 0f ? Mathf.Clamp01(tween.elapsed / tween.duration) : 1f;
                tween.target.color.a = Mathf.Lerp(tween.from, tween.to, t);
                if (t < 1f) continue;
                active.Remove(tween);
                tween.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration) => new Tweener(target, endValue, duration);
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
    }

    public class FloatParameter : ParameterOverride<float>
    {
    }

    public class Vector2Parameter : ParameterOverride<Vector2>
    {
    }

    public class PostProcessEffectSettings : ScriptableObject
    {
    }

    public class ChromaticAberration : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
    }

    public class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter temperature = new FloatParameter();
    }

    public class Vignette : PostProcessEffectSettings
    {
        public Vector2Parameter center = new Vector2Parameter { value = new Vector2(0.5f, 0.5f) };
        public FloatParameter intensity = new FloatParameter();
    }

    public class PostProcessProfile : ScriptableObject
    {
        readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            var setting = new T();
            settings.Add(setting);
            return setting;
        }

        public T GetSetting<T>() where T : PostProcessEffectSettings => settings.OfType<T>().FirstOrDefault();
    }

    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }
}

namespace UnityEngine.Experimental.VFX
{
    public class VisualEffect : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float f) => floats[name] = f;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;
    }
}
