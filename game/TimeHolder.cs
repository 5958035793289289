using UnityEngine;
using Stopwatch = System.Diagnostics.Stopwatch;

public class TimeHolder {

	public bool IsLive {
		get { return updated; }
	}

	public float Ratio {
		get { return pos; }
	}

	public float Max {
		get { return time; }
	}

	public TimeHolder (float Duration) {
		// Real time ignores Time.timeScale.
		lastTime = currentTime = Time.realtimeSinceStartup;
		deltaTime = 0;
		pos = 0;

		time = Duration;
		updated = true;
	}
		
	public void Reset () {
		Reset (this.time);
	}

	public void Reset (float Duration) {
		lastTime = currentTime = Time.realtimeSinceStartup;
		deltaTime = 0;
		pos = 0;

		time = Duration;
		updated = true;
	}

	public bool UpdateOrSkip (bool skip) {
		if (!skip) {
			return Update ();
		}

		currentTime = Time.realtimeSinceStartup;
		deltaTime = time;
		pos = 1;
		updated = false;

		return false;
	}

	public bool UpdateOrFastWhenInput () {
		float last = currentTime;
		currentTime = Time.realtimeSinceStartup;

		int count = Input.touchCount;
		if (count > 0) {
			// Each touch speeds the timer: with one touch and a 0.1 s frame, time drops 0.2 while
			// elapsed grows 0.1, so the remaining time falls 0.3.
			float dt = (currentTime - last) * (count + 1);
			// Skipping any cut that would reach zero keeps time above zero.
			if (time > dt) time -= dt;
		}

		deltaTime = currentTime - lastTime;
		if (deltaTime < time) {
			pos = deltaTime/time;
		} else {
			deltaTime = time;
			pos = 1;
			updated = false;
		}
		return updated;
	}

	public bool Update () {
		currentTime = Time.realtimeSinceStartup;
		deltaTime = currentTime - lastTime;
		// A zero duration finishes on the first update without dividing.
		if (deltaTime < time) {
			pos = deltaTime/time;
		} else {
			deltaTime = time;
			pos = 1;
			updated = false;
		}

		return updated;
	}

	private float lastTime;

	private float currentTime;

	private float deltaTime;

	private float time;

	private float pos;

	private bool updated;
}
