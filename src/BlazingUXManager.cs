/*
 * Plays a card transformation animation in one of two variants chosen by SetMode, each run by a
 * lazily created UXLoader that loads its prefab once through ABRManager and keeps it cached.
 * StartPlay sets Sync, loads or reuses the prefab and gets input; once the prefab is ready the
 * loader instantiates it, applies pending card textures and plays the opening section, entering
 * Start. The caller then drives PlayUpdate each frame through Start, Loop and Exit. SetMode must
 * run before StartPlay and the texture setters, which all dereference currentUX.
 */
using UnityEngine;
using AssetBundleResource;

public class BlazingUXManager : MonoBehaviour, MixUXcontroller.IUXPlayer
{
	/// <summary>
	/// Holds one cached prefab and at most one live instance with its player; subclasses supply
	/// only the asset path, so both variants share the load, play and teardown steps.
	/// </summary>
	private abstract class UXLoader
	{
		private SpriteStudioForUnity.SSController prefab;
		private SpriteStudioForUnity.SSController ctrl;
		private SpriteStudioForUnity.SSTRPlayer player;
		
		private BlazingUXManager owner;

		public UXLoader(BlazingUXManager owner)
		{
			this.owner = owner;
		}
		
		public bool isPlay
		{
			get { return player && !player.stop; }
		}

		public bool isStop
		{
			get { return player && player.stop; }
		}
		
		protected abstract string path
		{
			get;
		}
		
		/// <summary>
		/// Does nothing before an instance exists; the owner also stores the texture so Play can
		/// apply it once one is created.
		/// </summary>
		public void SetTexture(int index, Texture2D texture)
		{
			if(!ctrl)
			{
				return;
			}
			ctrl.SetTexture(index, texture);
			ctrl.SetTextureScale(index, MixUXcontroller.GetCardTextureScale(texture));
		}
		
		/// <summary>
		/// The first call loads the prefab in a coroutine run on the owner, and playback starts in
		/// the callback; later calls reuse the cached prefab and play at once.
		/// </summary>
		public void PlayStart()
		{
			if(prefab)
			{
				Play();
			}
			else
			{
				owner.StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonUXSpriteCoroutine(path, "UX", (SpriteStudioForUnity.SSController ctrl) =>
				{
					Receive(ctrl);
				}));
			}
		}

		/// <summary>
		/// A null result leaves the prefab unset and the phase at Sync, so PlayUpdate does nothing
		/// and isEnd stays false.
		/// </summary>
		private void Receive(SpriteStudioForUnity.SSController prefab)
		{
			if(!prefab)
			{
				return;
			}
			
			this.prefab = prefab;
			Play();
		}
		
		private void Play()
		{
			// The instance is created only when none is alive; End destroys it, so each new run
			// normally builds a fresh one from the cached prefab.
			if(!ctrl)
			{
				ctrl = GameObject.Instantiate(prefab) as SpriteStudioForUnity.SSController;
				ctrl.cachedTransform.parent = owner.cachedTransform;
				ctrl.cachedTransform.localPosition = Vector3.back;
				ctrl.cachedTransform.localScale = Vector3.one;
				ctrl.SetLayer(12);
				player = ctrl.cachedSSTRPlayer;
			}
			owner.SetTexture(ctrl);
			// An empty start label with end label "loop" plays the opening section; phase Start
			// then hands control to PlayUpdate.
			player.startLabel = string.Empty;
			player.endLabel = "loop";
			player.Play();
			owner.phase = Phase.Start;
		}
		
		public void Next(string startLabel, string endLabel)
		{
			player.startLabel = startLabel;
			player.endLabel = endLabel;
			player.Play();
		}

		public void Destroy()
		{
			if(ctrl)
			{
				GameObject.Destroy(ctrl.cachedGameObject);
				ctrl = null;
				player = null;
			}
		}
		
