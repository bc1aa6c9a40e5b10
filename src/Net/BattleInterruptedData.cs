/*
 * Holds a snapshot of an ongoing battle so it can be resumed: wave, deck, drops, map and item
 * progress, enemies, boss boost and tower data. Save serializes the object, encrypts it with
 * GameStateXML.EncryptRJ128 and stores it in PlayerPrefs under a hex HMAC-SHA256 digest of a fixed
 * label. Load reverses these steps, and falls back to a freshly initialized instance when nothing
 * is stored or when decryption or parsing fails. CheckVersion accepts the stored snapshot only
 * when its version matches the running build, and then marks it usable. Static helpers keep a
 * damage range and a league battle report under their own hashed keys, separate from the snapshot.
 */
using TS;
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
namespace Net
{
	[System.Serializable]
	public class BattleInterruptedData
	{
		[System.Serializable]
		public class InterruptedBuddy
		{
			public bool change = false;
			public CharacterUnit.InterruptedUnit front = new CharacterUnit.InterruptedUnit();
			public CharacterUnit.InterruptedUnit back = new CharacterUnit.InterruptedUnit();
			/// <summary>
			/// Returns the front or back record of the pair.
			/// </summary>
			public CharacterUnit.InterruptedUnit GetUnit(bool isFront)
			{
				return (isFront) ? front : back;
			}
		};
	
		/// <summary>
		/// Set by CheckVersion once a stored snapshot matches the current version.
		/// </summary>
		public	bool useInterruption = false;
		public	string	enemyPlayerName = "";

	  // 現在バトル
	  public int waveCount = 0;
	  // 読み込んだ際に、選択済みであるのでその結果
	  public int selectDeck = 0;
	  public int selectIndex = 0;
	  
	  // バトル共通
	  public int[]	dropsFloor;
	  public int[]	drops;
	  public Gimmick.Status[]						gimmicks;
	  public int[]	raritys;
    public int[] subMissions;

    // どこまで進んでいるのか
    public MapManager.MileStone						map;
	  public BattleItemManager.MileStone		item;
	  public CharacterUnit.InterruptedUnit[]	enemies;

    // 画像読み込みするやつら
    public CharaData[] startUnits;
    public CharaData[] startEnemies;

    /// <summary>
    /// Initialize gives every field a value, including those declared at the end of the class.
    /// </summary>
    public BattleInterruptedData()
    {
      Initialize();
    }

    // 初期化する
    public void Initialize()
    {
      useInterruption = false;
			enemyPlayerName = "";
			
      waveCount = 0;
      selectDeck = 0;
      selectIndex = 0;

      dropsFloor = new int[0];
      drops = new int[0];
      gimmicks = new Gimmick.Status[0];
      // These two arrays have fixed sizes of 99 and 25 entries, all zero, while the other arrays
      // start empty.
      raritys = new int[99];
      for (int i = raritys.Length - 1; i >= 0; --i) {
        raritys[i] = 0;
      }
      subMissions = new int[25];
      for (int i = subMissions.Length - 1; i >= 0; --i) {
        subMissions[i] = 0;
      }

      map = new MapManager.MileStone();
      item = new BattleItemManager.MileStone();
      enemies = new CharacterUnit.InterruptedUnit[0];

      startUnits = new CharaData[0];
      startEnemies = new CharaData[0];
      turn = 0;
	  	gimmickDead = false;
      maxDamage = 0;
      currentTurn = 0;
      turnRand = 0;
      maxCombo = 0;
	  	towerUsedTeams = new uint[0];
			towerDefeat = 0;
	    deadBossId = 0;
			bossBoost = new BossBoostData.MileStone[0];
	    lastMapId = 0;

      isSelectedDeck = false;

      version = string.Empty;

      deck = new InterruptedBuddy[0];

		  tokkouList = new System.Collections.Generic.List<SpecialAttackInputParam>();
    }

