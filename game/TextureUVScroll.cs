/*
 * Scrolls the UITexture's UV rectangle each frame by speed times frame time, snapping each axis
 * offset back to zero once it passes minus or plus amount.
 */
using UnityEngine;

public class TextureUVScroll : MonoBehaviour
{
	UITexture src;

	public Vector2 speed;
	public float amount;

	void Awake()
	{
		src = GetComponent<UITexture>();
	}

	void Update()
	{
		Rect rt = src.uvRect;
		rt.x -= Time.deltaTime * speed.x;
		if (rt.x < -amount)
			rt.x = 0.0f;
		else if (rt.x > amount)	// 오른쪽 물이 왼쪽 끝에 도달하면 초기화
			rt.x = 0.0f;

		rt.y -= Time.deltaTime * speed.y;
		if (rt.y < -amount)
			rt.y = 0.0f;
		else if (rt.y > amount)
			rt.y = 0.0f;

		src.uvRect = rt;
	}
}
