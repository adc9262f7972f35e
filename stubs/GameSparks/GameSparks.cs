// Stand-in for the GameSparks client SDK: the data, request and response types that the game's
// scripts and the generated requests in src/GameSparks use. Send hands a request to the in-process
// server stand-in (Server.cs) and calls back with its reply.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using GameSparks.Core;

namespace GameSparks.Core
{
    /// <summary>
    /// Named values: strings, numbers, booleans, string lists, nested data and lists of data.
    /// </summary>
    public class GSData
    {
        public GSData() : this(new Dictionary<string, object>())
        {
        }

        public GSData(IDictionary<string, object> data)
        {
            BaseData = data;
        }

        public IDictionary<string, object> BaseData { get; private set; }

        public string JSON
        {
            get { return JsonSerializer.Serialize(Plain(this)); }
        }

        public string GetString(string name)
        {
            return Get(name) as string;
        }

        public long? GetNumber(string name)
        {
            return Get(name) as long?;
        }

        public GSData GetGSData(string name)
        {
            return Get(name) as GSData;
        }

        public List<GSData> GetObjectList(string name)
        {
            return Get(name) as List<GSData>;
        }

        private object Get(string name)
        {
            return BaseData.TryGetValue(name, out object value) ? value : null;
        }

        private static object Plain(object value)
        {
            if (value is GSData data)
            {
                return data.BaseData.ToDictionary(p => p.Key, p => Plain(p.Value));
            }
            return value is List<GSData> list ? list.Select(Plain).ToList() : value;
        }
    }

    public class GSObject : GSData
    {
        public GSObject(IDictionary<string, object> data) : base(data)
        {
        }
    }

    public class GSRequestData : GSData
    {
        public void AddString(string name, string value)
        {
            BaseData[name] = value;
        }

        public void AddNumber(string name, long value)
        {
            BaseData[name] = value;
        }

        public void AddBoolean(string name, bool value)
        {
            BaseData[name] = value;
        }

        public void AddStringList(string name, List<string> value)
        {
            BaseData[name] = value;
        }
    }

    /// <summary>
    /// A reply; it has errors when the server sent an "error" object.
    /// </summary>
    public class GSTypedResponse
    {
        protected GSData response;

        public GSTypedResponse(GSData data)
        {
            response = data;
        }

        public bool HasErrors
        {
            get { return Errors != null; }
        }

        public GSData Errors
        {
            get { return response.GetGSData("error"); }
        }

        public string JSONString
        {
            get { return response.JSON; }
        }
    }

    public abstract class GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse
    {
        private readonly string _requestType;
        protected GSRequestData request = new GSRequestData();

        protected GSTypedRequest(string requestType)
        {
            _requestType = requestType;
        }

        protected abstract GSTypedResponse BuildResponse(GSObject response);

        /// <summary>
        /// The callback runs before Send returns, with the in-process server's reply; the real SDK
        /// sends over the network and calls back later.
        /// </summary>
        public void Send(Action<TResponse> callback)
        {
            callback((TResponse)BuildResponse(GSServer.Handle(_requestType, request)));
        }
    }

    public class GSEnumerable<T> : IEnumerable<T>
    {
        private readonly List<GSData> _data;
        private readonly Func<GSData, T> _wrap;

        public GSEnumerable(List<GSData> data, Func<GSData, T> wrap)
        {
            _data = data ?? new List<GSData>();
            _wrap = wrap;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _data.Select(_wrap).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace GameSparks.Platforms
{
    public interface IGameSparksTimer
    {
    }
}

namespace GameSparks.Api.Requests
{
    public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, Responses.AuthenticationResponse>
    {
        public FacebookConnectRequest() : base("FacebookConnectRequest")
        {
        }

        protected override GSTypedResponse BuildResponse(GSObject response)
        {
            return new Responses.AuthenticationResponse(response);
        }

        public FacebookConnectRequest SetAccessToken(string accessToken)
        {
            request.AddString("accessToken", accessToken);
            return this;
        }
    }
}

namespace GameSparks.Api.Responses
{
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData data) : base(data)
        {
        }

        public string DisplayName
        {
            get { return response.GetString("displayName"); }
        }
    }

    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData data) : base(data)
        {
        }
    }

    public class LogChallengeEventResponse : GSTypedResponse
    {
        public LogChallengeEventResponse(GSData data) : base(data)
        {
        }
    }

    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData data) : base(data)
        {
        }

        public GSEnumerable<_LeaderboardData> Data
        {
            get { return new GSEnumerable<_LeaderboardData>(response.GetObjectList("data"), d => new _LeaderboardData(d)); }
        }

        /// <summary>
        /// One leaderboard entry.
        /// </summary>
        public class _LeaderboardData : GSTypedResponse
        {
            public _LeaderboardData(GSData data) : base(data)
            {
            }

            public long? Rank
            {
                get { return response.GetNumber("rank"); }
            }

            public string UserName
            {
                get { return response.GetString("userName"); }
            }

            public long? GetNumberValue(string name)
            {
                return response.GetNumber(name);
            }
        }
    }

    public class AroundMeLeaderboardResponse : GSTypedResponse
    {
        public AroundMeLeaderboardResponse(GSData data) : base(data)
        {
        }
    }
}

namespace GameSparks.Api.Messages
{
    /// <summary>
    /// Sent by the server when a player's score moves them up the leaderboard.
    /// </summary>
    public class NewHighScoreMessage : GSTypedResponse
    {
        public NewHighScoreMessage(GSData data) : base(data)
        {
        }

        public static Action<NewHighScoreMessage> Listener { get; set; }

        public _LeaderboardRankDetails RankDetails
        {
            get { return new _LeaderboardRankDetails(response.GetGSData("rankDetails")); }
        }

        public class _LeaderboardRankDetails : GSTypedResponse
        {
            public _LeaderboardRankDetails(GSData data) : base(data)
            {
            }

            public long? GlobalFrom
            {
                get { return response.GetNumber("globalFrom"); }
            }

            public long? GlobalTo
            {
                get { return response.GetNumber("globalTo"); }
            }
        }
    }
}
