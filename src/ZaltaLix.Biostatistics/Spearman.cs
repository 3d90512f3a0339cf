namespace ZaltaLix.Biostatistics {
	/// <summary>
	/// This class is used for computation by the SpearmanRankSumGroupsCollection
	/// class only.  It is just a "private" class and is not meant
	/// to be used by the public, hense the keyword " internal". Its
	/// purpose is to hold the data and ranks associated with each
	/// number.
	/// </summary>
	internal class Spearman {
		/// <summary>
		/// Rank stays 0 until the collection assigns it.
		/// </summary>
		decimal decData, decRank;

		/// <summary>
		/// Populates the private data field.
		/// </summary>
		/// <param name="decNumber">Number</param>
		public Spearman(decimal decNumber) {
			decData = decNumber;
		}

		/// <summary>
		/// Holds one raw observation; it is set by the constructor and only read afterwards.
		/// </summary>
		public decimal Data {
			get {
				return decData;
			}
			set {
				decData = value;
			}
		}

		/// <summary>
		/// This can be fractional (e.g. 2.5) when values are tied.
		/// </summary>
		public decimal Rank {
			get {
				return decRank;
			}
			set {
				decRank = value;
			}
		}
	}
}
