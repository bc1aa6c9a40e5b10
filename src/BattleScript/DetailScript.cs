/*
 * Holds the numeric parameters of a battle script, parsed from command strings, and exposes them
 * as raw values, level-scaled rates and display text. SetDetail must run first: it fills three
 * parallel arrays (base value, per-level step, text type) that every accessor indexes. SetLevel
 * stores the level that Rate, Fix and the regex parameter text apply, while GetLevelText and
 * GetLevelValue use the level passed to them instead. Subclasses supply the script kind, flags and
 * battle calculation hooks through the abstract members.
 */
using UnityEngine;
using BattleCompute;

namespace BattleScript
{
	public abstract class DetailScript
	{
		/// <summary>
		/// Display style of a value, chosen in Parse from the symbol in the command text: Percent
		/// for %, Multi for x, Plus for +, otherwise Normal.
		/// </summary>
		public enum TextType
		{
			Normal	= 0,
			Plus	= 1,
			Multi	= 2,
			Percent	= 3,
		}

		public bool Warning { get { return false; } }
		public bool debugLogSkip { get { return false; } set {} }

		private bool _current;

		/// <summary>
		/// Set when any command contains '/'; _lvIdx then holds the lowest such index, or -1 when
		/// there is none.
		/// </summary>
		private bool _isLevel;
		private int _lvIdx = 0;
		public int LvIdx { get { return _lvIdx; } }

		public string debugScript { get { return string.Empty; } set {} }

		protected string debug_getAttributeName(int index){return string.Empty;}

		protected string debug_getCharaTypeName(int index){return string.Empty;}

		public bool current { get { return _current; } }

		public bool isLevel { get { return _isLevel; } }
		public int length { get { return _length; } }
		/// <summary>
		/// Bounds check shared by every checked accessor; it fails for every index until SetDetail
		/// has run with a non-empty array.
		/// </summary>
		public bool Check( int i ) { return 0 <= i && i < _length; }
		public int Fix( int i ) { return Mathf.RoundToInt(Rate(i)); }
		/// <summary>
		/// Value at the stored level is base plus step times level. Example: "10%/20%" gives base
		/// 0.1 and step 0.1, so at level 2 the rate is 0.3. Out-of-range indices give 0.
		/// </summary>
		public float Rate( int i ) { return Check(i) ? (isLevel ? _values[i] + _levels[i] * _level : _values[i]) : 0f; }
		/// <summary>
		/// Truncates rather than rounds: a rate of 0.157 gives 15.
		/// </summary>
		public int Par100( int i ) { return (int)(Rate( i ) * 100f); }

		/// <summary>
		/// Same results as Fix and Rate but without the bounds check, so an index outside the
		/// arrays throws; the OrDefault variants call these only after Check.
		/// </summary>
		public int NoCheckFix( int i ) { return Mathf.RoundToInt( isLevel ? _values[i] + _levels[i] * _level : _values[i] ); }
		public float NoCheckRate( int i ) { return isLevel ? _values[i] + _levels[i] * _level : _values[i]; }

		public int FixOrDefault( int i, int __default__ ) { return Check(i) ? NoCheckFix(i) : __default__; }
		public float RateOrDefault( int i, float __default__ ) { return Check(i) ? NoCheckRate(i) : __default__; }
		
