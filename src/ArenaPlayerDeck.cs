/*
 * Shows the player's PvP deck: up to three unit icons created once under unitAnchor, plus the deck
 * name and the team count. SetPlayerDeck calls Initialize itself, then updates each icon from ed's
 * character data for the team's three member numbers.
 */
using UnityEngine;
using System.Collections.Generic;
using Net;

public class ArenaPlayerDeck : LanguageUtil
{
	public GameObject unitIconBasePrefab;

	public GameObject unitIconTexturePrefab;

	public Transform unitAnchor;

	public UIGrid grid;

	public UILabel deckNumberLabel;

	public UILabel deckMaxLabel;

	public UILabel rankingLabel;

	public UILabel pointLabel;

	public UILabel winLabel;

	public UILabel loseLabel;
    
	private List<UnitIconBase> unitIconBases = new List<UnitIconBase>();
    
    public void Initialize()
    {
        // Returns once any icon exists, so repeat calls add no more icons; a failed creation is
        // skipped, so the list can hold fewer than three, which is why SetPlayerDeck checks Count
        // before each slot.
        if (unitIconBases.Count >= 1)
            return;

        for (int i = 0; i < 3; i++)
        {
            var unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, unitAnchor);
            if (unitIconBase == null)
                continue;

            unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, unitIconBase.transform);
            unitIconBases.Add(unitIconBase);
        }
    }

	// Use this for initialization
	public void Start () {

	}

	public void SetPlayerDeck(CharaTeamPvPData _teamData, int _team_no)
	{
        Initialize();

		// デッキ番号
		this.deckNumberLabel.text = this.ed.GetPvPTeamName((uint)_team_no);
		this.deckMaxLabel.text = this.ed.getPvPTeamCount.ToString();

		if (unitIconBases.Count > 0) {
			// A member number above 0 rebuilds the icon only when it differs from the icon's
			// charaNo; otherwise the slot is set with SetEject(false). Slots 2 and 3 follow the
			// same pattern.
			if (_teamData.member1_chara_no > 0) {
				if (unitIconBases [0].charaNo != _teamData.member1_chara_no) {
					this.unitIconBases [0].EditUnitData (true, true, false, this.ed.GetPlayerCharaData (_teamData.member1_chara_no), false, false, InfiniteScrollItemBase.SortType.Level, (FriendData)null, (Unit)null, 1u, false, true, -1);
				}
			} else {
				this.unitIconBases [0].SetEject (false);
			}
		}

		if (unitIconBases.Count > 1) {
			if (_teamData.member2_chara_no > 0) {
				if (unitIconBases [1].charaNo != _teamData.member2_chara_no) {
					this.unitIconBases [1].EditUnitData (true, true, false, this.ed.GetPlayerCharaData (_teamData.member2_chara_no), false, false, InfiniteScrollItemBase.SortType.Level, (FriendData)null, (Unit)null, 1u, false, true, -1);
				}
			} else {
				this.unitIconBases [1].SetEject (false);
			}
		}

		if (unitIconBases.Count > 2) {
			if (_teamData.member3_chara_no > 0) {
				if (unitIconBases [2].charaNo != _teamData.member3_chara_no) {
					this.unitIconBases [2].EditUnitData (true, true, false, this.ed.GetPlayerCharaData (_teamData.member3_chara_no), false, false, InfiniteScrollItemBase.SortType.Level, (FriendData)null, (Unit)null, 1u, false, true, -1);
				}
			} else {
				this.unitIconBases [2].SetEject (false);
			}
		}

        grid.enabled = true;
	}
}
