// Stand-in for Odin's SerializedMonoBehaviour (Sirenix.OdinInspector): a plain MonoBehaviour base.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}
