/*
 * Holds the serialized description of NGUI effects and turns a text asset into a lookup per asset
 * type. Each Data names the mask, blend and blur textures plus controller parameters, and a
 * TypeList groups entries under one AssetType. List.SetList decodes an asset's bytes to text,
 * parses the JSON into a TypeList and stores its entries, keyed by effect name, under that type.
 */
namespace MIROVIA.NGUI.Effect.Asset {
	using UnityEngine;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	[Serializable]
	public class Data {
		public string name   = string.Empty;
		public string mask   = string.Empty;
		public string blend1 = string.Empty;
		public string blend2 = string.Empty;
		public string blur 	 = string.Empty;
		public string blend3 = string.Empty;
		public NGUIEffectController.Parameter param = new NGUIEffectController.Parameter();
	}

	[Serializable]
	public class TypeList {
		public Import.AssetType type;
		public List<Data> list = new List<Data>();

		public TypeList() {
		}

		public TypeList(Import.AssetType type, IEnumerable<Data> list) {
			this.type = type;
			this.list.AddRange(list);
		}

		private List<Data> GetList() {
			return list;
		}

		public Dictionary<string, Data> ToDictionary() {
			// Keys are the entries' name fields; two entries with the same name make ToDictionary
			// throw ArgumentException.
			return GetList().ToDictionary(d => d.name);
		}
	}

	public class List : Import.TypeDictionary<Dictionary<string, Data>> {
		public void SetList(UnityEngine.Object asset) {
			var ta   = asset as TextAsset;
			var text = ObfuscatedText.Decode(ta.bytes);
			var data = text.JsonToObject<TypeList>();
			// Assigning through the indexer replaces, rather than merges, any earlier list stored
			// for the same type.
			this[data.type] = data.ToDictionary();
		}

		public bool TryGetList(Import.AssetType type, out Dictionary<string, Data> list) {
			return TryGetValue(type, out list);
		}
	}
}
