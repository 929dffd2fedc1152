// Stand-in for Odin's SerializedScriptableObject (Sirenix.OdinInspector): a plain ScriptableObject base.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedScriptableObject : ScriptableObject
    {
    }
}
