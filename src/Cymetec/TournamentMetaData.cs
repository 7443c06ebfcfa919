/*
 * Plain data holder describing one tournament: identity, schedule, entry costs and rules, prize
 * amounts, the player's standings, buddy standings and free-form string metadata.
 */
using System.Collections.Generic;

namespace Cymetec
{
	public class TournamentMetaData
	{
        public string Id;
        public string Name;
        /// <summary>
        /// Start, End and LastEntry are kept as raw strings; nothing here parses them.
        /// </summary>
        public string Start;
        public string End;
		public string LastEntry;
        public TournamentType type;
        public int FirstEntryCost;
        public int ReentryCost;
        public bool HasFreeEntry;
        public bool IsReentry;
        public bool AllowMultipleEntries;
        public int GrandPrize;
        public int PlacePrize;
        public int HonorableMentionPrize;
        public bool ShowTakeOver;
        public int PromoId;
        public TournamentStanding Standings;
        public TournamentBuddyStanding BuddiesStandings;
        public Dictionary<string,string> Metadata;

		public TournamentMetaData()
        {
            Id = string.Empty;
            Name = string.Empty;
            Start = string.Empty;
            End = string.Empty;
			LastEntry = string.Empty;
            type = TournamentType.Unknown;
            FirstEntryCost = 0;
            ReentryCost = 0;
            HasFreeEntry = false;
            IsReentry = false;
            AllowMultipleEntries = false;
            GrandPrize = 0;
            PlacePrize = 0;
            HonorableMentionPrize = 0;
            ShowTakeOver = false;
            PromoId = 0;
            // Standings, BuddiesStandings and Metadata start null, so readers must check them
            // before use.
            Standings = null;
            BuddiesStandings = null;
            Metadata = null;
		}

	}
}
