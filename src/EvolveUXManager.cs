/*
 * Plays a card evolution animation from one prefab that is loaded once through ABRManager and
 * cached in evolvePrefab. StartPlay sets Sync and loads or reuses the prefab; PlayUX then
 * instantiates it under this object, applies pending card textures and plays the opening section,
 * entering Start. The caller drives PlayUpdate each frame through Start, Loop, Exit and End, and
 * card textures set before an instance exists are stored and applied when it is created.
 */
using UnityEngine;
using AssetBundleResource;


public class EvolveUXManager : MonoBehaviour, MixUXcontroller.IUXPlayer
{
	private enum Phase
	{
		StandBy,
		Sync,
		Start,
		Loop,
		Exit,
		End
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
	
	private const string cUXPathName = "09_00003_kakusei.prefab";
	private SpriteStudioForUnity.SSController evolvePrefab;

	private Phase phase;
	
	private InputManager input;
	private bool inputCreate;

	private SpriteStudioForUnity.SSController evolve;
	private SpriteStudioForUnity.SSTRPlayer evolvePlayer;


	private Texture2D beforeLoadTexture;
	private Texture2D afterLoadTexture;
	
	
	private void LoadUX()
	{
		if(evolvePrefab)
		{
			PlayUX();
		}
		else
		{
			StartCoroutine(SingleObject<ABRManager>.instance.LoadCommonUXSpriteCoroutine(cUXPathName, "UX", (SpriteStudioForUnity.SSController controller) =>
			{
				ReceiveController(controller);
			}));
		}
	}

	/// <summary>
	/// A null result leaves the phase at Sync, so PlayUpdate does nothing and isEnd stays false.
	/// </summary>
	private void ReceiveController(SpriteStudioForUnity.SSController controller)
	{
		if(controller == null)
		{
			return;
		}		
		evolvePrefab = controller;
		PlayUX();
	}
	
	private void PlayUX()
	{
		// End destroys the instance, so each new run normally builds a fresh one from the cached
		// prefab.
		if(!evolve)
		{
			evolve = GameObject.Instantiate(evolvePrefab) as SpriteStudioForUnity.SSController;
			evolve.cachedTransform.parent = cachedTransform;
			evolve.cachedTransform.localPosition = Vector3.back;
			evolve.cachedTransform.localScale = Vector3.one;
			evolve.SetLayer(12);
			evolvePlayer = evolve.cachedSSTRPlayer;
			
			// Textures apply only when an after image is pending; clearing it means a later
			// instance keeps the prefab's own images unless SetAfterCardTexture is called again.
			if(afterLoadTexture)
			{
				evolve.SetTexture(0, beforeLoadTexture);
				evolve.SetTextureScale(0, MixUXcontroller.GetCardTextureScale(beforeLoadTexture));
				evolve.SetTexture(1, afterLoadTexture);
				evolve.SetTextureScale(1, MixUXcontroller.GetCardTextureScale(afterLoadTexture));
				afterLoadTexture = null;
			}
		}

		// An empty start label with end label "loop" plays the opening section.
		evolvePlayer.startLabel = string.Empty;
		evolvePlayer.endLabel = "loop";
		evolvePlayer.Play();
		
		phase = Phase.Start;
	}
	
	/// ===============================================================
	/// <summary>
	/// 演出開始
	/// </summary>
	public void StartPlay()
	{
		// Sync must come before LoadUX, which sets Start synchronously when the prefab is cached;
		// reversing them would leave the phase stuck at Sync.
		phase = Phase.Sync;
		
		LoadUX();
		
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
		// Only End counts as finished; Exit is still playing the result section.
		return phase == Phase.End;
	}

	/// ===============================================================
	/// <summary>
	/// 演出終了処理
	/// </summary>
	public void End()
	{
		// Destroys the instance but keeps the prefab; Stop and Free call this too, and the prefab
		// is released only in OnDestroy.
		phase = Phase.StandBy;
		if(inputCreate)
		{
			// Only an InputManager this component created is deleted.
			InputManager.Delete();
			input = null;
		}
		
		if(evolve)
		{
			GameObject.Destroy(evolve.cachedGameObject);
			evolve = null;
			evolvePlayer = null;
		}
		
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
	
	public void SetBeforeCardTexture(Texture2D cardTexture)
	{
		// With no live instance the texture is only stored, and PlayUX applies it later.
		if(evolve)
		{
			evolve.SetTexture(0, cardTexture);
			evolve.SetTextureScale(0, MixUXcontroller.GetCardTextureScale(cardTexture));
		}
		
		beforeLoadTexture = cardTexture;
	}

	public void SetAfterCardTexture(Texture2D cardTexture)
	{
		if(evolve)
		{
			evolve.SetTexture(1, cardTexture);
			evolve.SetTextureScale(1, MixUXcontroller.GetCardTextureScale(cardTexture));
		}
		
		// The after image is also passed to ExternalData's SetSelectCharaTexture.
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
			// A touch release skips ahead; otherwise the loop section starts when the opening one
			// stops on its own.
			if(input.isTouch_End() || evolvePlayer.stop)
			{
				evolvePlayer.startLabel = "loop";
				evolvePlayer.endLabel = "result";
				evolvePlayer.Play();
				phase = Phase.Loop;
			}
			break;
			
			case Phase.Loop:
			if(input.isTouch_End() || evolvePlayer.stop)
			{
				evolvePlayer.startLabel = "result";
				evolvePlayer.endLabel = string.Empty;
				evolvePlayer.Play();
				phase = Phase.Exit;
			}
			break;

			// Stays in Exit while the result clip plays; once it has stopped, the instance is
			// destroyed and the phase moves to End.
			case Phase.Exit:
			if(evolvePlayer && evolvePlayer.stop)
			{
				GameObject.Destroy(evolve.cachedGameObject);
				evolve = null;
				evolvePlayer = null;
				phase = Phase.End;
			}
			break;
			
			case Phase.End:
			break;
		}
	}
	
	/// <summary>
	/// Destroys any remaining instance, releases the prefab and unloads the before texture.
	/// </summary>
	void OnDestroy()
	{
		if(evolve)
		{
			GameObject.Destroy(evolve.cachedGameObject);
		}
		
		if(evolvePrefab)
		{
			evolvePrefab.Free();
		}
		
		if(beforeLoadTexture)
		{
			Resources.UnloadAsset(beforeLoadTexture);
		}
		beforeLoadTexture = null;
		afterLoadTexture = null;
		
		evolvePrefab = null;
	}
}
