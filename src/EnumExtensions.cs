/*
 * Converts between SceneList values and their names through a table of (name, value) pairs. The
 * table is built lazily by whichever conversion runs first. Both directions scan it linearly and
 * throw InvalidOperationException when nothing matches. Examples are a string that is not a member
 * name, or a number cast to SceneList that no member has.
 */
using System;

public static class EnumExtensions
{
	private class EnumExtensionsData
	{
		private SceneList	_enumType;
		private string 		_enumName = string.Empty;

		public EnumExtensionsData( string name, SceneList type )
		{
			_enumName = name;
			_enumType = type;
		}

		public SceneList enumType
		{
			get { return _enumType; }
		}

		public string Name
		{
			get { return _enumName; }
		}
	}

	private static EnumExtensionsData[]  _table = null;


	public static string ToStringFromEnum( this SceneList value )
	{
		// The table is shared by both methods and built only once.
		if( _table == null )
		{
			SceneList[] sceneListArr = (SceneList[])SceneList.GetValues( typeof(SceneList) );
			_table = new EnumExtensionsData[sceneListArr.Length];
			for( int i=0; i<sceneListArr.Length; ++i )
			{
				// The stored name is the enum's ToString result.
				string sceneName = sceneListArr[i].ToString();
				_table[i] = new EnumExtensionsData( sceneName, sceneListArr[i] );
			}
		}

		for( int i=0; i<_table.Length; ++i )
		{
			if( _table[i].enumType == value )
			{
				return _table[i].Name;
			}
		}

		throw new InvalidOperationException();
	}

	public static SceneList ToEnumFromString( string value )
	{
		if( _table == null )
		{
			SceneList[] sceneListArr = (SceneList[])SceneList.GetValues( typeof(SceneList) );
			_table = new EnumExtensionsData[sceneListArr.Length];
			for( int i=0; i<sceneListArr.Length; ++i )
			{
				string sceneName = sceneListArr[i].ToString();
				_table[i] = new EnumExtensionsData( sceneName, sceneListArr[i] );
			}
		}

		for( int i=0; i<_table.Length; ++i )
		{
			// The length check cheaply skips entries before the case-sensitive Equals.
			if( _table[i].Name.Length != value.Length ) continue;
			if( _table[i].Name.Equals( value ) )
			{
				return _table[i].enumType;
			}
		}

		throw new InvalidOperationException();
	}
}
