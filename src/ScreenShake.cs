/*
 * Jitters the object around its starting position, with the offset shrinking as time runs out; for
 * example, Shake(0.5) starts at most 0.1 units away with the default scale.
 */
using System;
using UnityEngine;

public class ScreenShake : MonoBehaviour 
{
    [SerializeField]
    private float scale = 0.2f;
    private float shakeTime;
    private Vector3 location;

    void Start()
    {
        location = transform.position;
    }

    void Update()
    {
        shakeTime -= Time.deltaTime;
        if (shakeTime > 0)
        {
            transform.position = location + (Vector3)UnityEngine.Random.insideUnitCircle * shakeTime * scale;
        }
    }

    public void Shake(float time = 0.5f)
    {
        shakeTime = time;
    }
}
