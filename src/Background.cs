/*
 * Scrolls the renderer's shared material texture vertically by speed each frame, wrapping the
 * offset so it stays below 1.
 */
using UnityEngine;

public class Background : MonoBehaviour {

	public float offsetY = 0;
	public float speed = 0.001f;

    void Update()
    {
        offsetY += speed;
        if (offsetY > 1)
        {
            offsetY--;
        }

        Vector2 offset = new Vector2(0, offsetY);
        renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
    }

}
