/*
 * Pairs a lookup key with a display name and a description; ToString shows the name, while sorting
 * compares keys.
 */
using System;

namespace Ralratix.AcctAddIn {
	struct KeyValuePair : IComparable {
		public string Key;				// 项目键值
		public string Value;			// 项目名称
		public string Description;		// 项目描述


		/// <summary>
		/// Uses the one value as both key and name, e.g. "A" gives Key "A" and Value "A".
		/// </summary>
		public KeyValuePair(string NewValue) {
			this.Key = NewValue;
			this.Value = NewValue;
			this.Description = "";
		}

		public KeyValuePair(string NewKey, string NewValue) {
			this.Key = NewKey;
			this.Value = NewValue;
			this.Description = "";
		}

		public KeyValuePair(string NewKey, string NewValue, string Desc) {
			this.Key = NewKey;
			this.Value = NewValue;
			this.Description = Desc;
		}

		public override string ToString() {
			return Value;
		}

		#region IComparable 成员

		/// <summary>
		/// Keys are compared with culture-aware string comparison; a non-KeyValuePair argument
		/// throws, and so does a null Key, as in a default instance.
		/// </summary>
		public int CompareTo(object obj) {
			if (obj is KeyValuePair) {
				return this.Key.CompareTo(((KeyValuePair)obj).Key);
			} else {
				throw new ArgumentException("Object is not a KeyValuePair");
			}
		}

		#endregion
	}
}
