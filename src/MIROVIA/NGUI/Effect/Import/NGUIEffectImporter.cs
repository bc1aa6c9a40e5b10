/*
 * Describes where NGUI effect resources live in the asset bundle tree and whether each kind is
 * loaded from a packed bundle. Each private Import subclass supplies a folder under NGUIEffect and
 * a file suffix. The data-list and blend importers are shared single instances, while the static
 * constructor builds one mask importer for each registered asset type. Callers reach these only as
 * ImportAdaptor through the Get methods, and TryGetPathToAssetType maps a data-list file path back
 * to its AssetType.
 */
namespace MIROVIA.NGUI.Effect.Import {
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System;
	using System.Text.RegularExpressions;

	public static class Define {
		public static class Enum {
			/// <summary>
			/// Counts the enum's names; this is the initial capacity of every TypeDictionary, so it
			/// can hold one slot per asset type.
			/// </summary>
			public static readonly int ASSET_TYPE_LENGTH = System.Enum.GetNames(typeof(AssetType)).Length;
		}
	}

	/// <summary>
	/// Compares asset types by value and hashes them by their underlying integer; it is passed
	/// explicitly to each dictionary keyed by AssetType.
	/// </summary>
	public class AssetTypeHash : IEqualityComparer<AssetType> {
		public bool Equals(AssetType x, AssetType y) {
			return x == y;
		}

		public int GetHashCode(AssetType obj) {
			return (int)obj;
		}
	}

	public class TypeDictionary<T> : Dictionary<AssetType, T> {
		public TypeDictionary() : base(Define.Enum.ASSET_TYPE_LENGTH, new AssetTypeHash()) {
		}
	}

	public static class NGUIEffectImporter {
		public const string ASSET_NAME = "NGUIEffect";

		private abstract class Import : ImportAdaptor {
			protected bool packing = true;

			public string GetBundleDir() {
				// For example, the Blend importer yields NGUIEffect/BlendImage.
				return string.Format("{0}/{1}", ASSET_NAME, localDir);
			}

			protected abstract string localDir { get; }

			public abstract string bundleSuffix { get; }

			public bool IsPacking {
				get {
					return packing;
				}
			}
		}

		private class Asset : Import {
			public Asset() {
				packing = false;
			}

			protected override string localDir {
				get { return "DataList"; }
			}

			public override string bundleSuffix {
				get { return ".bytes"; }
			}
		}

		private class Blend : Import {
			protected override string localDir {
				get { return "BlendImage"; }
			}

			public override string bundleSuffix {
				get { return "_ne_blend.png"; }
			}
		}

		private class Mask : Import {
			private AssetType type;
			private string dir;

			public Mask(AssetType type, bool packing) {
				this.type = type;
				// Card gives MaskImage/CardEffect, so each type reads its masks from its own
				// folder.
				this.dir  = string.Format("MaskImage/{0}Effect", type);
				this.packing = packing;
			}

			protected override string localDir {
				get { return dir; }
			}

			public override string bundleSuffix {
				get { return "_ne_mask.png"; }
			}
		}

		private class Contains {
			public AssetType type;
			public Mask mask;

			public Contains(AssetType type, bool packing) {
				this.type = type;
				this.mask = new Mask(type, packing);
			}
		}

		private static Asset asset = new Asset();
		private static Blend blend = new Blend();
		private static Dictionary<AssetType, Contains> loaderTypes;

		static NGUIEffectImporter() {
			var l = new List<Contains>();
			// Card masks load as individual files, while Icon and UX masks load from packed
			// bundles; GetMaskImport knows only these three types and throws KeyNotFoundException
			// for any other.
			l.Add(new Contains(AssetType.Card, false));
			l.Add(new Contains(AssetType.Icon, true));
			l.Add(new Contains(AssetType.UX, true));

			loaderTypes = l.ToDictionary(c => c.type, new AssetTypeHash());
		}

		public static bool TryGetPathToAssetType(string path, out AssetType result) {
			result = AssetType.Card;

			// Only paths that contain the data-list folder NGUIEffect/DataList, in any letter
			// case, qualify; result stays Card whenever false is returned.
			if (path.IndexOf(asset.GetBundleDir(), StringComparison.OrdinalIgnoreCase) < 0) {
				return false;
			}

			// Captures the text after the last underscore before a trailing .bytes, so
			// list_icon.bytes yields icon, which Enum.Parse matches case-insensitively to Icon; an
			// unknown name makes Parse throw and the method return false.
			var match = Regex.Matches(path, @"_([^_]*)\.bytes$", RegexOptions.IgnoreCase);
			if (match.Count == 0 || match[0].Groups.Count <= 1) {
				return false;
			}

			try {
				result = (AssetType)Enum.Parse(typeof(AssetType), match[0].Groups[1].Value, true);
				return true;
			} catch (Exception) {
				return false;
			}
		}

		public static ImportAdaptor GetAssetImport() {
			return asset;
		}
		public static ImportAdaptor GetBlendImport() {
			return blend;
		}
		public static ImportAdaptor GetMaskImport(AssetType type) {
			return loaderTypes[type].mask;
		}
	}
}
