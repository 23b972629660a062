/*
 * Drifts the mesh's texture by adding the per-axis speeds, scaled by frame time, to every UV each
 * frame, with no wrapping.
 */
using UnityEngine;

public class UVScroll : MonoBehaviour
{
	public float xSpeed = 0.1f;
	public float ySpeed;
	 
	private Mesh mesh;

	void Start()
	{
		mesh = GetComponent<MeshFilter>().mesh;
	}

	void Update () 
	{
		SwapUVs();
	}

	void SwapUVs()
	{
		Vector2[] uv = mesh.uv;
		for (int i = 0; i < uv.Length; i++)
		{
			Vector2 temp = uv[i];
			temp.x += xSpeed * Time.deltaTime;
			temp.y += ySpeed * Time.deltaTime;
			uv[i] = temp;
		}
		mesh.uv = uv;
	}
}
