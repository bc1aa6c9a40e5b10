/*
 * Drives one potion item on the battle map through its turn-based life. SetStatus loads the shared
 * ItemStatus and the starting rank, TurnUpdate counts down the turns until the potion appears and
 * then counts down to each rank-up, and Update runs the per-frame phase handling and keeps the
 * mount effect attached to the sprite. Effects are created through the Func callbacks the owner
 * registers, and these are invoked without null checks, so they must be set before the potion
 * spawns or ranks up. Subclasses supply only sprite names, particle texture and potion type, and
 * MileStone copies the countdown state out and back onto a potion.
 */
using GameBattle;
using UnityEngine;

/// <summary>
/// ポーションのフィールドアイテム
/// </summary>
public abstract class BattleItemPotion : BattleFieldItem
{
    /// <summary>
    /// Fall-particle sizes per rank, applied to both fallCP.minSize and maxSize in UpdateLevelItem.
    /// </summary>
    const float cNormalEmitSize = 50;
    const float cRareEmitSize = 60;
    const float cSRareEmitSize = 80;

    protected GameUtility.ItemLevelType level;
    protected BattleItemManager.ItemStatus status;
    protected PotionPhase phase;
    /// <summary>
    /// Turns left before the potion appears; while above 0 it stays hidden and IsHit rejects every
    /// point, and after spawning Wait keeps decrementing it below zero.
    /// </summary>
    protected int emit;
    /// <summary>
    /// Turns left before the next rank-up; counted down in TurnUpdate only after the potion has
    /// appeared.
    /// </summary>
    protected int nextLevelUp;
    protected int growthStage = 1;   // 立ちくらみスキル所得で最大値３になる

    /// <summary>
    /// Pickup radius in map units; IsHit compares squared distances, so 60 means within 3600.
    /// </summary>
    float range = 60f;
    /// <summary>
    /// True until the first spawn; while set, Wait keeps holding the item even if emit has already
    /// dropped to zero or below.
    /// </summary>
    protected bool first = true;

    /// <summary>
    /// Each factory returns a new effect for the given potion type; a null or destroyed result
    /// makes the matching Play method do nothing.
    /// </summary>
    System.Func<BattleItemManager.PotionType, SpriteEffectController> emitCall;
    System.Func<BattleItemManager.PotionType, SpriteEffectController> mountCall;
    System.Func<BattleItemManager.PotionType, SpriteEffectController> levelCall;
    System.Func<BattleItemManager.PotionType, SpriteEffectController> useCall;
    protected System.Action<BattleItemManager.ItemStatus, GameUtility.ItemLevelType> commitCall;
    protected System.Action<BattleItemManager.ItemStatus, GameUtility.ItemLevelType, Vector2> resultCall;

    SpriteEffectController mountEf;

    protected abstract string cNormalImage { get; }
    protected abstract string cRareImage { get; }
    protected abstract string cSRareImage { get; }
    protected abstract BattleParticle.TextureType getParticleTex { get;}
    public abstract BattleItemManager.PotionType potionType { get; }

    /// <summary>
    ///  潜む予定のポーションを成長させる段数を決める
    /// </summary>
    public void SetGrowthStage(int stage)
    {
        growthStage = stage;
    }
    public void SetEmitCallback(System.Func<BattleItemManager.PotionType, SpriteEffectController> emitCall)
    {
        this.emitCall = emitCall;
    }
    public void SetMountEffectCallback(System.Func<BattleItemManager.PotionType, SpriteEffectController> mountCall)
    {
        this.mountCall = mountCall;
    }
    public void SetLevelCallback(System.Func<BattleItemManager.PotionType, SpriteEffectController> levelCall)
    {
        this.levelCall = levelCall;
    }
    public void SetUseCallback(System.Func<BattleItemManager.PotionType, SpriteEffectController> useCall)
    {
        this.useCall = useCall;
    }
    public void SetCommitCallback(System.Action<BattleItemManager.ItemStatus, GameUtility.ItemLevelType> commitCall)
    {
        // Stored as a wrapper, so later calls go through this lambda rather than the delegate
        // passed in.
        this.commitCall = (status, level) => commitCall(status, level);
    }
    public void SetResultCallback(System.Action<BattleItemManager.ItemStatus, GameUtility.ItemLevelType, Vector2> resultCall)
    {
        this.resultCall = (status, level, p) =>
        {
            // Mirrors x before reporting, matching the mirrored x used for effect placement.
            if (GameUtility.mirrorWorld) {
                p.x = -p.x;
            }
            resultCall(status, level, p);
        };
    }

