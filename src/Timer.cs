/*
 * One-shot countdown in milliseconds: after start, each tick adds the frame time and, once the
 * duration is reached, stops and calls the action.
 */
using UnityEngine;
using System;

public class Timer
{
	float duration;
	float elapsed;
	bool running = false;
	Action on_elapsed;

	public Timer(float milliseconds, Action action)
	{
		duration = milliseconds;
		on_elapsed = action;
	}

	public void start()
	{
		elapsed = 0;
		running = true;
	}

	public void tick()
	{
		if (running)
		{
			elapsed += Time.deltaTime * 1000;
			if (elapsed >= duration)
			{
				running = false;
				on_elapsed();
			}
		}
	}
}
