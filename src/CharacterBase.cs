using UnityEngine;

// The on-field body of a battle unit: its transform, map position, facing and the sprite
// animation mounted on it.
public class CharacterBase : MonoBehaviour
{
	public enum UseAttackType
	{
		Attack,
		Skill,
		Secret,
	}

	Transform _cacheTrans;
	public Transform cacheTrans
	{
		get
		{
			if (!_cacheTrans)
				_cacheTrans = transform;
			return _cacheTrans;
		}
	}

	public Transform cachedTransform { get { return cacheTrans; } }

	// Position on the battle map (y grows downwards).
	public Vector2 mapPosition { get; set; }

	// Facing; x below 0 looks left.
	Vector2 _dir = Vector2.right;
	public Vector2 dir
	{
		get { return _dir; }
		set { if (value.sqrMagnitude > 0f) _dir = value.normalized; }
	}

	// Makes another unit face this direction's source (looks back along the vector).
	public Vector2 dirInverse
	{
		set { dir = -value; }
	}

	public bool isReverse { get { return _dir.x < 0f; } }

	// The sprite animation of the unit while it stands on the field.
	protected SpriteController spriteController;

	public bool isFieldMount { get { return spriteController; } }

	public virtual void MountController()
	{
		if (!spriteController)
		{
			spriteController = SpriteController.Create(name + "_sprite", cacheTrans);
		}
		spriteController.SetActive(true);
	}

	public virtual void UnMountController()
	{
		if (spriteController)
			spriteController.SetActive(false);
	}

	public void RemoveSpriteController()
	{
		if (spriteController)
			Destroy(spriteController.cachedGameObject);
		spriteController = null;
	}

	public void ParentLinkController(SpriteController parent)
	{
		MountController();
		spriteController.SetSyncPlayer(parent);
	}

	public bool isPlay()
	{
		return spriteController && spriteController.isPlay();
	}

	public void AnimIdle()
	{
		if (spriteController)
			spriteController.PlayEffect("Idle", string.Empty, isLabelLoop: true);
	}

	// The attack motion; a field-less unit has none and finishes at once.
	public void AnimAttack()
	{
		if (spriteController)
			spriteController.PlayEffect("Attack", string.Empty);
	}
}
