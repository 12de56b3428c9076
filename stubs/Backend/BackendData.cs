// Replacement for the app's web API: its in-memory data, the seed and the computations.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace Backend
{
    public class User
    {
        public int ID { get; set; }
        public int TeamID { get; set; }
        public string Email { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public DateTime? Birthday { get; set; }
        public string Telephone { get; set; }
        public bool NotifyPhysio { get; set; }
        public bool HasAvatar { get; set; }
        public bool Conditions { get; set; }
        public string Type { get; set; }
        public float? Rpe { get; set; }
        public List<Injury> Injuries { get; set; } = new List<Injury>();
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string Password { get; set; }
        [JsonIgnore]
        public byte[] Avatar { get; set; }
    }

    public class Club
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public User PhysioPractice { get; set; }
    }

    public class Team
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int ClubID { get; set; }
        public List<TrainingDay> Days { get; set; } = new List<TrainingDay>();
    }

    public class TrainingDay
    {
        public int ID { get; set; }
        public int TeamID { get; set; }
        public string Day { get; set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
    }

    public class Injury
    {
        public int ID { get; set; }
        public DateTime Begin { get; set; }
        public DateTime? End { get; set; }
        public bool CanPlay { get; set; }
        public string Description { get; set; }
        public int UserID { get; set; }
        public int? SendPhysio { get; set; }
    }

    public class RpeScore
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public int? TrainingdayID { get; set; }
        public DateTime Date { get; set; }
        public int Score { get; set; }
        public int Duration { get; set; }
        public string Description { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? DaysAgo { get; set; }
    }

    public class BackendToken
    {
        public int UserId;
        public DateTime Issued;
    }

    public class DateConverter : JsonConverter<DateTime>
    {
        public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return DateTime.Parse(reader.GetString(), CultureInfo.InvariantCulture);
        }

        public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
        }
    }

    public class BackendData
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
            Converters = { new DateConverter() }
        };

        private static readonly string[] DayNames = { "MA", "DI", "WO", "DO", "VR", "ZA", "ZO" };
        private readonly int TokenLifetimeSeconds;

        public List<Club> Clubs;
        public List<Team> Teams;
        public List<User> Users;
        public List<RpeScore> Scores;
        public Dictionary<int, string> Passwords;
        public Dictionary<string, BackendToken> Tokens;

        public BackendData(IConfiguration configuration)
        {
            TokenLifetimeSeconds = configuration.GetValue("TokenLifetimeSeconds", 3600);
        }

        public void Load()
        {
            var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            Clubs = seed["clubs"].Deserialize<List<Club>>(Json);
            Teams = seed["teams"].Deserialize<List<Team>>(Json);
            Users = seed["users"].Deserialize<List<User>>(Json);
            Scores = seed["scores"].Deserialize<List<RpeScore>>(Json);
            Passwords = Users.ToDictionary(u => u.ID, u => u.Password);
            Users.ForEach(u => u.Password = null);
            for (int i = 0; i < Scores.Count; i++)
            {
                var score = Scores[i];
                score.ID = i + 1;
                score.Date = DateTime.Today.AddDays(-score.DaysAgo.Value);
                score.DaysAgo = null;
                score.TrainingdayID = DayFor(Users.First(u => u.ID == score.UserID).TeamID, score.Date)?.ID;
            }
            Users.ForEach(u => u.Rpe = Monotony(u.ID));
            Tokens = new Dictionary<string, BackendToken>();
        }

        public User FindUser(string email)
        {
            return Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        public string Token(HttpRequest request)
        {
            return request.Headers.Authorization.ToString().Replace("Bearer ", "");
        }

        public string NewToken(int userId)
        {
            var token = Guid.NewGuid().ToString("N");
            Tokens[token] = new BackendToken { UserId = userId, Issued = DateTime.Now };
            return token;
        }

        /// <summary>
        /// Puts the token's user in the context's items, or returns the error
        /// </summary>
        public string Authenticate(HttpContext context)
        {
            if (!Tokens.TryGetValue(Token(context.Request), out var token))
            {
                return "token_invalid";
            }
            if ((DateTime.Now - token.Issued).TotalSeconds > TokenLifetimeSeconds)
            {
                return "token_expired";
            }
            context.Items["user"] = Users.First(u => u.ID == token.UserId);
            return null;
        }

        /// <summary>
        /// Sets the fields that register and update share
        /// </summary>
        public void Apply(User user, IFormCollection form)
        {
            user.Email = form["email"];
            user.Firstname = form["firstname"];
            user.Lastname = form["lastname"];
            user.Conditions = form["conditions"] == "1";
            user.TeamID = int.Parse(form["team_id"]);
            if (!string.IsNullOrEmpty(form["password"]))
            {
                Passwords[user.ID] = form["password"];
            }

            if (user.Type == "trainer")
            {
                var days = JsonSerializer.Deserialize<List<TrainingDay>>(form["trainingdays"].ToString(), Json);
                var next = Teams.SelectMany(t => t.Days).Select(d => d.ID).DefaultIfEmpty().Max();
                days.ForEach(d => { d.ID = ++next; d.TeamID = user.TeamID; });
                Teams.First(t => t.ID == user.TeamID).Days = days.OrderBy(d => Array.IndexOf(DayNames, d.Day)).ToList();
            }
            else
            {
                user.NotifyPhysio = form["notify_physio"] == "1";
                user.Birthday = string.IsNullOrEmpty(form["birthday"]) ? null : DateTime.ParseExact(form["birthday"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                user.Telephone = form["telephone"];
            }
        }

        public Club ClubOf(User user)
        {
            return Clubs.FirstOrDefault(c => c.ID == Teams.FirstOrDefault(t => t.ID == user.TeamID)?.ClubID);
        }

        public JsonNode ClubNode(Club club)
        {
            if (club == null)
            {
                return null;
            }
            var node = JsonSerializer.SerializeToNode(club, Json);
            node["teams"] = new JsonArray(Teams.Where(t => t.ClubID == club.ID).Select(t =>
            {
                var team = JsonSerializer.SerializeToNode(t, Json);
                team["trainer"] = JsonSerializer.SerializeToNode(Users.Where(u => u.Type == "trainer" && u.TeamID == t.ID).ToList(), Json);
                return team;
            }).ToArray());
            return node;
        }

        public JsonNode WithLastTraining(User user, RpeScore score)
        {
            var node = JsonSerializer.SerializeToNode(user, Json);
            node["last_training"] = JsonSerializer.SerializeToNode(score, Json);
            return node;
        }

        public TrainingDay DayFor(int teamId, DateTime date)
        {
            return Teams.FirstOrDefault(t => t.ID == teamId)?.Days.FirstOrDefault(d => d.Day == DayNames[((int)date.DayOfWeek + 6) % 7]);
        }

        public List<User> Players(int teamId)
        {
            return Users.Where(u => u.Type == "player" && u.TeamID == teamId).ToList();
        }

        public List<RpeScore> ScoresOf(int userId)
        {
            return Scores.Where(s => s.UserID == userId).OrderByDescending(s => s.Date).ToList();
        }

        public List<RpeScore> TeamScores(int teamId)
        {
            var players = Players(teamId);
            return Scores.Where(s => players.Any(p => p.ID == s.UserID)).ToList();
        }

        /// <summary>
        /// Training monotony over the last 7 days: mean daily load / standard deviation
        /// </summary>
        public float? Monotony(int userId)
        {
            var scores = Scores.Where(s => s.UserID == userId && s.Date > DateTime.Today.AddDays(-7) && s.Date <= DateTime.Today).ToList();
            var loads = Enumerable.Range(0, 7).Select(i => (double)scores.Where(s => s.Date == DateTime.Today.AddDays(-i)).Sum(s => s.Score * s.Duration)).ToList();
            var mean = loads.Average();
            var deviation = Math.Sqrt(loads.Average(l => (l - mean) * (l - mean)));
            return scores.Count < 2 || deviation == 0 ? null : (float)(mean / deviation);
        }

        /// <summary>
        /// Day stress (mean load of the players who scored) per ISO week, the last four weeks with scores
        /// </summary>
        public List<object> Stress(IEnumerable<RpeScore> scores, int teamId)
        {
            var weeks = scores.GroupBy(s => s.Date).OrderBy(g => g.Key)
                .Select(g => new { date = g.Key, players = g.Count(), stress = (float)g.Average(s => s.Score * s.Duration), trainingday_id = DayFor(teamId, g.Key)?.ID ?? 0 })
                .GroupBy(d => ISOWeek.GetYear(d.date) * 100 + ISOWeek.GetWeekOfYear(d.date)).TakeLast(4);
            var result = new List<object>();
            float previous = 0;
            foreach (var week in weeks)
            {
                var average = week.Average(d => d.stress);
                result.Add(new { week = week.Key % 100, average, increase = previous == 0 ? 0 : (average - previous) / previous * 100, days = week.ToList() });
                previous = average;
            }
            return result;
        }
    }
}
