/*
 * Keeps pools of ready-made effect objects, one pool per effect name, and plays them for callers
 * through controllers. SetResource creates or resizes a pool, and GetController hands out one
 * controller per parent transform and effect type. A controller's Play raises an event that the
 * manager routes to the matching pool's PlayEffect. A played instance moves from the idle list to
 * the playing list under the caller's transform, and its end event sends it back under the manager
 * object. Everything hangs off a lazily created singleton that stops responding once the
 * application quits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour {
	private static GameObject    s_instanceObj = null;
	private static Transform     s_instanceTm  = null;
	private static EffectManager s_instance    = null;
	/// <summary>
	/// Set in OnApplicationQuit and never reset; once true, SetResource, GetController,
	/// StopAllEffect and StopEffectNextFrame return early, and InstanceObj stops creating a new
	/// manager object.
	/// </summary>
	private static bool          s_isQuit      = false;

	/// <summary>
	/// Hook called with true when an instance is shown under a caller's parent and false when it
	/// returns to the pool; the default does nothing, and EffectUtil.SetLayerOnShowEffect has a
	/// matching signature.
	/// </summary>
	public static Action<bool, GameObject> SetLayerOnShowEffect	= (a, b) => { };

	/// <summary>
	/// Holds every instance of one resource in two lists, m_listFX for idle ones and m_listFXPlay
	/// for playing ones, and moves each instance between them in PlayEffect and ReturnEffect.
	/// </summary>
	private class EffectPool {
		public EffectResource          m_fxResource;
		public List<AbstractEffect>    m_listFX;
		public List<AbstractEffect>    m_listFXPlay;
		public bool                    m_bInstantiating;	// flag for instantiating. use later.

		public EffectPool(EffectResource res, int count = 1) {
			if (D.L) Debug.Log("EffectPool: constructor. fx: " + res.EffectName);

			m_fxResource      = res;
			// Subscribed before Instantiate is called, because the resource raises
			// InstantiateEvent synchronously inside that call and a later subscription would miss
			// the new objects.
			res.InstantiateEvent += InstantiateEventHandler;		// inject instantiate event.

			m_listFX	= new List<AbstractEffect>(count);
			m_listFXPlay	= new List<AbstractEffect>(count);

			res.Instantiate(count);

			m_bInstantiating = true;		// instantiating...wait a little bit.
		}

		// Play specific effect.
		public	void	PlayEffect(EffectController control) {

			// When every instance is playing, the request is dropped; the pool does not grow on
			// demand.
			if (m_listFX.Count <= 0) {
				if (D.L) Debug.LogError("EffectPool: No more idle effect. @" + m_fxResource.EffectName);
				return;
			}

			// Takes the oldest idle instance, since returned ones are appended at the end.
			AbstractEffect      fx  = m_listFX[0];
			m_listFX.RemoveAt(0);

			Transform tranFx	= fx.GetComponent<Transform>();

			tranFx.parent   = control.m_tmParent;
			tranFx.localPosition = control.m_pos;

			SetLayerOnShowEffect(true, fx.gameObject);	// set default layer of parent on effect.

			// A controller's custom sound replaces the resource's OnPlay, so at most one of them
			// runs.
			if (control.m_delCustomSoundPlay != null)
				control.m_delCustomSoundPlay();
			else
				if (m_fxResource.OnPlay != null)
					m_fxResource.OnPlay();				// play sound. 

			// SetCurrent runs before Play, so the controller stops any instance it still holds and
			// is subscribed to this one's end event before it starts.
			control.SetCurrent(fx);
			fx.Play(control.m_playArgs);
			m_listFXPlay.Add(fx);
		}

		// stop All effect
		public	void Stop(Transform tm = null) {
			// With a parent given, only the first playing instance under that transform is
			// stopped, and the loop exits right after Stop so the list is not enumerated further
			// if stopping changes it.
			if (tm != null) {
				foreach (AbstractEffect fx in m_listFXPlay) {
					Transform t = fx.GetComponent<Transform>();
					if (t.parent == tm) {
						fx.Stop();
						break;
					}
				}
			} else {
				// Walks backwards so that, if stopping ends an effect and ReturnEffect removes it
				// from m_listFXPlay, the indexes still to visit stay valid.
				for (int i = m_listFXPlay.Count - 1 ; i >= 0 ; --i) {
					m_listFXPlay[i].Stop();
				}
			}
		}

		// recylce effect to pool.
		private	void	ReturnEffect(AbstractEffect fx) {
			if (D.L) Debug.Log("ReturnEffect " + fx.EffectName);

			m_listFXPlay.Remove(fx);
			m_listFX.Add(fx);

			Transform tf     = fx.GetComponent<Transform>();
			// Reparenting under the manager object detaches the instance from the caller's
			// transform, so destroying that caller's object later does not destroy the pooled
			// instance with it.
			tf.parent        = InstanceTM;
			tf.localPosition = Vector3.zero;

			SetLayerOnShowEffect(false, fx.gameObject);	// return default layer of effect manager.
		}

		private void EffectEndEventHandler(object sender, EventArgs arg) {
			if (sender is AbstractEffect) {
				AbstractEffect fx	= sender as AbstractEffect;
				if (D.L) Debug.Log("EffectEndEventHandler " + fx.EffectName);

				ReturnEffect(fx);
			}
		}

		// post instantiate process (callback of resource instantiate)
		private	void InstantiateEventHandler(object sender, ResourceInstantiateEventArgs arg) {
			// Reacts only to the event of this pool's own resource.
			if (sender == m_fxResource) {
				m_bInstantiating = false;
				if (arg.Objects != null) {
					foreach (GameObject obj in arg.Objects) {
						obj.transform.parent = InstanceTM;

						AbstractEffect fx	= obj.GetComponent<AbstractEffect>();
						if (fx == null) {
							if (D.L) Debug.LogError(">>>>>>>>>>> fx = null!, obj name: " + obj.name);
						} else {
							// Tagging the instance with the pool's name lets StopEffectNextFrame
							// find this pool from the effect alone.
							fx.EffectName	= m_fxResource.EffectName;
							fx.EffectEndEvent += EffectEndEventHandler;	// add event handler to recylcle effect.
							m_listFX.Add(fx);
							fx.Init();
						}
					}
				}
			}
		}

		public	void SetPoolSize(int size) {
			if (size <= 0) {
				if (D.L) Debug.LogWarning("Invalid pool size. size=" + size);
				return;
			}

			// Playing instances count toward the size. Example: 3 idle and 2 playing give 5; size
			// 8 instantiates 3 more, size 2 destroys 3 idle, and size 1 wants 4 removed but only
			// the 3 idle can go, leaving 2.
			int poolSize	= m_listFX.Count + m_listFXPlay.Count;
			if (size > poolSize) {
				int count	= size - poolSize;
				m_fxResource.Instantiate(count);
			} else if (size < poolSize) {
				int count	= poolSize - size;
				if (count > m_listFX.Count) count = m_listFX.Count;			// only...

				for (int i = 0 ; i < count ; ++i) {
					AbstractEffect fx	= m_listFX[0];
					m_listFX.RemoveAt(0);
					GameObject.Destroy(fx.gameObject);
				}
			}
		}

		public	void Release() {
			foreach (AbstractEffect fx in m_listFX) {
				GameObject.Destroy(fx.gameObject);
			}

			foreach (AbstractEffect fx in m_listFXPlay) {
				GameObject.Destroy(fx.gameObject);
			}

			m_listFX.Clear();
			m_listFXPlay.Clear();
		}
	}

	/// <summary>
	/// Keyed by effect name, the same value as EffectResource.EffectName and
	/// EffectController.m_strFxType.
	/// </summary>
	private Dictionary<string, EffectPool>	m_dicPool			= new Dictionary<string, EffectPool>();
	/// <summary>
	/// Controllers per parent transform, holding at most one per effect type because GetController
	/// reuses by type.
	/// </summary>
	private Dictionary<Transform, List<EffectController>>	m_dicFxControl	= new Dictionary<Transform, List<EffectController>>();

	/// <summary>
	/// Handle given to callers; it remembers where and how to play one effect type and tracks, in
	/// m_fx, the single instance it is showing.
	/// </summary>
	private class EffectController : IEffectController {

		public Transform	m_tmParent;
		public string		m_strFxType;
		public Vector3		m_pos;
		public EffectPlayArgs		m_playArgs;
		private AbstractEffect	m_fx;
		public Action				m_delCustomSoundPlay;

		public event EventHandler	OnPlayEvent		= (a,b)=>{};	// callback for call Play().(PlayEffect)
		public event EventHandler	PlayEndEvent	= (a,b)=>{};	// callback of end animation.

		// constructor
		public EffectController(Transform tm, string type, Vector3 pos, EffectPlayArgs args) {

			m_tmParent		= tm;
			m_strFxType		= type;
			m_pos			= pos;
			m_playArgs		= args;

			// add DestroyEventHandler
			GameObjectUtil.AddComponentIfNotExist<EffectParentDestroyChecker>(tm.gameObject);
		}

		public	void Play() {
			// GetController subscribes OnPlayEventHandler, so this ends in EffectPool.PlayEffect;
			// if no pool exists for the type, nothing plays.
			OnPlayEvent(this, null);
		}

		public	void Stop() {
			if (m_fx == null) return;

			// Unsubscribes first, so an end event raised while stopping does not reach this
			// controller and PlayEndEvent is not raised for a stop requested here.
			m_fx.EffectEndEvent -= EffectEndEventHandler;
			m_fx.Stop();
			m_fx = null;
		}

		public	void SetCustomSoundPlay(Action delCustomSoundPlay) {
			m_delCustomSoundPlay	= delCustomSoundPlay;
		}

		public	void SetCurrent(AbstractEffect fx) {
			// For the same instance there is nothing to do, and subscribing again would add a
			// second handler.
			if (m_fx == fx) return;

			if (m_fx != null) Stop();
			if (fx != null) {
				m_fx = fx;
				fx.EffectEndEvent += EffectEndEventHandler;		// add event handler to recylcle effect.
			}
		}

		// callback of effect play end.
		public void EffectEndEventHandler(object sender, EventArgs arg) {
			if (sender is AbstractEffect) {
				AbstractEffect fx	= sender as AbstractEffect;
				// Detaches from any ending instance, current or not, so a later reuse of that
				// pooled instance by another controller does not call back here.
				fx.EffectEndEvent -= EffectEndEventHandler;

				// PlayEndEvent fires only for the instance this controller still holds as current.
				if (m_fx == fx) {
					PlayEndEvent(this, null);
					m_fx = null;
				}
			}
		}
	}
		
	#region singleton
	public static GameObject InstanceObj {
		get {
			// DontDestroyOnLoad keeps the manager, and the instances parented under it, across
			// scene loads; after quit the stored value, possibly null, is returned without
			// creating a new object.
			if (s_instanceObj == null && s_isQuit == false) {
				s_instanceObj	= new GameObject("@EffectManager");
				GameObject.DontDestroyOnLoad(s_instanceObj);
				s_instanceTm	= s_instanceObj.GetComponent<Transform>();
				s_instance		= s_instanceObj.AddComponent<EffectManager>();
			}
			return s_instanceObj;
		}
	}

	public static Transform InstanceTM {
		get {
			if (s_instanceTm == null) {
				GameObject obj	= InstanceObj;

				// Usually already set by InstanceObj; this covers an existing object whose
				// transform was not cached.
				if (s_instanceTm == null) {
					s_instanceTm	= obj.transform;
				}
			}
			return s_instanceTm; 
		}
	}

	public static EffectManager Instance {
		get {
			if (s_instance == null) {
				GameObject obj = InstanceObj;

				if (s_instance == null) {
					s_instance	= obj.GetComponent<EffectManager>();
				}
			}

			return s_instance;
		}
	}
	#endregion

	void Awake() {
	}

	public	void	Init() {
	}

	void	OnDestroy() {
		if (D.L) Debug.Log("OnDestroy");
	}

	void	OnApplicationQuit() {
		if (D.L) Debug.Log("OnApplicationQuit");
		s_isQuit	= true;
	}

	/// <summary>
	/// Sets the resource of effect, and instantiate.
	/// </summary>
	/// <param name="res">resource.</param>
	/// <param name="poolSize">pool size.</param>
	public	static	void SetResource(EffectResource res, int poolSize) {
		if (s_isQuit) return;

		if (Instance.m_dicPool.ContainsKey(res.EffectName)) {
			EffectPool pool  = Instance.m_dicPool[res.EffectName];
			// A pool registered under the same name with an identical resource is resized rather
			// than recreated.
			if (pool.m_fxResource.IsSameResource(res)) {
				pool.SetPoolSize(poolSize);
				return;
			}
		 
		} else {
			// An unregistered name gets a new pool, which instantiates poolSize objects right
			// away.
			Instance.m_dicPool.Add(res.EffectName, new EffectPool(res, poolSize));
		}
	}

	/// <summary>
	/// Gets the controller and set Play.
	/// </summary>
	/// This method is called when play effect.
	/// <returns>The controller.</returns>
	/// <param name="tm">Tm.</param>
	/// <param name="type">Type.</param>
	/// <param name="pos">Position.</param>
	/// <param name="args">Play args.</param>
	public	static	IEffectController GetController(Transform tm, string type, Vector3 pos, EffectPlayArgs args) {
		if (s_isQuit) return null;

		EffectController controller	= null;
		List<EffectController> listController	= null;
		// The first request for a transform registers an empty list for it.
		if (Instance.m_dicFxControl.ContainsKey(tm)) {
			listController	= Instance.m_dicFxControl[tm];
			// An existing controller for this type is returned as is, keeping the position and
			// play arguments it was created with; pos and args of this call are then unused.
			controller		= listController.Find( (obj) => { return (obj.m_strFxType == type) ? true : false ; } );
		} else {
			listController	= new List<EffectController>();
			Instance.m_dicFxControl.Add(tm, listController);
		}

		// create controller if the controller with reference not exist.
		if (controller == null) {
			controller	= new EffectController(tm, type, pos, args);
			controller.OnPlayEvent += OnPlayEventHandler;
			listController.Add(controller);
		}

		return controller;
	}

	// callback for destroyed EffectParentDestroyChecker instance.
	public	void DestroyEventHandler(object sender, DestroyEventArgs arg) {
		if (s_isQuit) return;

		EffectParentDestroyChecker checker	= sender as EffectParentDestroyChecker;
		// Unsubscribes so this handler runs only once for each checker.
		checker.DestroyHandler -= DestroyEventHandler;

		if (m_dicFxControl.ContainsKey(arg.tm)) {
			List<EffectController> listController = m_dicFxControl[arg.tm];
			// Removing the entry means a later GetController for the same transform starts with a
			// fresh list.
			listController.Clear();
			m_dicFxControl.Remove(arg.tm);
		}
	}

	// callback for EffectController OnPlay event.
	private static	void OnPlayEventHandler(object sender, EventArgs args) {
		if (s_isQuit) return;

		if (sender is EffectController) {
			EffectController controller = sender as EffectController;

			// Types with no registered pool are ignored without a log.
			if (Instance.m_dicPool.ContainsKey(controller.m_strFxType) == false)
				return;


			EffectPool pool = Instance.m_dicPool[controller.m_strFxType];
			pool.PlayEffect(controller);
		}
	}

	public	static	void	StopAllEffect() {
		if (s_isQuit) return;

		foreach(KeyValuePair<string, EffectPool> kv in Instance.m_dicPool) {
			EffectPool pool = kv.Value;
			// With no transform given, EffectPool.Stop stops every playing instance in that pool.
			pool.Stop();
		}
	}

	public static void StopEffectNextFrame(AbstractEffect effect) {
		if (s_isQuit || effect == null || string.IsNullOrEmpty(effect.EffectName)) return;

		if (Instance.m_dicPool.ContainsKey(effect.EffectName) == false)
			return;

		EffectManager.EffectPool p = Instance.m_dicPool[effect.EffectName];

		// Only an instance currently playing in its named pool is scheduled; an idle or unknown
		// one is ignored.
		bool result = p.m_listFXPlay.Contains(effect);

		if (result) {
			Instance.StartCoroutine(Instance.StopEffectNextFrameC(effect));
		}
	}

	private IEnumerator StopEffectNextFrameC(AbstractEffect effect) {
		// Resumes in the next frame, so Stop runs one frame after the call; the coroutine belongs
		// to the manager, so destroying the manager object cancels it.
		yield return null;
		effect.Stop();
	}




}