    /// <summary>
    /// Puts the item into its hidden starting state: particle limits set, phase back to Default,
    /// shadow and item inactive, not risen.
    /// </summary>
    public void Initialize()
    {
        ResetCustomData();

        particle.texType = getParticleTex;
        particle.maxEmit = 10;
        particle.stopEmitNum = 0;
        phase = PotionPhase.Default;
        if (shadow) shadow.SetActive(false);
        SetActive(false);
        SetRiseUp(false);
    }

    public void SetStatus(BattleItemManager.ItemStatus status, Vector2 mapPosition)
    {
        this.status = status;               // データを参照させる
        this.mapPosition = mapPosition;
        // A fresh placement (initPos true) appears after one turn; otherwise the saved turn count
        // is used, floored at 1, so turn 0 or -2 also gives 1.
        this.emit = (status.initPos == false) ? Mathf.Max(1, status.turn.Value) : 1;
        // Clearing the flag on the shared status makes any later SetStatus with it use
        // status.turn.
        status.initPos = false;
        // Without a growth value the countdown starts at int.MaxValue, so TurnUpdate in practice
        // never ranks it up.
        this.nextLevelUp = (status.growth == null) ? int.MaxValue : status.growth.Value;

        // status.type 1 is Rare, 2 is SRare, and any other value falls back to Normal.
        switch (status.type) {
            case 1: level = GameUtility.ItemLevelType.Rare; break;
            case 2: level = GameUtility.ItemLevelType.SRare; break;
            default: level = GameUtility.ItemLevelType.Normal; break;
        }
        UpdateLevelItem();

        image.depth = 0;
    }

    // このアイテムがマップ上に出てくるまでターン待機させる
    private bool Wait()
    {
        // A waiting status holds the item without consuming any of its emit countdown.
        if (status.wait) return true;

        // 一度spawnすると次のspawnする際にfirstはfalseにしなければならない
        // falseにしないと立ちくらみで生成時にturnが０になり校内に生成されないということが起きてしまう
        if (0 <= --emit || first)                 // ターンが経過するまで処理をリターンさせる
        {
            // Trace with emit 2: the first call leaves 1 and keeps waiting, the second leaves 0,
            // spawns and clears first, and the third leaves -1 so the condition fails and
            // TurnUpdate moves on to rank-up.
            if (emit <= 0)
            {
                SetActive(true);
                PlayEmitEffect();
                PlayMountEffect();
                first = false;
            }
            return true;
        }

        return false;
    }

