// Stand-in for the game's GameSparks backend: an in-process, in-memory server behind the client
// stand-in's Send. Facebook connect signs a player in under the name in the access token; the
// postHighScore event keeps each player's best score on the classic leaderboard and sends
// NewHighScoreMessage when it improves; the leaderboard request lists the entries by score. A
// request from a player who is not signed in, or sent while the server is offline, gets an error.
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Messages;

namespace GameSparks.Core
{
    public static class GSServer
    {
        /// <summary>
        /// When false the server can't be reached, and every request times out.
        /// </summary>
        public static bool Online { get; set; } = true;

        /// <summary>
        /// The signed-in player's name, or null.
        /// </summary>
        public static string Player { get; set; }

        /// <summary>
        /// Each player's best score on the classic leaderboard.
        /// </summary>
        public static Dictionary<string, long> Scores { get; } = new Dictionary<string, long>();

        internal static GSObject Handle(string requestType, GSData request)
        {
            if (!Online)
            {
                return Error("error", "timeout");
            }
            if (requestType == "FacebookConnectRequest")
            {
                string token = request.GetString("accessToken");
                if (string.IsNullOrEmpty(token))
                {
                    return Error("accessToken", "REQUIRED");
                }
                Player = token;
                return Reply("displayName", token);
            }
            if (Player == null)
            {
                return Error("authentication", "NOTAUTHORIZED");
            }
            if (requestType == "LogEventRequest" && request.GetString("eventKey") == "postHighScore")
            {
                PostHighScore(request.GetNumber("score") ?? 0);
                return Reply();
            }
            if (requestType == "LeaderboardDataRequest" && request.GetString("leaderboardShortCode") == "classicLeaderboard")
            {
                var entries = Scores.OrderByDescending(p => p.Value).Take((int)(request.GetNumber("entryCount") ?? Scores.Count))
                    .Select(p => (GSData)Reply("rank", Rank(p.Key), "userName", p.Key, "score", p.Value)).ToList();
                return Reply("data", entries);
            }
            return Error(requestType, "UNRECOGNISED");
        }

        private static void PostHighScore(long score)
        {
            bool listed = Scores.TryGetValue(Player, out long best);
            if (listed && score <= best)
            {
                return;
            }
            long from = listed ? Rank(Player) : 0;
            Scores[Player] = score;
            if (NewHighScoreMessage.Listener != null)
            {
                NewHighScoreMessage.Listener(new NewHighScoreMessage(Reply("rankDetails", Reply("globalFrom", from, "globalTo", Rank(Player)))));
            }
        }

        private static long Rank(string player)
        {
            return 1 + Scores.Count(p => p.Value > Scores[player]);
        }

        private static GSObject Error(string name, string reason)
        {
            return Reply("error", Reply(name, reason));
        }

        /// <summary>
        /// Data from name and value pairs.
        /// </summary>
        private static GSObject Reply(params object[] pairs)
        {
            var data = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                data[(string)pairs[i]] = pairs[i + 1];
            }
            return new GSObject(data);
        }
    }
}
