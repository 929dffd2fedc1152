// Stand-in for DOTween's shortcut extensions (DG.Tweening): the DO... tweens on Transform, RectTransform,
// Rigidbody2D, SpriteRenderer, Graphic, CanvasGroup and LineRenderer the game calls, plus DOKill.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v,
                new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        // Only z moves; x and y stay whatever they are when each frame is applied.
        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.position.z, z =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, p.y, z);
            }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, true, endValue, duration, mode);
        }

        public static PathTweener DOLocalPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            // pathType and pathMode are ignored in this stub, so the points are always joined in
            // straight segments, whereas DOTween uses pathType to choose between straight segments
            // and curves such as Catmull-Rom.
            return DOTween.Add(new PathTweener(target, path, duration), target);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f)
        {
            return DOTween.Add(new ShakeTweener(() => target.localScale, v => target.localScale = v, duration,
                new Vector3(strength, strength, strength), vibrato, randomness), target);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f,
            int vibrato = 10, float randomness = 90f)
        {
            return DOTween.Add(new ShakeTweener(() => target.localEulerAngles, v => target.localEulerAngles = v,
                duration, new Vector3(strength, strength, strength), vibrato, randomness), target);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Float(target, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
        }

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100f,
            int vibrato = 10, float randomness = 90f)
        {
            return DOTween.Add(new ShakeTweener(
                () => new Vector3(target.anchoredPosition.x, target.anchoredPosition.y, 0f),
                v => target.anchoredPosition = new Vector2(v.x, v.y),
                duration, new Vector3(strength, strength, 0f), vibrato, randomness), target);
        }

        public static Tweener DORotate(this Rigidbody2D target, float endValue, float duration)
        {
            // Writes Rigidbody2D.rotation directly each step, whereas DOTween drives this tween
            // through Rigidbody2D.MoveRotation.
            return Float(target, () => target.rotation, a => target.rotation = a, endValue, duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Color>(() => target.color, c => target.color = c, endValue, duration,
                DOTween.Lerp), target);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Color>(() => target.color, c => target.color = c, endValue, duration,
                DOTween.Lerp), target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        // Goes from the given start colours (not the current ones) to the end colours.
        public static Tweener DOColor(this LineRenderer target, Color2 startValue, Color2 endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Color2>(startValue, c =>
            {
                target.startColor = c.ca;
                target.endColor = c.cb;
            }, endValue, duration, DOTween.Lerp), target);
        }

        private static Tweener Float(Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue,
            float duration)
        {
            return DOTween.Add(new ValueTweener<float>(getter, setter, endValue, duration, DOTween.Lerp), target);
        }

        private static Tweener Vector(Object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter,
            Vector3 endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, DOTween.Lerp), target);
        }

        // Fast: each axis the short way (at most 180 degrees); FastBeyond360: straight to the given angles;
        // LocalAxisAdd: the given angles are added around the local axes.
        private static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                Quaternion from = Quaternion.identity;
                return DOTween.Add(new ValueTweener<Vector3>(() =>
                {
                    from = target.localRotation;
                    return new Vector3(0f, 0f, 0f);
                }, v => target.localRotation = from * Quaternion.Euler(v), endValue, duration, DOTween.Lerp), target);
            }
            DOGetter<Vector3> getter;
            DOSetter<Vector3> setter;
            if (local)
            {
                getter = () => target.localEulerAngles;
                setter = v => target.localEulerAngles = v;
            }
            else
            {
                getter = () => target.eulerAngles;
                setter = v => target.eulerAngles = v;
            }
            // Every mode other than Fast and LocalAxisAdd takes this straight path here, while
            // DOTween's WorldAxisAdd adds the angles around the world axes.
            System.Func<Vector3, Vector3> endFromStart = null;
            if (mode == RotateMode.Fast)
            {
                endFromStart = s => new Vector3(s.x + DeltaAngle(s.x, endValue.x), s.y + DeltaAngle(s.y, endValue.y),
                    s.z + DeltaAngle(s.z, endValue.z));
            }
            return DOTween.Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, DOTween.Lerp, endFromStart),
                target);
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = ((to - from) % 360f + 540f) % 360f - 180f;
            return d;
        }
    }
}