    protected void PlayLevelUpEffect()
    {
        var effect = levelCall(status.potionType);
        if (!effect) return;

        // Placed at the sprite's world position, then pushed 3 units back along local z.
        effect.cachedTransform.position = image.cachedTransform.position;
        effect.cachedTransform.localPosition += Vector3.back * 3f;
        effect.PlayEffect();
        effect.SetPlayEndDestroy(true);
    }
    protected void PlayEmitEffect()
    {
        var effect = emitCall(status.potionType);
        if (!effect) return;

        Vector3 pos = Vector3.zero;
        pos.x = (GameUtility.mirrorWorld) ? -mapPosition.x : mapPosition.x;
        // Map y grows the other way from local y, so it is negated; z is then derived from that y
        // plus a fixed -3 offset.
        pos.y = -mapPosition.y;
        pos.z = pos.y * gm.invHeight * 100f - 3f;
        effect.cachedTransform.localPosition = pos;
        effect.PlayEffect();
        effect.SetPlayEndDestroy(true);
    }
    protected void PlayMountEffect()
    {
        // Kept in a field so Update can make it follow the sprite and Destroy can remove it.
        mountEf = mountCall(status.potionType);
        if (!mountEf) return;

        Vector3 pos = Vector3.zero;
        pos.x = (GameUtility.mirrorWorld) ? -mapPosition.x : mapPosition.x;
        pos.y = -mapPosition.y;
        pos.z = pos.y * gm.invHeight * 100f - 3f;
        mountEf.cachedTransform.localPosition = pos;
        mountEf.PlayEffect(true, false);
    }
    protected void PlayUseEffect()
    {
        var effect = useCall(status.potionType);
        if (effect == null) return;

        effect.cachedTransform.position = image.cachedTransform.position;
        effect.cachedTransform.localPosition += Vector3.back * 3f;

        effect.PlayEffect();
        effect.SetPlayEndDestroy(true);
    }

    /// <summary>
    /// アイテムランクに応じて画像を適用する
    /// </summary>
    private void UpdateLevelItem()
    {
        // The prefix is empty, so the sprite name is exactly the subclass's image name.
        var headerName = string.Empty;
        switch (level) {
            case GameUtility.ItemLevelType.Normal:
                image.spriteName = headerName + cNormalImage;
                fallCP.minSize = fallCP.maxSize = cNormalEmitSize;
                break;
            case GameUtility.ItemLevelType.Rare:
                image.spriteName = headerName + cRareImage;
                fallCP.minSize = fallCP.maxSize = cRareEmitSize;
                break;
            case GameUtility.ItemLevelType.SRare:
                image.spriteName = headerName + cSRareImage;
                fallCP.minSize = fallCP.maxSize = cSRareEmitSize;
                break;
        }
        // Resizes the sprite widget to its native pixel size after the sprite name changes.
        image.MakePixelPerfect();
    }

    #region Milestone
    /// <summary>
    /// Serializable snapshot of the countdown, rank and position; Record copies them from a potion
    /// and Reflect writes them back.
    /// </summary>
    [System.Serializable]
    public class MileStone
    {
        public int uniqueId;
        public BattleItemManager.ItemStatus status = new BattleItemManager.ItemStatus();
        public int level;
        public int phase;
        public bool first = true;
        public int nextEmit;
        public int nextLevelUp;
        public float mapPosition_x, mapPosition_y;

        public void Record(BattleItemPotion potion)
        {
            // status is a reference type, so the snapshot shares the potion's ItemStatus object.
            status = potion.status;
            level = (int)potion.level;
            phase = (int)potion.phase;
            first = potion.first;
            nextEmit = potion.emit;
            nextLevelUp = potion.nextLevelUp;
            mapPosition_x = potion.mapPosition.x;
            mapPosition_y = potion.mapPosition.y;
        }
        public void Reflect(BattleItemPotion potion)
        {
            potion.status = status;
            potion.level = (GameUtility.ItemLevelType)level;
            potion.phase = (PotionPhase)phase;
            potion.first = first;
            potion.emit = nextEmit;
            potion.nextLevelUp = nextLevelUp;
            potion.mapPosition.x = mapPosition_x;
            potion.mapPosition.y = mapPosition_y;
            // Re-applies visibility and sprite, since Reflect only assigns fields.
            potion.MileStoneSetup();
        }
    }
    private void MileStoneSetup()
    {
        // Only an item whose countdown has run out is shown again.
        SetActive(emit <= 0);
        UpdateLevelItem();
    }
    #endregion Milestone

    public override bool isUseItem()
    {
        // Usable only while still in the Default phase.
        return (phase == PotionPhase.Default);
    }

    public void HideUseItem()
    {
        if (commitCall == null || resultCall == null) return;
        // Reports the current status and rank to the owner; skipped unless both commit and result
        // callbacks are registered.
        commitCall(status, level);
    }

