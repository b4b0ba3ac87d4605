/*
 * Decodes a large nested "result" object into typed views. The outer class covers the shared
 * envelope keys. ResultType spreads the result across several kinds of values: maps of wrapped
 * objects (units, tanks, decks, quest_list), maps of plain numbers or strings, single wrapped
 * objects (profile, resources, max_resources), and plain numbers. Keys with a has-method can be
 * told apart from their defaults. The rest (active_deck_id, profile, unit_collections,
 * unit_collection_list, account_type) cannot, beyond Profile returning null.
 */
#pragma warning disable 108	// Keyword 'hoge' hides inherited wmember 'fuga'
#pragma warning disable 114	// different return type
#pragma warning disable 219	// variable assigned but not used

using System.Collections.Generic;

namespace WebApi.Decoder.User
{
	//-----------------------------
	// GetProfile
	//
	public sealed class GetProfile : JsonSchemaBakedClassGenerator.BakedBaseOuter<GetProfile>
	{
		public GetProfile(object json) : base(json) {}
		static GetProfile() {}

		public GetProfile.ResultType Result {
			// Returns null when the "result" value is null, so every ResultType member is out of
			// reach until that check passes.
			get { var __v = AsMapAny["result"]; return __v != null ? new GetProfile.ResultType(__v) : null; }
		}

		public double ResultCode {
			get { return asMapNumber ("result_code", 0); }
		}

		public double ErrorCode {
			get { return asMapNumber ("error_code", 0); }
		}
		public bool hasErrorCode() { return hasProperty("error_code"); }

		public double ServerTime {
			get { return asMapNumber ("server_time", 0); }
		}

		public string SessionId {
			get { return asMapString ("session_id", string.Empty); }
		}
		public bool hasSessionId() { return hasProperty("session_id"); }

		public double ExpireAt {
			get { return asMapNumber ("expire_at", 0); }
		}
		public bool hasExpireAt() { return hasProperty("expire_at"); }


		// Child Classes...
		//---------------------------
		// ResultType
		//
		public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
		{
			public ResultType(object json) : base(json) {}

			public System.Collections.Generic.Dictionary<string, CommonUnitType> Units {
				get {
					// This is the same pattern as Tanks, Decks and QuestList. A fresh dictionary
					// is filled on each read, and a null entry value is stored as null rather than
					// dropped. Dictionary.Add throws if the source yields the same key twice.
					var __d = new System.Collections.Generic.Dictionary<string, CommonUnitType>();
					foreach (var __p in asMapMapAny ("units")) __d.Add (__p.Key, __p.Value != null ? new CommonUnitType(__p.Value) : null);
					return __d;
				}
			}
			public bool hasUnits() { return hasProperty("units"); }

			public System.Collections.Generic.Dictionary<string, CommonTankType> Tanks {
				get {
					var __d = new System.Collections.Generic.Dictionary<string, CommonTankType>();
					foreach (var __p in asMapMapAny ("tanks")) __d.Add (__p.Key, __p.Value != null ? new CommonTankType(__p.Value) : null);
					return __d;
				}
			}
			public bool hasTanks() { return hasProperty("tanks"); }

			public System.Collections.Generic.Dictionary<string, CommonDeckType> Decks {
				get {
					var __d = new System.Collections.Generic.Dictionary<string, CommonDeckType>();
					foreach (var __p in asMapMapAny ("decks")) __d.Add (__p.Key, __p.Value != null ? new CommonDeckType(__p.Value) : null);
					return __d;
				}
			}
			public bool hasDecks() { return hasProperty("decks"); }

			public System.Collections.Generic.Dictionary<string, double> Items {
				// Unlike the wrapped maps above, this getter returns what asMapMapNumber hands
				// back. No new dictionary is built here.
				get { return asMapMapNumber ("items"); }
			}
			public bool hasItems() { return hasProperty("items"); }

			/// <summary>
			/// There is no hasActiveDeckId, so a missing key and an id of 0 both read as 0.
			/// </summary>
			public double ActiveDeckId {
				get { return asMapNumber ("active_deck_id", 0); }
			}

			public CommonProfileType Profile {
				// There is no hasProfile. A null return is the only sign that the value is absent
				// or null.
				get { var __v = AsMapAny["profile"]; return __v != null ? new CommonProfileType(__v) : null; }
			}

			public CommonResourceType Resources {
				get { var __v = AsMapAny["resources"]; return __v != null ? new CommonResourceType(__v) : null; }
			}
			public bool hasResources() { return hasProperty("resources"); }

			public CommonMaxResourceType MaxResources {
				get { var __v = AsMapAny["max_resources"]; return __v != null ? new CommonMaxResourceType(__v) : null; }
			}
			public bool hasMaxResources() { return hasProperty("max_resources"); }

			public System.Collections.Generic.Dictionary<string, CommonQuestStatusType> QuestList {
				get {
					var __d = new System.Collections.Generic.Dictionary<string, CommonQuestStatusType>();
					foreach (var __p in asMapMapAny ("quest_list")) __d.Add (__p.Key, __p.Value != null ? new CommonQuestStatusType(__p.Value) : null);
					return __d;
				}
			}
			public bool hasQuestList() { return hasProperty("quest_list"); }

			/// <summary>
			/// Its values are strings, while UnitCollectionList under a different key holds
			/// numbers. The two maps are read independently.
			/// </summary>
			public System.Collections.Generic.Dictionary<string, string> UnitCollections {
				get { return asMapMapString ("unit_collections"); }
			}

			public System.Collections.Generic.Dictionary<string, double> UnitCollectionList {
				get { return asMapMapNumber ("unit_collection_list"); }
			}

			public double ReviewMode {
				get { return asMapNumber ("review_mode", 0); }
			}
			/// <summary>
			/// ReviewMode defaults to 0, so this method is needed to tell an absent key from an
			/// explicit 0.
			/// </summary>
			public bool hasReviewMode() { return hasProperty("review_mode"); }

			public double AccountType {
				get { return asMapNumber ("account_type", 0); }
			}
		}
	}
}
