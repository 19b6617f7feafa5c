/*
 * Stores inspector-set arrays of levelers, blocks, rotating blocks and materials; Start does
 * nothing.
 */
using UnityEngine;

public class RandomLeveler : MonoBehaviour {

    public GameObject[] Levelers;

    public GameObject[] Blocks;

    public GameObject[] RotateBlock;

    public Material[] LevelersMats;

    public string SendMessageMethod = string.Empty;

	void Start () 
    {
	}
}
