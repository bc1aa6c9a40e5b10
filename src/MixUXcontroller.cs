using System;
using UnityEngine;
using SpriteStudioForUnity;

/// <summary>
/// Plays the growth effects: the floor-up animation of the arena result (floorUpUX), and sizes
/// the card pictures that the fusion and evolution animations show.
/// </summary>
public class MixUXcontroller : MonoBehaviour
{
	// A player of one growth effect (awakening, evolution): the before and after cards, started, advanced
	// each frame until it ends, then cleared.
	public interface IUXPlayer
	{
		void SetBeforeCardTexture(Texture2D cardTexture);
		void SetAfterCardTexture(Texture2D cardTexture);
		void StartPlay();
		void PlayUpdate();
		bool isEnd();
		void End();
	}

	// The card picture size the animations are made for.
	public const float CardTextureWidth = 512f;
	public const float CardTextureHeight = 512f;

	public SSController floorUpUX;

	public GameObject cachedGameObject { get { return gameObject; } }

	// UV scale that shows a card texture of any size as a standard-sized card.
	public static Vector2 GetCardTextureScale(Texture2D texture)
	{
		if (texture == null || texture.width <= 0 || texture.height <= 0)
		{
			return Vector2.one;
		}
		return new Vector2(CardTextureWidth / texture.width, CardTextureHeight / texture.height);
	}

	// Readies the effect: stopped, at its start.
	public void StartUp()
	{
		SSTRPlayer player = floorUpUX.cachedSSTRPlayer;
		player.Stop();
		player.time = 0f;
		player.onPlayEnd = null;
	}

	// Plays the floor-up animation once; finished runs at its end.
	public void PlayFloorUpUX(Action finished)
	{
		SSTRPlayer player = floorUpUX.cachedSSTRPlayer;
		player.loop = false;
		player.onPlayEnd = () =>
		{
			player.onPlayEnd = null;
			if (finished != null)
			{
				finished();
			}
		};
		player.Play();
	}
}