		private float _level = 0f;
		public void SetLevel( float level ) { _level = level; }
		public float GetLevel( ) { return _level; }
		/// <summary>
		/// Formats the first levelled parameter at the given level, with the symbol its text type
		/// implies; the result is empty when no command had a '/'.
		/// </summary>
		public string GetLevelText( float level )
		{
			if( _lvIdx < 0 )
				return string.Empty;
			else if( _txtTypes[_lvIdx] == TextType.Percent )
				return string.Format( "{0:0.##}%", (_values[_lvIdx] + _levels[_lvIdx] * level) * 100f );
			else if( _txtTypes[_lvIdx] == TextType.Multi )
				return string.Format( "x{0:0.##}", _values[_lvIdx] + _levels[_lvIdx] * level );
			else if( _txtTypes[_lvIdx] == TextType.Plus )
				return string.Format( "+{0:0.##}", _values[_lvIdx] + _levels[_lvIdx] * level );
			else if( _txtTypes[_lvIdx] == TextType.Normal )
				return string.Format( "{0:0.##}", _values[_lvIdx] + _levels[_lvIdx] * level );
				
			return string.Empty;
		}
		/// <summary>
		/// Same number as GetLevelText with no symbol and no percent scaling, so a Percent entry
		/// shows as a fraction such as 0.3.
		/// </summary>
		public string GetLevelValue(float level)
		{
			if( _lvIdx < 0 )
				return string.Empty;
			return string.Format( "{0:0.##}", _values[_lvIdx] + _levels[_lvIdx] * level );
		}
		/// <summary>
		/// Base value only, ignoring levels; Percent entries are multiplied by 100 and suffixed,
		/// and all others print bare without x or +.
		/// </summary>
		public string GetValue( int i )
		{
			if( !Check( i ) )
				return string.Empty;
			else if( _txtTypes[i] == TextType.Percent )
				return string.Format( "{0:0.##}%", _values[i] * 100f );
			
			return string.Format( "{0:0.##}", _values[i] );
		}
		/// <summary>
		/// Formats the entry chosen by the subclass's buddyTextIdx from its base value without
		/// level; an index outside the commands yields an empty string.
		/// </summary>
		public string GetText()
		{
			var idx = buddyTextIdx;
			if( !Check( idx ) )
				return string.Empty;
			else switch( _txtTypes[idx] )
			{
			case TextType.Percent:	return string.Format( "{0:0.##}%", _values[idx] * 100f );
			case TextType.Multi:	return string.Format( "x{0:0.##}", _values[idx] );
			case TextType.Plus:		return string.Format( "+{0:0.##}", _values[idx] );
			case TextType.Normal:	return string.Format( "{0:0.##}", _values[idx] );
			}
			return string.Empty;
		}
		
		public TextType? GetTextType( int i ) { return Check( i ) ? (TextType?)_txtTypes[i] : null; }
		
		/// <summary>
		/// Gives the values at level 0 and level 1, that is the base and the base plus one step;
		/// both are 0 when the index is out of range.
		/// </summary>
		public void GetLevelT( int i, out float from, out float to )
		{
			if( Check( i ) )
			{
				from = _values[i];
				to = from + _levels[i];
			}
			else
				from = to = 0;
		}
		
		public void GetLevelT( int i, out int from, out int to )
		{
			if( Check( i ) )
			{
				from = Mathf.RoundToInt(_values[i]);
				to = Mathf.RoundToInt(_values[i] + _levels[i]);
			}
			else
				from = to = 0;
		}

		/// <summary>
		/// Parses each command into base value, per-level step and text type. A command "a/b" is
		/// levelled: a is the base and the step is b minus a, so level 0 gives a and level 1 gives
		/// b. With an empty array only the flags and length are reset, and the method returns
		/// before the arrays are replaced.
		/// </summary>
		public void SetDetail( string[] commands, bool _current )
		{
			this._current = _current;
			_isLevel = false;
			_length = commands.Length;
			_lvIdx = -1;
			if( _length == 0 )
				return;

			_values = new float[_length];
			_levels = new float[_length];
			_txtTypes = new TextType[_length];
			// Walks downward, so _lvIdx ends at the lowest index containing '/'.
			for( int i = _length - 1; 0 <= i; --i )
			{
				var x = commands[i].IndexOf( '/' );
				if( x < 0 )
				{
					_values[i] = Parse( commands[i], out _txtTypes[i] );
					_levels[i] = 0f;
				}
				else
				{
					_lvIdx = i;
					_isLevel = true;
					_values[i] = Parse( commands[i].Substring( 0, x ), out _txtTypes[i] );
					// The second Parse overwrites the text type, so the part after '/' decides how
					// the entry is displayed.
					_levels[i]  = Parse( commands[i].Substring( x + 1, commands[i].Length - x - 1 ), out _txtTypes[i] ) - _values[i];
				}
			}
		}

