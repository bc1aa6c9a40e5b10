/*
 * Defines serializers that write an object as text, and a provider that picks one by file
 * extension or by HTTP headers.
 */
using System.IO;
using System.Text;

namespace JsonFx.Json
{
	public interface IDataWriter
	{
		Encoding ContentEncoding { get; }

		string ContentType { get; }

		string FileExtension { get; }

		/// <summary>
		/// Writes data to output, which is handled as text; ContentEncoding gives the encoding for
		/// the result.
		/// </summary>
		void Serialize( TextWriter output, object data );
	}

	public interface IDataWriterProvider
	{
		IDataWriter DefaultDataWriter { get; }

		/// <summary>
		/// One overload matches a file extension and the other matches the Accept and Content-Type
		/// headers; DefaultDataWriter is available for use when no match is needed.
		/// </summary>
		IDataWriter Find( string extension );

		IDataWriter Find( string acceptHeader, string contentTypeHeader );
	}
}
