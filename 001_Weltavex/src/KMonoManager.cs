/*
 * Lazily finds the scene object named M&C or creates it, and caches it as a shared host that
 * survives scene loads in play mode.
 */
using UnityEngine;


namespace Weltavex
{
    public class KMonoManager : MonoBehaviour
    {
        static GameObject _MAndC;

        public static GameObject MAndC
        {
            get
            {
                if (_MAndC == null)
                {
                    _MAndC = GameObject.Find("M&C");
                    if(_MAndC == null)
                    {
                        _MAndC = new GameObject("M&C");

                    }
                    // DontDestroyOnLoad only works in play mode, so access in edit mode just finds
                    // or creates the object.
                    if (Application.isPlaying)
                    {
                        DontDestroyOnLoad(_MAndC);
                    }
                }

                return _MAndC;
            }
        }
    }
}
