using UnityEngine;
using System.Collections;

public class FPSCounter {
	    /// <summary>
	    /// Frames-per-second is averaged and published every updateInterval seconds.
	    /// </summary>
	    public float updateInterval = 0.5f; // 1 아래로 값이 세팅되고
        public float current;

        float accum = 0f; // 현재 delta값,
        /// <summary>
        /// Starting at 1 only affects the first interval; later intervals restart at 0 and always
        /// add a frame before dividing.
        /// </summary>
        int frames = 1; // frame 수, 초기 1 위의 accum 계산에서 0으로의 나누기 방지
        float timeleft = 0f; // 계산 까지 남아있는 시간
        float delta = 0f; // 이전 계산 시간 값

        public FPSCounter()
        {
            timeleft = updateInterval;
        }

        public IEnumerator Update()
        {
            // The first frame is skipped before measuring starts.
            yield return null;

            while (true)
            {
                delta = Time.deltaTime;
                timeleft -= delta;

                // Per-frame rate is scaled by timeScale, so a paused game (timeScale 0) reads as 0
                // fps; a zero deltaTime would divide by zero.
                accum += (Time.timeScale / delta);
                ++frames;

                // Interval ended - start new interval
                if (timeleft <= 0f)
                {
                    current = (accum / frames);

                    timeleft = updateInterval;
                    accum = 0f;
                    frames = 0;
                }

                yield return null;
            }
        }
	
}