		/// <summary>
		/// Strips %, x, + and spaces before parsing; unparsable text yields 0 with Normal. % takes
		/// precedence and divides by 100, so "15%" becomes 0.15; after that x wins over +.
		/// </summary>
		private float Parse( string command, out TextType txt )
		{
			float value;
			if( !float.TryParse( command.Replace( "%", string.Empty ).Replace( "x", string.Empty ).Replace( "+", string.Empty ).Replace( " ", string.Empty ), out value ) )
			{
				txt = TextType.Normal;
				return 0f;
			}
			if( command.Contains( "%" ) )
			{
				txt = TextType.Percent;
				return value / 100f;
			}
			if( command.Contains( "x" ) )
				txt = TextType.Multi;
			else if( command.Contains( "+" ) )
				txt = TextType.Plus;
			else
				txt = TextType.Normal;
			return value;
		}

		private int _length = 0;
		private float[] _values = null;
		private float[] _levels = null;
		private TextType[] _txtTypes = null;

		public abstract ScriptType type{get;}
		public abstract PassiveType passiveMask{ get; }
		/// <summary>
		/// True when the subclass mask shares any bit with the given flags.
		/// </summary>
		public bool isPassiveType( PassiveType type ) { return (passiveMask & type) != 0; }

		public abstract ComHitType hitType{ get; }
		
		public abstract bool support{ get; }
		public abstract bool isChain{ get; }
		public abstract bool isShare{ get; }
		public abstract bool isProtectSensor{ get; }

		public abstract int getExCounter{get;}
		public abstract int getExCounterID{ get; }

		public abstract bool isGimmick{ get; }
		public abstract int gimmickId{ get; }
		public abstract Gimmick.Data gimmick{ get; }

		public abstract int buddyTextIdx{get;}
		public abstract int isTurnIndex{get;}
		/// <summary>
		/// Builds format arguments sized to cover both the commands and the turn slot. All slots
		/// start as "##", the turn slot gets defaultTurn, then every command slot is overwritten
		/// with its level-scaled text. Example: two commands and isTurnIndex 3 give [p0, p1, "##",
		/// turn]; when isTurnIndex is below the command count, the turn text is replaced.
		/// </summary>
		public string[] GetScriptTextParams(int defaultTurn){
			int idx = isTurnIndex;
			string[] rt = new string[Mathf.Max( _length, isTurnIndex+1 )];
			for( int i = rt.Length-1; 0 <= i; --i ) rt[i] = "##";
			if( 0 <= idx ) rt[idx] = defaultTurn.ToString();
			for( int i = _length - 1; 0 <= i; --i ) rt[i] = GetRegexParamText( i );
			return rt;
		}
		public abstract int requiredValueCnt{ get; }
		public abstract string RegexFormat( PassiveType type );
		/// <summary>
		/// Uses the stored level through Rate; only Percent gets a symbol, so Multi and Plus
		/// entries print without x or +.
		/// </summary>
		protected string GetRegexParamText(int i)
		{
			//_txtTypeに応じて返却値を変更するのが目的です.
			switch( _txtTypes[i] )
			{
				case DetailScript.TextType.Percent:		return string.Format( "{0:0.##}%", Rate( i ) * 100f );
				default:								return string.Format( "{0:0.##}", Rate( i ) );
			}
		}

		public abstract bool isPvPTimer{ get; }

		public abstract void PassiveUpdate( PassiveType type, PassiveStatus passive );
		public abstract void FieldSetup( CharacterUnit owner, FieldBuff.Info field );
		public abstract void BuddySetup( BuddyBuff.Info buddy );
		public abstract void AbilitySetup( AbilityBuff.Info ability );
		public abstract void ConnectSetup( ConnectBuff.Info connect );
		public abstract void ConnectUpdate( CharacterUnit owner );
		
		public abstract bool CalculateInfo( ICalculateObject target, CharacterUnitCompute.DamageInfo info );
		public abstract void CalculateStatus( ICalculateObject target, Skill skill, CharacterUnitCompute.DamageStatus status );
		public abstract void CalculateChainStatus( ICalculateObject target, Skill skill, CharacterUnitCompute.DamageStatus status );

		public abstract string DumpFormat();
		
	}
}
