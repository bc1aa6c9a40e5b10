/*
 * Pools inactive clones of a DataObjectPool component under one parent GameObject; an active
 * object means the slot is in use. Each entry's SlotId is its list index, set when it is added.
 * SeqId is a caller-assigned number that FindSeqId searches for. FindEntityPool activates and
 * returns the first inactive entry, or clones entry 0 when all are in use, so the list only grows.
 * Callers release an entry by setting IsUse to false.
 */
using System;
using System.Collections.Generic;
using System.Collections; 
using UnityEngine;

/// <summary>
/// Cacheのエントリの定義.
/// </summary>
namespace TS
{
public class DataObjectPool : MonoBehaviour
{
	// シーケンスID.
	[SerializeField]
	protected int			m_SeqId = 0;
	// スロットID.
	[SerializeField]
	protected int			m_SlotId = 0;

	public bool IsUse
	{
		// Uses the GameObject's own active flag, so deactivating it by other means also frees the
		// slot.
		set { gameObject.SetActive( value ); }
		get { return gameObject.activeSelf; }
	}
	public int SeqId
	{
		set { m_SeqId = value; }
		get { return m_SeqId; }
	}
	public int SlotId
	{
		set { m_SlotId = value; }
		get { return m_SlotId; }
	}
}

/// <summary>
/// Cacheのエントリ検索クラス.
/// </summary>
public class DataObjectPoolList<T> where T : DataObjectPool
{
	// データオブジェクトプールリスト.
	private List<T>				m_ObjectPoolList = new List<T>();

	// 親のゲームオブジェクト.
	private GameObject			m_ParentObj = default(GameObject);

	// データオブジェクトプールのリスト　アクセサ.
	public IEnumerable<T> ObjectPoolList { get { return m_ObjectPoolList; } }

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	private DataObjectPoolList()
	{
	}

	/// <summary>
	/// コンストラクタ.
	/// （親オブジェクトを指定する場合）.
	/// </summary>
	public DataObjectPoolList( GameObject parentObj, string path, int numPool )
	{
		// The loaded asset is only a template; numPool clones go into the list, not the asset
		// itself.
		m_ParentObj = parentObj;

		// アセットからデータオブジェクトプールを生成.
		T Entity = Resources.Load( path, typeof(T) ) as T;
		// 指定された数のデータオブジェクトプールを複製する.
		for( int i = 0; i < numPool; ++i ){
			AddObjectEntity( Entity );
		}
		Entity = null;
	}

	/// <summary>
	/// コンストラクタ.
	/// （親オブジェクトを指定する場合）.
	/// </summary>
	public DataObjectPoolList( GameObject parentObj, int numPool )
	{
		m_ParentObj = parentObj;

		// With numPool below 1 nothing is created, and FindEntityPool then has no entry 0 to
		// clone.
		if( numPool < 1 ){
			return;
		}

		// 動的に生成（Loadの前にこの処理をする）.
		T Entity = Utility.Instantiate<T>( "entity" );
		// 生成したアセットを設定.
		SetObjectEntity( Entity );
		// 指定された数のデータオブジェクトプールを複製する.
		for( int i = 1; i < numPool; ++i ){
			// The instantiated entity fills slot 0, so the loop starts at 1 to total numPool
			// entries.
			AddObjectEntity( Entity );
		}
	}

	/// <summary>
	/// コンストラクタ.
	/// （親オブジェクトを指定する場合）.
	/// （プレハブを指定する場合）.
	/// </summary>
	public DataObjectPoolList( GameObject parentObj, T entity, int numPool )
	{
		m_ParentObj = parentObj;

		// 指定された数のデータオブジェクトプールを複製する.
		for( int i = 0; i < numPool; ++i ){
			// entity is only a template and is not added itself.
			AddObjectEntity( entity );
		}
	}

	/// <summary>
	/// 複製したデータオブジェクトプールを登録する.
	/// </summary>
	private T AddObjectEntity( T entity )
	{
		// プレファブを複製した後に設定する.
		T Entity = UnityEngine.Object.Instantiate<T>( entity );
		// SetObjectEntity parents the clone under m_ParentObj, so the pool needs a non-null parent
		// object.
		SetObjectEntity( Entity );

		return Entity;
	}

	/// <summary>
	/// データオブジェクトを設定する.
	/// </summary>
	private void SetObjectEntity( T entity )
	{
		// 設定するスロットIDを先に登録する.
		entity.SlotId = m_ObjectPoolList.Count;
		// このスクリプトを参照しているゲームオブジェクトの名前を設定する.
		entity.name = entity.GetType().ToString() + entity.SlotId;

		// 親オブジェクトが指定されていた場合は親を監視より下に設定する.
		entity.transform.parent = m_ParentObj.transform;
		// 位置などは監視の位置に合わせるため初期化.
		entity.transform.localPosition = Vector3.zero;
		// Resets local scale and rotation so each entry sits exactly at its parent.
		entity.transform.localScale = Vector3.one;
		entity.transform.localRotation = Quaternion.identity;
		// 非アクティブにしておく.
		entity.gameObject.SetActive( false );

		// リストの登録する.
		m_ObjectPoolList.Add( entity );
	}

	/// <summary>
	/// 登録されているデータオブジェクトから探す.
	/// </summary>
	public T FindEntityPool()
	{
		// リストの全スロットの数を回す.
		IEnumerator enumObjPool = m_ObjectPoolList.GetEnumerator();
		// Returns the lowest inactive slot first.
		while( enumObjPool.MoveNext() ){
			T objPool = (T)enumObjPool.Current;
			// 使われてなければ.
			if( objPool.IsUse != true ){
				// アクティブにしておいて.
				objPool.IsUse = true;
				// 返す.
				return objPool;
			}
		}

		// 空きがなければ複製して返す.
		T newEntity = AddObjectEntity( m_ObjectPoolList[0] );
		// The clone of entry 0 takes the next SlotId and is activated before it is returned.
		newEntity.IsUse = true;
		return newEntity;
	}

	/// <summary>
	/// スロットからデータを探す.
	/// </summary>
	public T FindSlot( int slotId )
	{
		// Any slotId at or above Count returns null instead of throwing.
		if( slotId < m_ObjectPoolList.Count ){
			return this[slotId];
		}
		return null;
	}

	/// <summary>
	/// シーケンスIDからデータを探す.
	/// </summary>
	public T FindSeqId( int seqId )
	{
		IEnumerator enumObjPool = m_ObjectPoolList.GetEnumerator();
		while( enumObjPool.MoveNext() ){
			T objPool = (T)enumObjPool.Current;
			// The first match wins when several entries share a SeqId; no match gives null.
			if( objPool.SeqId == seqId ){
				return objPool;
			}
		}

		return null;
	}

	/// <summary>
	/// データオブジェクトプールのリスト　アクセサ.
	/// </summary>
	public T this[int slotId]
	{
		get
		{
			return m_ObjectPoolList[slotId];
		}
	}
}

}
