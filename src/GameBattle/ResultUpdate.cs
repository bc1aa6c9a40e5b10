/*
 * Steps the post-result status effects of a group of units as a small state machine polled through
 * Update. All living units first start their status-up. Once every one reports it finished, they
 * start their status-down, and once those finish the machine ends. Dead units are skipped in each
 * pass, though they get LineBackTest when status-down starts. Update returns true only after the
 * End phase is reached.
 */
namespace GameBattle
{
	using System.Collections.Generic;

	/// <summary>
	/// 結果後の更新チェック.
	/// </summary>
	public class ResultUpdate
	{
		/// <summary>
		/// フェイズ.
		/// </summary>
		enum ResultPhase
		{
			Start,		//開始.
			StatusUp,	//ステータスアップ
			StatusDown,	//ステータスダウン
			End,
		}

		/// <summary>
		/// 関数種類.
		/// </summary>
		enum ResultFunc
		{
			CreateStatusUp,
			IsFinishedStatusUp,
			CreateStatusDown,
			IsFinishedStatusDown,
		}

		/// <summary>
		/// Enumerated anew on every pass, so a lazy sequence is re-evaluated on each call.
		/// </summary>
		private IEnumerable<CharacterUnit>	resultEnumerator ;
		private ResultPhase	resultPhase ;

		public ResultUpdate(System.Collections.Generic.IEnumerable<CharacterUnit> list)
		{
			resultEnumerator = list ;
			resultPhase = ResultPhase.Start ;
		}

		/// <summary>
		/// 結果のアップデート.
		/// </summary>
		/// <returns><c>true</c>, if result unit was updated, <c>false</c> otherwise.</returns>
		/// <param name="resultFunc">Result func.</param>
		private bool UpdateResultUnit(ResultFunc resultFunc)
		{
			foreach(var _out in resultEnumerator)
			{
				if(!_out.isAlive)
				{
					if(resultFunc == ResultFunc.CreateStatusDown)
					{
						_out.LineBackTest() ;
					}
					continue ;
				}
				switch(resultFunc)
				{
				case ResultFunc.CreateStatusUp:
					_out.CreateStatusUp() ;
					break ;
				case ResultFunc.IsFinishedStatusUp:
					// Returns at the first unfinished living unit, leaving later units unchecked
					// for this call.
					if(!_out.IsFinishedStatusUp())
					{
						return false ;
					}
					break ;
				case ResultFunc.CreateStatusDown:
					_out.CreateStatusDown() ;
					break ;
				case ResultFunc.IsFinishedStatusDown:
					if(!_out.IsFinishedStatusDown())
					{
						return false ;
					}
					break ;
				}
			}
			return true ;
		}

		/// <summary>
		/// アップデート.
		/// </summary>
		/// <returns>終了していたらtrue.終了していなければfalse</returns>
		public bool Update()
		{
			// With an empty list every pass succeeds, so Update returns false on the first three
			// calls and true on the fourth.
			switch(resultPhase)
			{
			case ResultPhase.Start:
				//ステータスアップ開始.
				UpdateResultUnit(ResultFunc.CreateStatusUp) ;
				resultPhase = ResultPhase.StatusUp ;
				break ;
			case ResultPhase.StatusUp:
				//ステータスアップ終了チェック.
				if(UpdateResultUnit(ResultFunc.IsFinishedStatusUp))
				{
					//ステータスダウン開始.
					UpdateResultUnit(ResultFunc.CreateStatusDown) ;
					resultPhase = ResultPhase.StatusDown ;
				}
				break ;
			case ResultPhase.StatusDown:
				//ステータスダウン終了チェック.
				if(UpdateResultUnit(ResultFunc.IsFinishedStatusDown))
				{
					resultPhase = ResultPhase.End ;
				}
				break ;
			case ResultPhase.End:
				//処理の後の終了チェック.
				return true ;
			}
			return false ;
		}
	}
}
