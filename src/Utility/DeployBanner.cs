/*
 * Stores banner images as files under CachePath/Banner/<hashed set name>/<hashed key>. Both names
 * are hashed with HMAC-SHA256 into lowercase hex. File bytes go through one of four encoders,
 * chosen by the Type given at construction. A Banner keeps a CRC of the raw bytes and loads its
 * texture lazily. It counts as cached when it holds a loaded non-fallback image or the decoded
 * file's CRC matches. DeployBanner<keyT> maps keys to Banner objects created on first use and
 * takes expected CRCs as hex strings; a changed CRC frees the loaded image. All path and hash
 * formatting shares one static StringBuilder.
 */
namespace Utility {
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;

public abstract class DeployBanner
{
	/* バナー */
	private const string BANNER_DIR = "Banner";

	/* シードの文字列長 */
	private const int SEED_LENGTH = 4;

	/* バッファ */
	private static StringBuilder gSB = new StringBuilder();

	/* フォーマットタイプ */
	public enum Type {
		Default,
		Obfuscate,
		Reverse,
		Entangle,
	}
	/// <summary>
	/// The encoders hold no state, so one static instance of each is shared by all banners.
	/// </summary>
	private static readonly IBinaryEncoder gDefault    = new Default();
	private static readonly IBinaryEncoder gObfuscate  = new Obfuscate();
	private static readonly IBinaryEncoder gReverse    = new Reverse();
	private static readonly IBinaryEncoder gEntangle   = new Entangle();

	/* バイナリエンコード用インターフェイス */
	protected interface IBinaryEncoder
	{
		byte[] Encode( byte[] data );
		byte[] Decode( byte[] data );
	}

	/* バナー管理クラス */
	protected sealed class Banner
	{
		public Banner( string dirName, string fileName, IBinaryEncoder encoder ) {
			this.fileName = fileName;
			this.dirName = dirName;
			this.encoder = encoder;
			// ConvertSh256Hex runs as an argument before StringFormat clears the shared builder,
			// so its result survives.
			this.path = StringFormat( "{0}/{1}", dirName, ConvertSh256Hex( fileName ) );
		}

		public void Register( byte[] bytes ){
			if( !Directory.Exists( dirName ) ){
				Directory.CreateDirectory( dirName );
			}
			// 0 means no CRC is known yet. An expected CRC already set through UpdateCRC is kept
			// rather than replaced by one computed here.
			if( this.crc == 0 ){
				// Computed before Encode, because Entangle XORs the array in place and would
				// change the checksum input.
				this.crc = GetCRC( bytes );
			}
			File.WriteAllBytes( path, encoder.Encode( bytes ) );
		}

		public bool IsCache(){
			// A loaded real image counts as cached without re-reading the file.
			if( image && !errorBanner ){
				return true;
			}
			else if( !File.Exists( path ) ){
				return false;
			}
			// Reads and decodes the whole file to compare CRCs. With crc still 0, a file matches
			// only if its own CRC is 0.
			return crc == DeployBanner.GetCRC( ReadBin() );
		}

		public Texture2D GetImage(){
			if( image ){
				return image;
			}
			errorBanner = false;

			if( !File.Exists( path ) ){
				// Texture2D.whiteTexture is a shared built-in texture. errorBanner keeps Free from
				// destroying it and makes IsCache fall through to the file check.
				image = Texture2D.whiteTexture;
				errorBanner = true;
				return image;
			}

			try {
				// The 2x2 size is replaced by LoadImage with the decoded image's size.
				image = new Texture2D( 2, 2 );
				image.LoadImage( ReadBin() );
				image.name = fileName;
				image.Apply();
			}
			catch( Exception ){
				image = Texture2D.whiteTexture;
				errorBanner = true;
			}

			return image;
		}

		public void UpdateCRC( uint crc ){
			// Compares the old value with the new one while assigning it. E.g. going from 0 to
			// 0x1A2B frees the image, so the next GetImage reloads from disk.
			if( this.crc != (this.crc = crc) ){
				Free();
			}
		}

		private byte[] ReadBin(){
			return encoder.Decode( File.ReadAllBytes( path ) );
		}

		public void Free(){
			// The shared fallback texture is dropped but never destroyed.
			if( !errorBanner && image ){
				UnityEngine.Object.Destroy( image );
			}
			image = null;
		}

