/*
 * Lets a type read and write its own JSON, and gives a delegate shape for writing one value of
 * type T.
 */
namespace JsonFx.Json
{
	public interface IJsonSerializable
	{
		void ReadJson( JsonReader reader );

		void WriteJson( JsonWriter writer );
	}

	public delegate void WriteDelegate<T>( JsonWriter writer, T value );
}
