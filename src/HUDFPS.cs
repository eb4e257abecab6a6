/*
 * Removes its whole game object as soon as it starts, and Update is empty, so the frame-rate
 * fields never drive any display.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum = 0.0f; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	void Start()
	{
		Destroy(this.gameObject);
	}
	
	void Update()
	{
	}
}
