using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Weltavex
{
    /// <summary>
    /// Small helpers shared by the game's scripts.
    /// </summary>
    public static class KUtils
    {
        public enum FacingDir
        {
            PositiveZ
        }

        /// <summary>
        /// Unity's == null, so a destroyed object counts as null too.
        /// </summary>
        public static bool IsNull(this UnityEngine.Object o)
        {
            return o == null;
        }

        public static bool IsNullOrEmpty(string s)
        {
            return string.IsNullOrEmpty(s);
        }

        /// <summary>
        /// A prefab asset belongs to no valid scene; a scene object does.
        /// </summary>
        public static bool IsPrefab(this Component com)
        {
            return !com.gameObject.scene.IsValid();
        }

        /// <summary>
        /// While playing the action runs at once; in the editor outside play mode it waits for the
        /// editor's next update.
        /// </summary>
        public static void EditorDelayCall(Action action)
        {
#if UNITY_EDITOR
            if (!Application.isPlaying)
            {
                UnityEditor.EditorApplication.delayCall += () => action();
                return;
            }
#endif
            action();
        }

        public static void EditorDelayCall(this Component com, Action action)
        {
            EditorDelayCall(action);
        }

        /// <summary>
        /// Gives the existing T, looked up in the children too when searchChildren is set, else a
        /// new one on the object.
        /// </summary>
        public static T AddComponentIfNotHave<T>(this GameObject go, bool searchChildren) where T : Component
        {
            T com = searchChildren ? go.GetComponentInChildren<T>(true) : go.GetComponent<T>();
            if (IsNull(com))
            {
                com = go.AddComponent<T>();
            }
            return com;
        }

        /// <summary>
        /// Maps value from inMin..inMax onto outMin..outMax, e.g. 3 in 0..5 onto 0..1 gives 0.6.
        /// </summary>
        public static float CalValueByLimit(float value, float inMin, float inMax, float outMin, float outMax, bool clamp)
        {
            float t = (value - inMin) / (inMax - inMin);
            if (clamp)
            {
                t = Mathf.Clamp01(t);
            }
            return outMin + (outMax - outMin) * t;
        }

        public static Vector2 RandomPointOnCircle()
        {
            float angle = Random.Range(0f, Mathf.PI * 2);
            return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        }

        public static int RandomSign()
        {
            return Random.Range(0, 2) == 0 ? -1 : 1;
        }

        public static float ClampAbs1(this float value)
        {
            return Mathf.Clamp(value, -1f, 1f);
        }

        public static int ToInt(string s)
        {
            int value;
            return int.TryParse(s, out value) ? value : 0;
        }

        /// <summary>
        /// count + 1 points on a circle, stepAngle degrees apart from angle 0; reversed when forward
        /// is false, so an inner list followed by a reversed outer list walks round a ring or arc.
        /// </summary>
        public static List<Vector2> CalRegularPolygonPoints(float stepAngle, int count, float radius, bool forward)
        {
            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i <= count; i++)
            {
                float angle = stepAngle * i * Mathf.Deg2Rad;
                points.Add(new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius);
            }
            if (!forward)
            {
                points.Reverse();
            }
            return points;
        }

        /// <summary>
        /// A standard normal value (Box-Muller) around the mean.
        /// </summary>
        public static float NormalDistribution(float mean)
        {
            float u1 = 1f - Random.value;
            float u2 = Random.value;
            return mean + Mathf.Sqrt(-2f * Mathf.Log(u1)) * Mathf.Cos(2f * Mathf.PI * u2);
        }

        /// <summary>
        /// Turns the transform about z so that its up axis points at the target.
        /// </summary>
        public static void LookAt2D(Transform trans, Transform target, FacingDir dir)
        {
            Vector2 to = target.position - trans.position;
            float angle = Mathf.Atan2(to.y, to.x) * Mathf.Rad2Deg - 90f;
            trans.rotation = Quaternion.Euler(0, 0, angle);
        }

        /// <summary>
        /// The children's components, without the object's own.
        /// </summary>
        public static T[] OnlyGetComponentsInChildren<T>(this Transform trans) where T : Component
        {
            List<T> list = new List<T>();
            foreach (T com in trans.GetComponentsInChildren<T>())
            {
                if (com.transform != trans)
                {
                    list.Add(com);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Plays a pooled copy of the particle under parent and returns it to the pool once it has
        /// run.
        /// </summary>
        public static void PlayParticle(ParticleSystem prefab, Transform parent)
        {
            ParticleSystem ps = KSpawnPool.SpawnByPrefab(prefab, parent);
            ps.Play();
            WTimerManager.AddTimer(ps.main.duration, () =>
            {
                KSpawnPool.Despawn(ps);
            }, ps);
        }
    }
}