    /// <summary>
    /// Resizes deck only when the count differs, which discards the old entries. Otherwise existing
    /// records are reused and updated in place, and null entries are created as needed.
    /// </summary>
    public void SetSelectBuddys(GameManager.BuddyUnit[] buddyList)
    {
      int len = buddyList.Length;
      if (len != this.deck.Length)
      {
        this.deck = new InterruptedBuddy[buddyList.Length];
      }

      for (int i = len - 1; i >= 0; --i)
      {
        GameManager.BuddyUnit src = buddyList[i];
        InterruptedBuddy dst = this.deck[i] ?? new InterruptedBuddy();

        CharacterUnit frontUnit = (src.isFront) ? src.front : null;
        CharacterUnit backUnit = (src.isBack) ? src.back : null;
        // Both units are recorded at the front unit's position, or at the origin when there is no
        // front unit.
        var point = (frontUnit) ? frontUnit.mapPosition : Vector2.zero;

        dst.change = src.change;

        // 入れ替わりの有無で入れる値を変える.
        if(src.change) {
          // When the pair has swapped, the front unit is stored in the back record and the back
          // unit in the front record.
          if (frontUnit) dst.back.Record(frontUnit, point);
          if (backUnit) dst.front.Record(backUnit, point);
        } else {
          if (frontUnit) dst.front.Record(frontUnit, point);
          if (backUnit) dst.back.Record(backUnit, point);
        }

        deck[i] = dst;
      }
    }


    /// <summary>
    /// Stores at most one milestone; an empty array means no boost, and BossBoostReflect then
    /// leaves the target unchanged.
    /// </summary>
    public void BossBoostRecord(BossBoostData boost)
   {
      if (!boost.isBoost) {
        bossBoost = new BossBoostData.MileStone[0];
        return;
      }
	   bossBoost = new BossBoostData.MileStone[1];
	   BossBoostData.MileStone boostMs = bossBoost[0] = new BossBoostData.MileStone();
	   boostMs.Record( boost );
    }

    public void BossBoostReflect( BossBoostData outBoost)
    {
	  if( bossBoost.Length == 0 ) {
        return;
      }
	  bossBoost[0].Reflect( outBoost );
    }

		/// <summary>
		/// With no tower team history, returns the 1-based number of the first team in startUnits
		/// that has a unit with a positive chara_no, counting six slots per team. For example,
		/// units only in entries 6–11 give "2". If no team qualifies, the loop ends at 3 and "3" is
		/// returned; the check after the loop always passes, so the list below is used only when
		/// history exists. Needs at least 18 entries in startUnits.
		/// </summary>
		public string GetUsedTowerTeam()
		{
			var usedTeamList = new System.Collections.Generic.List<string>();
			if(towerUsedTeams.Length == 0) {
				int teamNumber = 0;

				for(int i = 0; i < 3; i++)
				{
					teamNumber = i + 1;

					CharaData unit;
					unit = startUnits[(i * 6) + 0];
					if(null != unit && 0ul < unit.chara_no) {
						break;
					}
					unit = startUnits[(i * 6) + 1];
					if(null != unit && 0ul < unit.chara_no) {
						break;
					}
					unit = startUnits[(i * 6) + 2];
					if(null != unit && 0ul < unit.chara_no) {
						break;
					}
					unit = startUnits[(i * 6) + 3];
					if(null != unit && 0ul < unit.chara_no) {
						break;
					}
					unit = startUnits[(i * 6) + 4];
					if(null != unit && 0ul < unit.chara_no) {
						break;
					}
					unit = startUnits[(i * 6) + 5];
					if(null != unit && 0ul < unit.chara_no) {
						break;
					}
				}
				if(0 < teamNumber) {
					return teamNumber.ToString();
				}
			}
			// Joins the recorded team numbers up to the first zero; for example, {2,1,0,3} gives
			// "2,1".
			foreach(var teamNumber in towerUsedTeams) {
				if(0 == teamNumber) {
					break;
				}
				usedTeamList.Add(teamNumber.ToString());
			}
			return string.Join(",", usedTeamList.ToArray());
		}

		public string GetTowerAnalysis()
		{
			return string.Empty;
		}

		public static bool CheckVersion() {
			var data = Load();
			// Load never returns null, so only an empty or mismatched version rejects the
			// snapshot.
			if(null != data && !String.IsNullOrEmpty(data.version) && data.version == ProjectManager.instance.versionInfo.Version)
			{
				data.useInterruption = true;
				data.Save();
				return true;
			}
			return false;
		}

	  public void Save()
	  {
		  var json = Serialize();
		  PlayerPrefs.SetString(GetSh256HexInterruptedTitle(), json);
	  }
	
	  public static BattleInterruptedData Load(){
	    BattleInterruptedData data = null;

	    string json = PlayerPrefs.GetString(GetSh256HexInterruptedTitle(), string.Empty);
	    if (!string.IsNullOrEmpty(json)) {
	      data = Deserialize(json);

	    }

	    if (data == null) {
	      data = new BattleInterruptedData();
	      data.Initialize();
	    }

	    return data;
	  }
	
	  public static void Destroy()
	  {
		// Stores an empty string instead of deleting the key; Load treats an empty value as no
		// snapshot.
		PlayerPrefs.SetString(GetSh256HexInterruptedTitle(), string.Empty);
	  }

