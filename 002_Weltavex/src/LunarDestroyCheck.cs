/*
 * Logs an error when its object is destroyed, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LunarDestroyCheck : MonoBehaviour
{
    private void OnDestroy()
    {
        Debug.LogError("Who destroy me???");
    }
}
