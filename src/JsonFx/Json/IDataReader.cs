/*
 * Defines JSON readers and the provider that picks a reader by content-type header.
 */
using System;
using System.IO;

namespace JsonFx.Json
{
	public interface IDataReader
	{
		string ContentType { get; }

		/// <summary>
		/// Reads text from input and returns an object of the requested Type.
		/// </summary>
		object Deserialize( TextReader input, Type data );
	}

	public interface IDataReaderProvider
	{
		IDataReader Find( string contentTypeHeader );
	}
}