		private Texture2D image;
		private bool errorBanner;
		private uint crc;
		private string fileName = string.Empty;
		private string dirName  = string.Empty;
		private string path     = string.Empty;
		private IBinaryEncoder encoder;
	}

	/* デフォルト */
	private class Default : IBinaryEncoder
	{
		public Default() {}
		public byte[] Encode( byte[] data ){
			return data;
		}
		public byte[] Decode( byte[] data ){
			return data;
		}
	}

	/* 難読化 */
	private class Obfuscate : IBinaryEncoder
	{
		public Obfuscate() {}
		public byte[] Encode( byte[] data ){
			return ObfuscatedText.EncodeFromBin( data );
		}
		public byte[] Decode( byte[] data ){
			return ObfuscatedText.DecodeToBin( data );
		}
	}

	/* バイト列反転 */
	private class Reverse : IBinaryEncoder
	{
		public Reverse() {}
		public byte[] Encode( byte[] data ){
			// Reversing is its own inverse, so Encode and Decode do the same thing.
			return data.Reverse().ToArray();
		}
		public byte[] Decode( byte[] data ){
			return data.Reverse().ToArray();
		}
	}

	/* 難読化XOR＋ランダムシード付 */
	private class Entangle : IBinaryEncoder
	{
		public Entangle() {}
		public byte[] Encode( byte[] data ){
			byte[] seed = GetSeed();
			data = Convert( seed, data );

			// Output is the 4 seed bytes followed by the XORed data.
			byte[] buff = new byte[ data.Length + SEED_LENGTH ];
			Array.Copy( seed, buff, SEED_LENGTH );
			Array.Copy( data, 0, buff, SEED_LENGTH, data.Length );
			return buff;
		}

		public byte[] Decode( byte[] data ){
			// Input shorter than the seed is returned unchanged.
			if( data.Length < SEED_LENGTH ){
				return data;
			}

			byte[] seed = new byte[ SEED_LENGTH ];
			byte[] buff = new byte[ data.Length - SEED_LENGTH ];
			Array.Copy( data, seed, SEED_LENGTH );
			Array.Copy( data, SEED_LENGTH, buff, 0, buff.Length );
			return Convert( seed, buff );
		}

		private byte[] GetSeed(){
			short seed = (short)UnityEngine.Random.Range( 0, short.MaxValue );
			byte[] bytes = new byte[ SEED_LENGTH ];
			bytes[0] = (byte)( seed >> 0 );
			bytes[1] = (byte)( seed >> 4 );
			bytes[2] = (byte)( seed >> 8 );
			bytes[3] = (byte)( seed >> 12 );
			return bytes;
		}

		private byte[] Convert( byte[] seed, byte[] data ){
			// XORs in place, 4 bytes at a time; e.g. with 8 bytes only bytes 0-3 change, and with
			// 9 bytes bytes 0-7 change. Applying it twice with the same seed restores the data, so
			// Decode reuses it.
			for( int i = 0; i < data.Length - SEED_LENGTH; i += SEED_LENGTH ){
				data[i]   ^= seed[0];
				data[i+1] ^= seed[1];
				data[i+2] ^= seed[2];
				data[i+3] ^= seed[3];
			}
			return data;
		}
	}

	private static readonly HashAlgorithm crc = new CRC32();

	private Type deployType;
	private string directoryName = string.Empty;
	private string directory = string.Empty;

	/* コンストラクタ */
	public DeployBanner( string directoryName, Type deployType ) {
		this.directoryName = directoryName;
		this.deployType = deployType;
	}

	private string getDir {
		get {
			// The path is built on first use and cached, so CachePath is read only then.
			return string.IsNullOrEmpty( directory )
				 ? directory = StringFormat( "{0}/{1}/{2}", FileUtility.AssetBundle.CachePath(), BANNER_DIR, ConvertSh256Hex( directoryName ) )
				 : directory;
		}
	}

	protected Banner CreateItem( string fileName ){
		IBinaryEncoder encoder;
		switch( deployType ){
			// Type.Default and any undefined value both use the pass-through encoder.
			default: encoder = gDefault; break;
			case Type.Obfuscate: encoder = gObfuscate; break;
			case Type.Reverse:   encoder = gReverse  ; break;
			case Type.Entangle:  encoder = gEntangle ; break;
		}
		return new DeployBanner.Banner( getDir, fileName, encoder );
	}

