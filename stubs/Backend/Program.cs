// Replacement for the app's web API: an in-memory ASP.NET Core minimal API, seeded from seed.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Mail;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Backend
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.AddSingleton<BackendData>();
            var app = builder.Build();
            var data = app.Services.GetRequiredService<BackendData>();
            data.Load();

            var api = app.MapGroup("/api");
            var auth = api.MapGroup("").AddEndpointFilter(async (context, next) =>
            {
                var error = data.Authenticate(context.HttpContext);
                return error == null ? await next(context) : Fail(error);
            });

            api.MapPost("login", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                var user = data.FindUser(form["email"]);
                if (user == null || data.Passwords[user.ID] != form["password"])
                {
                    return Fail("Invalid credentials");
                }
                return Ok(new() { ["user"] = user, ["token"] = data.NewToken(user.ID), ["club"] = data.ClubNode(data.ClubOf(user)) });
            });
            api.MapPost("forgot-password", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (!MailAddress.TryCreate(form["email"], out _))
                {
                    return Fail("Invalid e-mail address");
                }
                var user = data.FindUser(form["email"]);
                if (user != null)
                {
                    Console.WriteLine($"Mail to {user.Email}: set a new password at {request.Scheme}://{request.Host}/reset-password?code={Guid.NewGuid():N}");
                }
                return Ok(new());
            });
            api.MapPost("register", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (data.FindUser(form["email"]) != null)
                {
                    return Fail("User already exists");
                }
                var user = new User { ID = data.Users.Max(u => u.ID) + 1, Type = form["type"] };
                data.Users.Add(user);
                data.Apply(user, form);
                return Ok(new() { ["user"] = user, ["token"] = data.NewToken(user.ID), ["club"] = data.ClubNode(data.ClubOf(user)) });
            });
            api.MapPost("refresh", (HttpRequest request) =>
            {
                if (!data.Tokens.Remove(data.Token(request), out var old))
                {
                    return Fail("token_invalid");
                }
                return Ok(new() { ["token"] = data.NewToken(old.UserId) });
            });
            api.MapGet("clubs", () => Ok(new() { ["clubs"] = data.Clubs.Select(data.ClubNode).ToList() }));

            auth.MapGet("user/info", (HttpContext context) => UserReply(data, Me(context)));
            auth.MapPost("user/update", async (HttpContext context) =>
            {
                data.Apply(Me(context), await context.Request.ReadFormAsync());
                return UserReply(data, Me(context));
            });
            auth.MapPost("user/update/conditions", async (HttpContext context) =>
            {
                Me(context).Conditions = (await context.Request.ReadFormAsync())["conditions"] == "1";
                return Ok(new());
            });
            auth.MapPost("user/avatar", async (HttpContext context) =>
            {
                var file = (await context.Request.ReadFormAsync()).Files["avatar"];
                if (file == null)
                {
                    return Fail("No avatar");
                }
                using var stream = new MemoryStream();
                await file.CopyToAsync(stream);
                Me(context).Avatar = stream.ToArray();
                Me(context).HasAvatar = true;
                return Ok(new());
            });
            auth.MapGet("user/avatar", (HttpContext context) => Avatar(Me(context)));
            auth.MapGet("user/{id:int}/avatar", (int id) => Avatar(data.Users.FirstOrDefault(u => u.ID == id)));

            auth.MapPost("user/injury/report", async (HttpContext context) =>
            {
                var user = Me(context);
                var form = await context.Request.ReadFormAsync();
                if (user.Injuries.Any(i => i.End == null))
                {
                    return Fail("This user already has an open injury");
                }
                var injury = new Injury
                {
                    ID = data.Users.SelectMany(u => u.Injuries).Select(i => i.ID).DefaultIfEmpty().Max() + 1,
                    Begin = DateTime.Now,
                    CanPlay = form["can_play"] == "1",
                    Description = form["description"],
                    UserID = user.ID,
                    SendPhysio = user.NotifyPhysio ? data.ClubOf(user)?.PhysioPractice?.ID : null
                };
                user.Injuries.Add(injury);
                return Ok(new() { ["injury"] = injury });
            });
            auth.MapPost("user/injury/end", (HttpContext context) =>
            {
                var injury = Me(context).Injuries.FirstOrDefault(i => i.End == null);
                if (injury == null)
                {
                    return Fail("This user has no open injury");
                }
                injury.End = DateTime.Now;
                return Ok(new() { ["injury"] = injury });
            });

            auth.MapGet("user/rpe/all", (HttpContext context) => Ok(new() { ["scores"] = data.ScoresOf(Me(context).ID) }));
            auth.MapPost("user/rpe/edit", async (HttpContext context) =>
            {
                var user = Me(context);
                var form = await context.Request.ReadFormAsync();
                var day = DateTime.ParseExact(form["day"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                var score = data.Scores.FirstOrDefault(s => s.UserID == user.ID && s.Date == day);
                if (score == null)
                {
                    score = new RpeScore { ID = data.Scores.Select(s => s.ID).DefaultIfEmpty().Max() + 1, UserID = user.ID, Date = day, TrainingdayID = data.DayFor(user.TeamID, day)?.ID };
                    data.Scores.Add(score);
                }
                score.Score = int.Parse(form["score"]);
                score.Duration = int.Parse(form["duration"]);
                score.Description = form["description"];
                user.Rpe = data.Monotony(user.ID);
                var reply = new Dictionary<string, object> { ["score"] = score, ["give-advice"] = user.Rpe != null };
                if (user.Rpe != null)
                {
                    reply["rpe"] = user.Rpe;
                }
                return Ok(reply);
            });
            auth.MapGet("user/rpe/player-stress", (HttpContext context) => Ok(new() { ["stress"] = data.Stress(data.ScoresOf(Me(context).ID), Me(context).TeamID) }));
            auth.MapGet("user/rpe/team-stress", (HttpContext context) => Ok(new() { ["stress"] = data.Stress(data.TeamScores(Me(context).TeamID), Me(context).TeamID) }));
            auth.MapGet("user/rpe/trainer/all", (HttpContext context) =>
                Ok(new() { ["scores"] = data.Players(Me(context).TeamID).Select(p => data.WithLastTraining(p, data.ScoresOf(p.ID).FirstOrDefault())).ToList() }));
            auth.MapGet("user/rpe/trainer/all/{id:int}", (int id) => Ok(new() { ["scores"] = data.ScoresOf(id) }));
            auth.MapGet("user/rpe/trainer/last-match", (HttpContext context) =>
            {
                var players = data.Players(Me(context).TeamID);
                var last = data.TeamScores(Me(context).TeamID).Select(s => s.Date).DefaultIfEmpty().Max();
                return Ok(new() { ["scores"] = players.Select(p => data.WithLastTraining(p, data.Scores.FirstOrDefault(s => s.UserID == p.ID && s.Date == last))).ToList() });
            });

            return app;
        }

        private static User Me(HttpContext context)
        {
            return (User)context.Items["user"];
        }

        private static IResult Ok(Dictionary<string, object> reply)
        {
            reply["success"] = true;
            return Results.Json(reply, BackendData.Json);
        }

        private static IResult Fail(string error)
        {
            return Results.Json(new Dictionary<string, object> { ["success"] = false, ["error"] = error }, BackendData.Json);
        }

        private static IResult UserReply(BackendData data, User user)
        {
            return Ok(new() { ["user"] = user, ["club"] = data.ClubNode(data.ClubOf(user)) });
        }

        private static IResult Avatar(User user)
        {
            return user?.Avatar == null ? Fail("No avatar") : Results.Bytes(user.Avatar, "image/jpeg");
        }
    }
}
