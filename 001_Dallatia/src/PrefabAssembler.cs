/*
 * Holds a prefab and priority for editor-side assembly; FindInScene returns the first loaded
 * assembler whose object name matches, or null.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Diagnostics;

[AddComponentMenu("Editor/Prefab Assembler")]
public class PrefabAssembler : MonoBehaviour {
    public static PrefabAssembler Current;
    public GameObject prefab;
    public int priority;

    public static bool IsSaving = false;


    private void OnAssemble() {
        DestroyImmediate(this);
    }

    /// <summary>
    /// Conditional removes calls to Assemble from builds without UNITY_EDITOR.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public void Assemble() { }


    public static PrefabAssembler FindInScene(string name) {
        Object[] assemblers = FindObjectsOfType(typeof(PrefabAssembler));
        foreach (Object obj in assemblers) {
            if (obj.name == name) {
                return (PrefabAssembler)obj;
            }
        }
        return null;
    }
}
