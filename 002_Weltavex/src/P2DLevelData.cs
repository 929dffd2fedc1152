/*
 * Holds levels as an inspector-editable list of lists of Physics2DLevel references, created from
 * the asset menu.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Assets/Res/Settings/LevelData")]
public class P2DLevelData : SerializedScriptableObject {
    public List<List<Physics2DLevel>> levelListList;
}
