/*
 * Destroys its game object destroyTime seconds after Start runs; the default is 5.
 */
using System;
using UnityEngine;

public class Timed1 : MonoBehaviour
{
    public float destroyTime = 5;

    public void Start()
    {
        UnityEngine.Object.Destroy(gameObject, destroyTime);
    }

    public void Update()
    {
    }
}
