// Stand-in for the iTween library (plain, for running the scripts without Unity): tweens run frame by frame on the object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Each tween is an iTween component on the tweened object that, frame by frame, moves its
/// position, scale, rotation or the alpha of its sprites and text meshes (children included)
/// from where they were to where they go, over "time" seconds after "delay" seconds (unscaled
/// time with "ignoretimescale"), eased by "easetype". A new tween replaces a running one of the
/// same kind on the object. On completion the "oncomplete" message is sent, with
/// "oncompleteparams", to "oncompletetarget" (the tweened object when none), and the component
/// goes away. Stop ends the tweens of an object where they are.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutExpo,
        linear,
        easeInQuad,
        easeInCubic,
        easeInBack,
        easeOutBack,
        easeOutElastic
    }

    private enum Kind
    {
        Move,
        Scale,
        Rotate,
        Fade,
        Shake
    }

    private const float DefaultTime = 1f;
    private const EaseType DefaultEaseType = EaseType.easeOutExpo;

    private Kind _kind;
    private bool _isLocal;
    // MoveBy: the values are offsets from where the object is when the tween starts.
    private bool _isBy;
    // MoveFrom, ScaleFrom, FadeFrom: the ends were fixed at launch.
    private bool _isFrom;
    private bool _hasX, _hasY, _hasZ;
    private Vector3 _values;
    private float _alpha;
    private float _time = DefaultTime;
    private float _delay;
    private bool _ignoreTimeScale;
    private EaseType _easeType = DefaultEaseType;
    private string _onComplete;
    private GameObject _onCompleteTarget;
    private object _onCompleteParams;

    private float _clock;
    private bool _started;
    private bool _stopped;
    private Vector3 _from, _to;
    // Fade: the start and end alpha of each sprite or text mesh.
    private Dictionary<Component, Vector2> _alphas = new Dictionary<Component, Vector2>();

    // ---- Launching ----

    /// <summary>
    /// Builds the arguments table from name, value, name, value...
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("iTween.Hash takes names and values in pairs.");
        }
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args, false, false);
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args, true, false);
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args, false, true);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args, false, false);
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args, false, true);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Rotate, args, false, false);
    }

    /// <summary>
    /// Shakes the scale by up to "x"/"y"/"z" either way, fading the shake out over the time,
    /// then puts the scale back.
    /// </summary>
    public static void ShakeScale(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Shake, args, false, false);
    }

    public static void FadeTo(GameObject target, float alpha, float time)
    {
        FadeTo(target, Hash("alpha", alpha, "time", time));
    }

    public static void FadeTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Fade, args, false, false);
    }

    /// <summary>
    /// Sets the alpha at once, then fades back to the alpha each sprite and text mesh had.
    /// </summary>
    public static void FadeFrom(GameObject target, float alpha, float time)
    {
        Launch(target, Kind.Fade, Hash("alpha", alpha, "time", time), false, true);
    }

    /// <summary>
    /// Stops every tween of the object, leaving it where it is.
    /// </summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Kill();
        }
    }

    private static void Launch(GameObject target, Kind kind, Hashtable args, bool isBy, bool isFrom)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._kind = kind;
        tween._isBy = isBy;
        tween._isFrom = isFrom;
        tween.ReadArgs(args);
        if (isFrom)
        {
            tween.FixEndsFrom();
        }
    }

    private void ReadArgs(Hashtable args)
    {
        _isLocal = GetBool(args, "islocal");
        _ignoreTimeScale = GetBool(args, "ignoretimescale");
        if (args.ContainsKey("time"))
        {
            _time = GetFloat(args, "time");
        }
        if (args.ContainsKey("delay"))
        {
            _delay = GetFloat(args, "delay");
        }
        if (args.ContainsKey("easetype"))
        {
            _easeType = (EaseType)args["easetype"];
        }
        if (args.ContainsKey("alpha"))
        {
            _alpha = GetFloat(args, "alpha");
        }

        if (_kind == Kind.Scale && args.ContainsKey("scale"))
        {
            _values = (Vector3)args["scale"];
            _hasX = _hasY = _hasZ = true;
        }
        if (args.ContainsKey("x"))
        {
            _values.x = GetFloat(args, "x");
            _hasX = true;
        }
        if (args.ContainsKey("y"))
        {
            _values.y = GetFloat(args, "y");
            _hasY = true;
        }
        if (args.ContainsKey("z"))
        {
            _values.z = GetFloat(args, "z");
            _hasZ = true;
        }

        _onComplete = args["oncomplete"] as string;
        _onCompleteTarget = args["oncompletetarget"] as GameObject;
        _onCompleteParams = args["oncompleteparams"];
    }

    private static bool GetBool(Hashtable args, string name)
    {
        return args.ContainsKey(name) && Convert.ToBoolean(args[name], CultureInfo.InvariantCulture);
    }

    private static float GetFloat(Hashtable args, string name)
    {
        return Convert.ToSingle(args[name], CultureInfo.InvariantCulture);
    }

    // ---- Running ----

    private void Update()
    {
        if (_stopped)
        {
            return;
        }

        _clock += _ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (_clock < _delay)
        {
            return;
        }
        if (!_started)
        {
            Begin();
        }

        float elapsed = _clock - Mathf.Max(_delay, 0f);
        // A hair's tolerance, so that frame steps adding up to the time end it on that frame.
        if (_time <= 0f || elapsed >= _time - 0.0001f)
        {
            Apply(1f, true);
            Complete();
        }
        else
        {
            Apply(Ease(_easeType, elapsed / _time), false);
        }
    }

    private void Begin()
    {
        _started = true;

        // The new tween takes over from a running one of the same kind.
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other._started && !other._stopped && other._kind == _kind)
            {
                other.Kill();
            }
        }

        if (_isFrom)
        {
            return;
        }

        switch (_kind)
        {
            case Kind.Move:
                _from = Position;
                _to = _isBy ? _from + Given(Vector3.zero) : Given(_from);
                break;
            case Kind.Scale:
                _from = transform.localScale;
                _to = Given(_from);
                break;
            case Kind.Rotate:
                _from = Angles;
                _to = Given(_from);
                break;
            case Kind.Shake:
                _from = transform.localScale;
                _to = _from;
                break;
            case Kind.Fade:
                _alphas.Clear();
                foreach (Component part in FadedParts())
                {
                    _alphas[part] = new Vector2(GetAlpha(part), _alpha);
                }
                break;
        }
    }

    // For the From tweens: the object jumps to the given values now and comes back from there.
    private void FixEndsFrom()
    {
        switch (_kind)
        {
            case Kind.Move:
                _to = Position;
                _from = Given(_to);
                Position = _from;
                break;
            case Kind.Scale:
                _to = transform.localScale;
                _from = Given(_to);
                transform.localScale = _from;
                break;
            case Kind.Fade:
                _alphas.Clear();
                foreach (Component part in FadedParts())
                {
                    _alphas[part] = new Vector2(_alpha, GetAlpha(part));
                    SetAlpha(part, _alpha);
                }
                break;
        }
    }

    // The given axes over the values of `rest`.
    private Vector3 Given(Vector3 rest)
    {
        return new Vector3(_hasX ? _values.x : rest.x, _hasY ? _values.y : rest.y, _hasZ ? _values.z : rest.z);
    }

    private Vector3 Position
    {
        get { return _isLocal ? transform.localPosition : transform.position; }
        set
        {
            if (_isLocal)
            {
                transform.localPosition = value;
            }
            else
            {
                transform.position = value;
            }
        }
    }

    private Vector3 Angles
    {
        get { return _isLocal ? transform.localEulerAngles : transform.eulerAngles; }
        set
        {
            if (_isLocal)
            {
                transform.localEulerAngles = value;
            }
            else
            {
                transform.eulerAngles = value;
            }
        }
    }

    private void Apply(float t, bool isEnd)
    {
        switch (_kind)
        {
            case Kind.Move:
                Position = isEnd ? _to : _from + (_to - _from) * t;
                break;
            case Kind.Scale:
                transform.localScale = isEnd ? _to : _from + (_to - _from) * t;
                break;
            case Kind.Rotate:
                Angles = isEnd ? _to : new Vector3(
                    _from.x + DeltaAngle(_from.x, _to.x) * t,
                    _from.y + DeltaAngle(_from.y, _to.y) * t,
                    _from.z + DeltaAngle(_from.z, _to.z) * t);
                break;
            case Kind.Shake:
                if (isEnd)
                {
                    transform.localScale = _from;
                }
                else
                {
                    float left = 1f - (_clock - Mathf.Max(_delay, 0f)) / _time;
                    transform.localScale = _from + new Vector3(
                        _hasX ? UnityEngine.Random.Range(-_values.x, _values.x) * left : 0f,
                        _hasY ? UnityEngine.Random.Range(-_values.y, _values.y) * left : 0f,
                        _hasZ ? UnityEngine.Random.Range(-_values.z, _values.z) * left : 0f);
                }
                break;
            case Kind.Fade:
                foreach (Component part in FadedParts())
                {
                    Vector2 ends;
                    if (!_alphas.TryGetValue(part, out ends))
                    {
                        // A part that came after the start fades from where it is.
                        float alpha = GetAlpha(part);
                        ends = new Vector2(alpha, _isFrom ? alpha : _alpha);
                        _alphas[part] = ends;
                    }
                    SetAlpha(part, isEnd ? ends.y : ends.x + (ends.y - ends.x) * t);
                }
                break;
        }
    }

    private static float DeltaAngle(float from, float to)
    {
        float delta = (to - from) % 360f;
        if (delta > 180f)
        {
            delta -= 360f;
        }
        else if (delta < -180f)
        {
            delta += 360f;
        }
        return delta;
    }

    private void Complete()
    {
        // A target that was given but is gone receives nothing.
        GameObject receiver = ReferenceEquals(_onCompleteTarget, null) ? gameObject : _onCompleteTarget;
        Kill();
        if (string.IsNullOrEmpty(_onComplete) || receiver == null)
        {
            return;
        }
        if (_onCompleteParams != null)
        {
            receiver.SendMessage(_onComplete, _onCompleteParams, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            receiver.SendMessage(_onComplete, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Kill()
    {
        if (_stopped)
        {
            return;
        }
        _stopped = true;
        Destroy(this);
    }

    // ---- Fading ----

    // The sprites and text meshes of the object and its children, hidden ones too.
    private List<Component> FadedParts()
    {
        var parts = new List<Component>();
        parts.AddRange(GetComponentsInChildren<SpriteRenderer>(true));
        parts.AddRange(GetComponentsInChildren<TextMesh>(true));
        return parts;
    }

    private static float GetAlpha(Component part)
    {
        SpriteRenderer sprite = part as SpriteRenderer;
        if (sprite != null)
        {
            return sprite.color.a;
        }
        return ((TextMesh)part).color.a;
    }

    private static void SetAlpha(Component part, float alpha)
    {
        SpriteRenderer sprite = part as SpriteRenderer;
        if (sprite != null)
        {
            Color color = sprite.color;
            color.a = alpha;
            sprite.color = color;
            return;
        }
        TextMesh text = (TextMesh)part;
        Color textColor = text.color;
        textColor.a = alpha;
        text.color = textColor;
    }

    // ---- Easing ----

    private static float Ease(EaseType type, float t)
    {
        const float back = 1.70158f;
        switch (type)
        {
            case EaseType.linear:
                return t;
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeInCubic:
                return t * t * t;
            case EaseType.easeInBack:
                return t * t * ((back + 1f) * t - back);
            case EaseType.easeOutBack:
                float u = t - 1f;
                return u * u * ((back + 1f) * u + back) + 1f;
            case EaseType.easeOutElastic:
                if (t <= 0f || t >= 1f)
                {
                    return t <= 0f ? 0f : 1f;
                }
                const float period = 0.3f;
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - period / 4f) * (2f * Mathf.PI) / period) + 1f;
            default:
                // easeOutExpo, the default.
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
    }
}
