/*
 * Typed GameSparks request builders and response wrappers for the "postHighScore" event and the
 * "classicLeaderboard" leaderboard. Each request constructor passes the request type name to the
 * base class and writes the fixed key into the inherited `request` object. Setters then add more
 * fields to that same object and return `this`, so calls chain. When a response arrives,
 * `BuildResponse` wraps the raw object in a typed response. The leaderboard response classes
 * expose the "data", "first" and "last" lists as enumerables of entries that add a `score`
 * property.
 */
using System.Collections.Generic;

namespace GameSparks.Api.Requests{
	
	/// <summary>
	/// Builds a "LogEventRequest" whose eventKey is always "postHighScore"; the only extra field it
	/// can carry is "score".
	/// </summary>
	public class LogEventRequest_postHighScore : GameSparks.Core.GSTypedRequest<LogEventRequest_postHighScore,GameSparks.Api.Responses.LogEventResponse>
	{
		public LogEventRequest_postHighScore() : base("LogEventRequest")
		{
			// The event key is written in the constructor, so every instance has it before any
			// setter runs.
			request.AddString("eventKey", "postHighScore");
		}
		
		/// <summary>
		/// The raw object is cast to GSData before wrapping, unlike the leaderboard requests below,
		/// which pass it straight to their response constructors.
		/// </summary>
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogEventResponse((GameSparks.Core.GSData)response);
		}
		
