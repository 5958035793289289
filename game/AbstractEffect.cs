using UnityEngine;
using System;

	/// <summary>
	/// Effect end arguments.
	/// </summary>
	public class EffectEndArgs : EventArgs
	{
		
	}
	
	/// <summary>
	/// Effect play arguments must inherit EffectPlayArgs.
	/// </summary>
	public abstract class EffectPlayArgs
	{
	}
	
	/// <summary>
	/// Abstract Effect.
	/// All effects must inherit this class.
	/// </summary>
	public abstract class AbstractEffect : MonoBehaviour ,IPlayableEffect
	{
		/// <summary>
		/// Effect's name, the only identifier of effect.
		/// </summary>
        private string m_strEffectName;

        /// <summary>
        /// Set by Play and cleared by Stop and Init; OnDisable uses it to decide whether the effect
        /// must be stopped.
        /// </summary>
        private bool m_bIsPlaying;
		
		/// <summary>
        /// Init this instance.
        /// </summary>
        public virtual void Init ()
        {
			m_bIsPlaying = false;
        }

        /// <summary>
        /// Plays the specified effects.
        /// </summary>
        /// <param name='arg'>
        /// Arg play.
        /// </param>
        public virtual void Play (EffectPlayArgs arg)
        {
			m_bIsPlaying = true;
        }

		/// <summary>
		/// Stop this instance.
		/// </summary>
		public virtual void Stop()
		{
			m_bIsPlaying = false;
		}
        public string EffectName {
            get {
                return m_strEffectName;
            }
            set {
                m_strEffectName = value;
            }
        }

		public virtual void SetActive(bool bActive)
        {
            if (gameObject != null)
            {
                gameObject.SetActive(bActive);
            }
        }

        /// <summary>
        /// Called when [effect end].
        /// Implement this to add different event on effect end.
        /// </summary>
        protected virtual void OnEffectEnd(EffectEndArgs e)
        {
			// The event starts with an empty handler, so raising it with no subscribers never
			// throws.
			EffectEndEvent(this, e);
        }

        /// <summary>
        /// Disabling a playing effect hands the stop to EffectManager for the next frame rather
        /// than doing it inside the disable callback.
        /// </summary>
        void OnDisable()
        {
            if (m_bIsPlaying)
            {
                EffectManager.StopEffectNextFrame(this);
            }
        }

		public event EventHandler<EffectEndArgs> EffectEndEvent = (a,b)=>{ };
    }