	  private static string GetSh256HexInterruptedTitle() {
      return ConvertSh256Hex("Interrupted");
	  }

     /// <summary>
    /// Sh256の文字列を16進数の文字配列に変換ｓる.
    /// </summary>
    private static string ConvertSh256Hex(string fileName)
    {
      // Every call derives the same 64-character lowercase hex name for a given label, two digits
      // per hash byte.
      byte[] key = Encoding.UTF8.GetBytes("0");
      var sh256 = new HMACSHA256(key);

      var bytes = Encoding.UTF8.GetBytes(fileName);

      byte[] hash = sh256.ComputeHash(bytes);

      StringBuilder builder = TS.Utility.getBuilderInstance();

      foreach (byte b in hash)
      {
        builder.Append(b.ToString("x2"));
      }
      return builder.ToString();
    }
	
	  private string Serialize()
	  {
		  string ret = StringUtil.Serialize(this, true);
	    return GameStateXML.EncryptRJ128(ret, "ENCRYPTION_KEY__", "ENCRYPTION_IV___" );
	  }
	
	  private static BattleInterruptedData Deserialize(string _json)
	  {
		  BattleInterruptedData ret;
	    try {
	      // Trailing NUL characters left after decryption are trimmed before parsing; any
	      // exception returns null, so Load falls back to a new instance.
	      _json = GameStateXML.DecryptRJ128(_json, "ENCRYPTION_KEY__", "ENCRYPTION_IV___" ).TrimEnd(new char[]{'\0'});
		    ret = StringUtil.Deserialize<BattleInterruptedData>(_json, true);
		  } catch( Exception ) {
	      ret =null;
	    }
	    return ret;
	  }

  public static void ResetDamage() {
    PlayerPrefs.DeleteKey(keyFromDmg);
    PlayerPrefs.DeleteKey(keyToDmg);
  }

  public static void RecordDamage(int from, int to) {
    PlayerPrefs.SetInt(keyFromDmg, from);
    PlayerPrefs.SetInt(keyToDmg, to);
  }

  /// <summary>
  /// Keys that were never set read as 0, the PlayerPrefs.GetInt default.
  /// </summary>
  public static void ReflectDamage(out int from, out int to) {
    from = PlayerPrefs.GetInt(keyFromDmg);
    to = PlayerPrefs.GetInt(keyToDmg);
  }

  /// <summary>
  /// The hashed key names are recomputed on each access.
  /// </summary>
  static string keyFromDmg { get { return ConvertSh256Hex("fromDmg"); } }
  static string keyToDmg { get { return ConvertSh256Hex("toDmg"); } }

  public static void ResetReport() {
    PlayerPrefs.DeleteKey(keyReport);
  }

  public static void RecordReport(ExternalData.LeagueBattleReport value) {
    PlayerPrefs.SetString(keyReport,GameStateXML.EncryptRJ128(StringUtil.Serialize(value, true), "ENCRYPTION_KEY__", "ENCRYPTION_IV___" ));
  }

  /// <summary>
  /// value is left unchanged when nothing is stored or when decryption or parsing throws.
  /// </summary>
  public static void ReflectReport(ref ExternalData.LeagueBattleReport value) {
    var cryptedReport = PlayerPrefs.GetString(keyReport,string.Empty);
    if (string.IsNullOrEmpty(cryptedReport)) { return; }
    try {
      var ret = StringUtil.Deserialize<ExternalData.LeagueBattleReport>(GameStateXML.DecryptRJ128(cryptedReport, "ENCRYPTION_KEY__", "ENCRYPTION_IV___" ).TrimEnd(new char[]{'\0'}), true);
      value = ret;

    } catch( Exception ) {
    }
  }

  static string keyReport { get { return ConvertSh256Hex("battleReport"); } }

	  /// <summary>
	  /// Initialize resets the fields below along with those declared above.
	  /// </summary>
	  public int turn = 0;
	  public bool gimmickDead = false;
	  public int maxDamage = 0;
		public int currentTurn = 0;
		public int turnRand = 0;
		public int maxCombo = 0;
		public uint[] towerUsedTeams = new uint[0];
		public uint towerDefeat = 0;
    public int deadBossId = 0;
    public int lastMapId = 0;

		public BossBoostData.MileStone[] bossBoost  ;
    
    public bool isSelectedDeck;
    public string version;
    public InterruptedBuddy[] deck;
    
	  public System.Collections.Generic.List<SpecialAttackInputParam> tokkouList;
	}
}