    #region Update / TurnUpdate

    public override void TurnUpdate()
    {
        // An item that SetStatus never configured does nothing per turn.
        if (status == null) return;

        // ターンが経過するまで処理をリターンさせる
        if (Wait())
            return;

        // ポーションランクアップ
        if (level != GameUtility.ItemLevelType.SRare &&
            0 > --this.nextLevelUp)
        {
            // With growth 2, after spawning the counter goes 1, 0, -1, so the rank rises on the
            // third turn and then resets to 2.
            LevelUp();
        }
    }

	public bool ForceLevelUp()
	{
		// Reports true even when LevelUp itself returns early because of growthStage.
		if (level == GameUtility.ItemLevelType.SRare) return false;
		else LevelUp(); return true;
	}

    /// <summary>
    ///  アイテムレベルをアップさせる
    /// </summary>
    private void LevelUp()
    {
        // growthStage caps the rank: the rank's integer value must be below growthStage - 1, so
        // with the default stage of 1 any rank value of 0 or more cannot rise.
        if ((int)level >= growthStage - 1)
            return;

        switch (this.level)
        {
            case GameUtility.ItemLevelType.Normal: level = GameUtility.ItemLevelType.Rare; break;
            case GameUtility.ItemLevelType.Rare: level = GameUtility.ItemLevelType.SRare; break;
            default: level = GameUtility.ItemLevelType.Normal; break;
        }
        UpdateLevelItem();
        RankUpMotion();
        PlayLevelUpEffect();
        // The countdown restarts only after a rank-up actually happened.
        this.nextLevelUp = (status.growth == null) ? int.MaxValue : status.growth.Value;
    }

    /// <summary>
    ///  取得対象者がこのアイテムに当たっているかどうかで判定
    /// </summary>
    public override bool IsHit(Vector2 point)
    {
        // A positive emit means the item has not appeared yet.
        if (0 < emit)               // アイテムが出現してない時には判定を無効にする
            return false;

        // Squared distance avoids a square root; compared with range squared.
        var distance = (point - this.mapPosition).sqrMagnitude;     // 取得時の座標の取り方
        return (distance <= (range * range));
    }


    /// <summary>
    ///  レンダリング前更新（毎フレーム更新）
    /// </summary>
    public override void Update()
    {
        switch (this.phase)
        {
            case PotionPhase.Default:
                // Before the first spawn the base per-frame update is skipped.
                if (!first) base.Update();
                break;
            case PotionPhase.Visible:
                base.Update();

                //回収していない場合に回収状態に
                if (SetActiveCheck(false))
                {
                    // Particles stop first; the item is destroyed only once they have all
                    // finished, in the Delete phase.
                    particle.Stop();
                    this.phase = PotionPhase.Delete;
                }
                break;
            //回収状態でパーティクルが止まったら破棄する
            case PotionPhase.Delete:
                if (particle.isAllStop())
                    SetDestroy(true);
                break;
        }

        if (mountEf)
        {
            // When the sprite is gone, the mount effect has nothing to follow and is destroyed
            // with it.
            if (!image) Object.Destroy(mountEf.cachedGameObject);
            else
            {
                // The mount effect follows the sprite one unit back in local z and takes its tint,
                // including alpha.
                mountEf.cachedTransform.position = image.cachedTransform.position;
                mountEf.cachedTransform.localPosition += Vector3.back;
                mountEf.mulColor = image.color;
            }
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        // The mount effect is not destroyed on its own, so it is removed together with the item.
        if (mountEf) Object.Destroy(mountEf.cachedGameObject);
    }

    #endregion Update / TurnUpdate

    /// <summary>
    /// Default is idle and usable, Visible runs until SetActiveCheck(false) succeeds, and Delete
    /// waits for particles to stop before destruction.
    /// </summary>
    protected enum PotionPhase
    {
        Default,
        Visible,
        Delete,
    }
}