	public void DeleteBannerFile(){
		if( !Directory.Exists( getDir ) ){
			return;
		}
		// Deletes the files only; Banner objects already loaded keep their textures.
		Directory.Delete( getDir, true );
	}

	private static string ConvertSh256Hex( string fileName ){
		var sha256 = new HMACSHA256( Encoding.UTF8.GetBytes( "0" ) );
		var data = Encoding.UTF8.GetBytes( fileName );
		var hex = sha256.ComputeHash( data );

		gSB.Length = 0;
		foreach( byte b in hex ){
			gSB.Append( b.ToString("x2") ); /* 小文字であることが重要 */
		}
		return gSB.ToString();
	}

	protected static string StringFormat( string format, params object[] args ){
		gSB.Length = 0;
		return gSB.AppendFormat( format, args ).ToString();
	}

	private static uint GetCRC( byte[] buffer ){
		byte[] hash = crc.ComputeHash( buffer );
		// Packs the first four hash bytes, big-endian, into a uint.
		return ((uint)hash[0] << 24) | ((uint)hash[1] << 16) | ((uint)hash[2] << 8) | hash[3];
	}

	public static void DeleteAllBannerFile(){
		string dir = StringFormat( "{0}/{1}", FileUtility.AssetBundle.CachePath(), BANNER_DIR );
		if( Directory.Exists( dir ) ){
			Directory.Delete( dir, true );
		}
	}
}



//////////////////////////////////
///
///                    ジェネリクス版
///
//////////////////////////////////
public class DeployBanner<keyT> : DeployBanner
{
	private class CRCList : Dictionary<keyT, uint>
	{
		public CRCList() : base() {}

		public uint GetCRC( keyT key ){
			uint value;
			// Returns 0 when the key has no entry.
			return !TryGetValue( key, out value ) ? 0 : value;
		}
		public uint AddCRC( keyT key, string value ){
			uint crc;
			try {
				// Parses the string as hex, e.g. "1a2b" gives 6699.
				crc = Convert.ToUInt32( value, 16 );
			}
			catch( Exception ){
				// Unparsable text stores 0, which Banner treats as an unknown CRC.
				crc = 0;
			}
			this[ key ] = crc;
			return crc;
		}
	}
	private CRCList	crcList = new CRCList();

	private Dictionary<keyT, Banner>	items = new Dictionary<keyT, Banner>();

	public DeployBanner( string directoryName, Type deployType = Type.Entangle ) : base( directoryName, deployType ) {}

	public Texture2D this[ keyT key ]
	{
		get { return GetBanner( key ).GetImage(); }
	}

	public int Count
	{
		// Calls IsCache on every banner, which may read and decode files.
		get { return items.Count( v=>v.Value.IsCache() ); }
	}

	private Banner GetBanner( keyT key ){
		if( !items.ContainsKey( key ) ){
			// The file name comes from key.ToString(), so keys with equal strings share a file.
			items.Add( key, CreateItem( key.ToString() ) );
		}
		return items[ key ];
	}

	public bool IsCache( keyT key ){
		return GetBanner( key ).IsCache();
	}

	public bool IsCache( keyT key, string crc ){
		// Overwrites the stored CRC before the comparison.
		uint Crc = crcList.AddCRC( key, crc );
		Banner value = GetBanner( key );
		value.UpdateCRC( Crc );
		return value.IsCache();
	}

	public bool Any(){
		return items.Any( i=>i.Value.IsCache() );
	}

	public Texture2D First(){
		// LINQ First throws InvalidOperationException when no banner is cached.
		return items.First( i=>i.Value.IsCache() ).Value.GetImage();
	}

	public void Register( keyT key, byte[] bytes ){
		GetBanner( key ).Register( bytes );
	}

	public bool Free( keyT key ){
		if( !items.ContainsKey( key ) ){
			return false;
		}
		// Releases the texture before dropping the entry.
		items[ key ].Free();
		return items.Remove( key );
	}

	public void Free(){
		foreach( Banner v in items.Values ){
			v.Free();
		}
		items.Clear();
	}
}

} /* Utilityネームスペース */