		public void Free()
		{
			Destroy();
			if(prefab)
			{
				prefab.Free();
			}
			prefab = null;
		}
	}

	private class UXAdvance : UXLoader
	{
		public UXAdvance(BlazingUXManager owner)
			: base(owner)
		{
		}

		protected override string path { get { return "ux_00021_awakening_advance"; } }
	}

	private class UXRecession : UXLoader
	{
		public UXRecession(BlazingUXManager owner)
			: base(owner)
		{
		}
		
		protected override string path { get { return "ux_00023_awakening_recession"; } }
	}
	
	private enum Phase
	{
		StandBy,
		Sync,
		Start,
		Loop,
		Exit
	}
	
	private Transform _cachedTransform;
	private GameObject _cachedGameObject;
	public SceneManager sm
	{
		get { return SceneManager.instance; }
	}
	public ExternalData ed
	{
		get { return ExternalData.instance; }
	}
	public Transform cachedTransform
	{
		get
		{
			if(!_cachedTransform)
			{
				_cachedTransform = transform;
			}
			return _cachedTransform;
		}
	}
	public GameObject cachedGameObject
	{
		get
		{
			if(!_cachedGameObject)
			{
				_cachedGameObject = gameObject;
			}
			return _cachedGameObject;
		}
	}

	private Phase phase;
	
	private InputManager input;
	/// <summary>
	/// Set only when this component created the InputManager, so End deletes only an instance it
	/// made itself.
	/// </summary>
	private bool inputCreate;

	private Texture2D beforeLoadTexture;
	private Texture2D afterLoadTexture;
	

	private UXAdvance _advance;
	private UXRecession _resession;
	private UXLoader currentUX;
	
	private UXLoader advance
	{
		get
		{
			if(_advance == null)
			{
				_advance = new UXAdvance(this);
			}
			return _advance;
		}
	}

	private UXLoader resession
	{
		get
		{
			if(_resession == null)
			{
				_resession = new UXRecession(this);
			}
			return _resession;
		}
	}

	/// <summary>
	/// Slot 0 takes the before image and slot 1 the after image, each scaled by
	/// GetCardTextureScale; clearing afterLoadTexture means a later instance gets textures only if
	/// SetAfterCardTexture is called again.
	/// </summary>
	private void SetTexture(SpriteStudioForUnity.SSController ctrl)
	{
		if(!afterLoadTexture)
		{
			return;
		}
		
		ctrl.SetTexture(0, beforeLoadTexture);
		ctrl.SetTextureScale(0, MixUXcontroller.GetCardTextureScale(beforeLoadTexture));
		ctrl.SetTexture(1, afterLoadTexture);
		ctrl.SetTextureScale(1, MixUXcontroller.GetCardTextureScale(afterLoadTexture));
		afterLoadTexture = null;
	}
	
	/// ===============================================================
	/// <summary>
	/// 演出開始
	/// </summary>
	public void StartPlay()
	{
		// Sync must be set before PlayStart: with a cached prefab PlayStart sets Start
		// synchronously, and setting Sync afterwards would overwrite it and stall PlayUpdate.
		phase = Phase.Sync;
		
		currentUX.PlayStart();
		
		input = InputManager.getInstance;
		if(!input)
		{
			inputCreate = true;
			InputManager.Create();
			input = InputManager.getInstance;
		}
	}
	/// ===============================================================
	/// <summary>
	/// 演出が終了したかどうか
	/// </summary>
	public bool isEnd()
	{
		// Exit is entered when the result section begins, so this reports the end while the result
		// may still be playing.
		return phase == Phase.Exit;
	}

	/// ===============================================================
	/// <summary>
	/// 演出終了処理
	/// </summary>
	public void End()
	{
		// Destroys the instance but not the prefab; prefabs are released only in OnDestroy.
		phase = Phase.StandBy;
		if(inputCreate)
		{
			InputManager.Delete();
			input = null;
		}
		
		currentUX.Destroy();
		
	}

	/// ===============================================================
	/// <summary>
	/// 演出中か
	/// </summary>
	public bool isPlay()
	{
		return ! isEnd();
	}
	
	/// ===============================================================
	/// <summary>
	/// 演出停止
	/// </summary>
	public void Stop()
	{
		End();
	}
	
	/// ===============================================================
	/// <summary>
	/// 演出終了
	/// </summary>
	public void Free()
	{
		End();
	}
	
	public void SetMode(bool isAdvance)
	{
		currentUX = isAdvance ? advance : resession;
	}
	
	public void SetBeforeCardTexture(Texture2D cardTexture)
	{
		currentUX.SetTexture(0, cardTexture);
		beforeLoadTexture = cardTexture;
	}

	public void SetAfterCardTexture(Texture2D cardTexture)
	{
		currentUX.SetTexture(1, cardTexture);

		ed.SetSelectCharaTexture(cardTexture);
		afterLoadTexture = cardTexture;
	}

	/// ===============================================================
	/// <summary>
	/// 進化演出
	/// </summary>
	public void PlayUpdate()
	{
		switch(phase)
		{
			case Phase.StandBy:
			break;
			
			case Phase.Sync:
			break;

			case Phase.Start:
			if(input.isTouch_End() || !currentUX.isPlay)
			{
				currentUX.Next("loop", "result");
				phase = Phase.Loop;
			}
			break;
			
			case Phase.Loop:
			if(input.isTouch_End() || !currentUX.isPlay)
			{
				currentUX.Next("result", string.Empty);
				phase = Phase.Exit;
			}
			break;

			case Phase.Exit:
			// After Destroy the player is null, so isStop is false and the instance is not
			// destroyed twice; the phase stays Exit.
			if(currentUX.isStop)
			{
				currentUX.Destroy();
			}
			break;
		}
	}
	
	/// <summary>
	/// Frees both loaders, destroying any instance and releasing their prefabs, then unloads the
	/// before texture.
	/// </summary>
	void OnDestroy()
	{
		if(_advance != null)
		{
			_advance.Free();
		}
		if(_resession != null)
		{
			_resession.Free();
		}
		currentUX = null;
		_advance = null;
		_resession = null;
		
		if(beforeLoadTexture)
		{
			Resources.UnloadAsset(beforeLoadTexture);
		}
		beforeLoadTexture = null;
		afterLoadTexture = null;
	}
}
