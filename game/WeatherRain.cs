/*
 * Drives thunder with two endless coroutines started together in Start. One plays one of two
 * thunder sounds at random intervals, and the other flickers a light found by name. They share no
 * state, so a sound and a flash are not synchronized.
 */
using UnityEngine;
using System.Collections;

public class WeatherRain : MonoBehaviour
{
	Light directionalLight;

	// 번개
	public float ThunderIntensityMin = 1.5f;
	public float ThunderIntensityMax = 3.0f;
	public float ThunderDelayMin = 0.1f;
	public float ThunderDelayMax = 0.3f;

	// Use this for initialization
	void Start ()
	{
		// Requires a scene object with exactly this name that carries a Light component.
		directionalLight = GameObject.Find("Thunder Directional light").GetComponent<Light>();

		StartCoroutine(ThunderSound());
		StartCoroutine(ThunderEffect());
	}
	
	IEnumerator ThunderSound()
	{
		// This is the integer overload, so the first wait is a whole number of seconds from 5 to
		// 10.
		float afterTime = Random.Range(5, 11);

		while (true)
		{
			yield return new WaitForSeconds(afterTime);
			if (Random.Range(0, 100) < 50)
			{
				SISOUND.Instance.Play(SISOUND.ESoundName.WeatherThunder1, SIINFO.Instance.effectVolume);
				
				float audioTime = 4.488f;
				// This is the float overload, so the next gap is 9.488 to 15.488 seconds and
				// always exceeds audioTime.
				afterTime = Random.Range(audioTime + 5, audioTime + 10 + 1);
			}
			else
			{
				SISOUND.Instance.Play(SISOUND.ESoundName.WeatherThunder2, SIINFO.Instance.effectVolume);
				
				float audioTime = 6.87f;
				afterTime = Random.Range(audioTime + 5, audioTime + 10 + 1);
			}
		}
	}

	IEnumerator ThunderEffect()
	{
		float afterTime = Random.Range(5.0f, 11.0f);
		directionalLight.intensity = 0.95f;
		while (true)
		{
			yield return new WaitForSeconds(afterTime);
			// One flash sets five random intensities, each held 0.1 to 0.3 seconds by default, so
			// it lasts 0.5 to 1.5 seconds before the light turns off.
			directionalLight.enabled = true;
			directionalLight.intensity = Random.Range(ThunderIntensityMin, ThunderIntensityMax);
			
			yield return new WaitForSeconds(Random.Range(ThunderDelayMin, ThunderDelayMax));
			directionalLight.intensity = Random.Range(ThunderIntensityMin, ThunderIntensityMax);
			
			yield return new WaitForSeconds(Random.Range(ThunderDelayMin, ThunderDelayMax));
			directionalLight.intensity = Random.Range(ThunderIntensityMin, ThunderIntensityMax);

			yield return new WaitForSeconds(Random.Range(ThunderDelayMin, ThunderDelayMax));
			directionalLight.intensity = Random.Range(ThunderIntensityMin, ThunderIntensityMax);
			
			yield return new WaitForSeconds(Random.Range(ThunderDelayMin, ThunderDelayMax));
			directionalLight.intensity = Random.Range(ThunderIntensityMin, ThunderIntensityMax);
			
			yield return new WaitForSeconds(Random.Range(ThunderDelayMin, ThunderDelayMax));
			directionalLight.enabled = false;
			
			directionalLight.intensity = 0.95f;
			afterTime = Random.Range(5.0f, 11.0f);
		}
	}
}
