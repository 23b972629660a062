/*
 * Builds an 11 by 11 grid of hex water tiles as children of this object once, at Start, centred on
 * (640, -400) in local space.
 */
using UnityEngine;
using System.Collections.Generic;

public class DominationWaters : MonoBehaviour {
    public GameObject prefabWaterHexBlock;
    public List<GameObject> listBlocks = new List<GameObject>();

    private Vector2 center;
    /// <summary>
    /// Tile width and height in local units. Columns step by three quarters of the width so that
    /// neighbouring hexes interlock.
    /// </summary>
    private Vector2 blockSize = new Vector2(270, 234);

	void Start() {
        center.x = 640;
        center.y = -400;

        Build();
	}

    private void Build() {
        listBlocks.Clear();

        const int total = 11;
        const int half = total / 2;

        for (int y = 0; y < total; ++y) {
            for (int x = 0; x < total; ++x) {
				GameObject go = Instantiate(prefabWaterHexBlock) as GameObject;
				go.transform.parent = transform;

                // Index x = 0 lands furthest right and rows run top to bottom, with x = 5 and y =
                // 5 at the centre.
                float xpos = center.x + (half - x) * (blockSize.x * .75f);
                float ypos = center.y - (half - y) * (blockSize.y);

                // Every other column is raised by half a tile. The remainder of a negative value
                // is negative in C#, so testing != 0 catches both sides. For example, x = 0 gives
                // 5 (raised) and x = 5 gives 0 (not raised).
                if (((half - x) % 2) != 0) {
                    ypos += blockSize.y * .5f;
                }

				go.transform.localPosition = new Vector3(xpos, ypos, 0);
				go.transform.localScale = new Vector3(1, 1, 1);

                listBlocks.Add(go);
            }
        }
    }
}