		/// <summary>
		/// For example, `new LogEventRequest_postHighScore().Set_score(1200)` gives a request with
		/// eventKey "postHighScore" and score 1200, and returns the same instance for further
		/// chaining.
		/// </summary>
		public LogEventRequest_postHighScore Set_score(long value)
		{
			request.AddNumber("score", value);
			return this;
		}
	}

	/// <summary>
	/// Sends the same "postHighScore" event key and "score" field as above, but as a
	/// "LogChallengeEventRequest" that can also name a challenge instance.
	/// </summary>
	public class LogChallengeEventRequest_postHighScore : GameSparks.Core.GSTypedRequest<LogChallengeEventRequest_postHighScore,GameSparks.Api.Responses.LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_postHighScore() : base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "postHighScore");
		}
		
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LogChallengeEventResponse((GameSparks.Core.GSData)response);
		}
		
		/// <summary>
		/// The id is stored as a string under "challengeInstanceId" exactly as given; no check is
		/// made here.
		/// </summary>
		public LogChallengeEventRequest_postHighScore SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_postHighScore Set_score(long value)
		{
			request.AddNumber("score", value);
			return this;
		}
	}

	/// <summary>
	/// Builds a "LeaderboardDataRequest" with the leaderboard short code fixed to
	/// "classicLeaderboard"; the setters add optional fields that shape which entries come back.
	/// </summary>
	public class LeaderboardDataRequest_classicLeaderboard : GameSparks.Core.GSTypedRequest<LeaderboardDataRequest_classicLeaderboard,GameSparks.Api.Responses.LeaderboardDataResponse_classicLeaderboard>
	{
		public LeaderboardDataRequest_classicLeaderboard() : base("LeaderboardDataRequest")
		{
			request.AddString("leaderboardShortCode", "classicLeaderboard");
		}
		
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.LeaderboardDataResponse_classicLeaderboard(response);
		}
		
		public LeaderboardDataRequest_classicLeaderboard SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LeaderboardDataRequest_classicLeaderboard SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		/// <summary>
		/// The list is handed to AddStringList as given; this method does not filter or copy it.
		/// </summary>
		public LeaderboardDataRequest_classicLeaderboard SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		public LeaderboardDataRequest_classicLeaderboard SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public LeaderboardDataRequest_classicLeaderboard SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		public LeaderboardDataRequest_classicLeaderboard SetOffset(long offset)
		{
			request.AddNumber("offset", offset);
			return this;
		}
		
		public LeaderboardDataRequest_classicLeaderboard SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		
		public LeaderboardDataRequest_classicLeaderboard SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public LeaderboardDataRequest_classicLeaderboard SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}

	/// <summary>
	/// Builds an "AroundMeLeaderboardRequest" for the same fixed leaderboard, with the same setters
	/// as the data request except challengeInstanceId and offset.
	/// </summary>
	public class AroundMeLeaderboardRequest_classicLeaderboard : GameSparks.Core.GSTypedRequest<AroundMeLeaderboardRequest_classicLeaderboard,GameSparks.Api.Responses.AroundMeLeaderboardResponse_classicLeaderboard>
	{
		public AroundMeLeaderboardRequest_classicLeaderboard() : base("AroundMeLeaderboardRequest")
		{
			request.AddString("leaderboardShortCode", "classicLeaderboard");
		}
		
		protected override GameSparks.Core.GSTypedResponse BuildResponse(GameSparks.Core.GSObject response)
		{
			return new GameSparks.Api.Responses.AroundMeLeaderboardResponse_classicLeaderboard(response);
		}
		
		public AroundMeLeaderboardRequest_classicLeaderboard SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
		
		public AroundMeLeaderboardRequest_classicLeaderboard SetFriendIds(List<string> friendIds)
		{
			request.AddStringList("friendIds", friendIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_classicLeaderboard SetIncludeFirst(long includeFirst)
		{
			request.AddNumber("includeFirst", includeFirst);
			return this;
		}
		
		public AroundMeLeaderboardRequest_classicLeaderboard SetIncludeLast(long includeLast)
		{
			request.AddNumber("includeLast", includeLast);
			return this;
		}
		
		public AroundMeLeaderboardRequest_classicLeaderboard SetSocial(bool social)
		{
			request.AddBoolean("social", social);
			return this;
		}
		
		public AroundMeLeaderboardRequest_classicLeaderboard SetTeamIds(List<string> teamIds)
		{
			request.AddStringList("teamIds", teamIds);
			return this;
		}
		
		public AroundMeLeaderboardRequest_classicLeaderboard SetTeamTypes(List<string> teamTypes)
		{
			request.AddStringList("teamTypes", teamTypes);
			return this;
		}
	}
}

namespace GameSparks.Api.Responses{
	/// <summary>
	/// One leaderboard row: the base class supplies the common row fields, and this class adds the
	/// leaderboard-specific score.
	/// </summary>
	public class _LeaderboardEntry_classicLeaderboard : LeaderboardDataResponse._LeaderboardData
	{
		public _LeaderboardEntry_classicLeaderboard (GameSparks.Core.GSData data) : base(data){}
		
		/// <summary>
		/// Read from the wrapped data under "score" on every access; nothing is cached.
		/// </summary>
		public long? score{
			get{return response.GetNumber("score");}
		}
	}

	
	/// <summary>
	/// Typed view of a leaderboard data response whose rows are exposed as
	/// `_LeaderboardEntry_classicLeaderboard` rather than the base row type.
	/// </summary>
	public class LeaderboardDataResponse_classicLeaderboard : LeaderboardDataResponse
	{
		public LeaderboardDataResponse_classicLeaderboard (GameSparks.Core.GSData data) : base(data){}
		public GameSparks.Core.GSEnumerable<_LeaderboardEntry_classicLeaderboard> Data_classicLeaderboard {
			get {
				// Each get builds a new enumerable over the "data" object list, and the lambda
				// wraps each element in a new entry. Reading the property twice therefore yields
				// separate wrapper objects over the same data.
				return new GameSparks.Core.GSEnumerable<_LeaderboardEntry_classicLeaderboard>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_classicLeaderboard(data); });
			}
		}
		
		public GameSparks.Core.GSEnumerable<_LeaderboardEntry_classicLeaderboard> First_classicLeaderboard {
			get {
				// Same wrapping as above, applied to the "first" list of the response.
				return new GameSparks.Core.GSEnumerable<_LeaderboardEntry_classicLeaderboard>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_classicLeaderboard(data); });
			}
		}
		
		public GameSparks.Core.GSEnumerable<_LeaderboardEntry_classicLeaderboard> Last_classicLeaderboard {
			get {
				// Same wrapping as above, applied to the "last" list of the response.
				return new GameSparks.Core.GSEnumerable<_LeaderboardEntry_classicLeaderboard>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_classicLeaderboard(data); });
			}
		}
	}

	
	/// <summary>
	/// The around-me counterpart: the same three typed lists over the same "data", "first" and
	/// "last" keys, on top of the base around-me response.
	/// </summary>
	public class AroundMeLeaderboardResponse_classicLeaderboard : AroundMeLeaderboardResponse
	{
		public AroundMeLeaderboardResponse_classicLeaderboard (GameSparks.Core.GSData data) : base(data){}
		public GameSparks.Core.GSEnumerable<_LeaderboardEntry_classicLeaderboard> Data_classicLeaderboard {
			get {
				// A new enumerable and new entry wrappers are created on every access, as in the
				// data response.
				return new GameSparks.Core.GSEnumerable<_LeaderboardEntry_classicLeaderboard>(response.GetObjectList("data"), (data) => { return new _LeaderboardEntry_classicLeaderboard(data); });
			}
		}
		
		public GameSparks.Core.GSEnumerable<_LeaderboardEntry_classicLeaderboard> First_classicLeaderboard {
			get {
				return new GameSparks.Core.GSEnumerable<_LeaderboardEntry_classicLeaderboard>(response.GetObjectList("first"), (data) => { return new _LeaderboardEntry_classicLeaderboard(data); });
			}
		}
		
		public GameSparks.Core.GSEnumerable<_LeaderboardEntry_classicLeaderboard> Last_classicLeaderboard {
			get {
				return new GameSparks.Core.GSEnumerable<_LeaderboardEntry_classicLeaderboard>(response.GetObjectList("last"), (data) => { return new _LeaderboardEntry_classicLeaderboard(data); });
			}
		}
	}

}
