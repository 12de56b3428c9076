/*
 * Defines the stored, JSON-mapped models: users, clubs, teams, training days, injuries, RPE scores
 * and notification markers. Relationship attributes let the SQLite extensions write and read clubs
 * with their teams, teams with their training days and trainers, and users with their injuries.
 * Properties marked Ignore exist only in memory or in JSON.
 */
using System;
using System.Collections.Generic;
using MijnSportpaspoort.Interfaces;
using MijnSportpaspoort.Store.Models;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace MijnSportpaspoort.Store.Models
{
	public class User : IModel, ICurrentUser
	{
		[JsonProperty("id"), PrimaryKey, AutoIncrement]
		public int ID { get; set; }

		[JsonProperty("team_id")]
		public int TeamID { get; set; }

		[JsonProperty("email")]
		public string Email { get; set; }

		/// <summary>
		/// Indexed for lookups. Update replies carry no token, so UserService copies the stored one
		/// forward.
		/// </summary>
		[JsonProperty("token"), Indexed]
		public string Token { get; set; }

		[JsonProperty("firstname")]
		public string Firstname { get; set; }

		[JsonProperty("lastname")]
		public string Lastname { get; set; }

		[JsonProperty("birthday")]
		public DateTime? Birthday { get; set; }

		[JsonProperty("telephone")]
		public string Telephone { get; set; }

		[JsonProperty("notify_physio")]
		public bool NotifyPhysio { get; set; }

		[JsonProperty("has_avatar")]
		public bool HasAvatar { get; set; }

		[JsonProperty("conditions")]
		public bool Conditions { get; set; }

		[JsonProperty("type")]
		public string Type { get; set; }

		[JsonProperty("rpe")]
		public float? Rpe { get; set; }

		/// <summary>
		/// Ignore keeps this out of the table, so it is only filled from JSON.
		/// </summary>
		[JsonProperty("last_training"), Ignore]
		public RpeScore LastTraining { get; set; }

		/// <summary>
		/// Plain concatenation, so a missing first name gives a leading space; ToString instead
		/// collapses double spaces.
		/// </summary>
		[Ignore]
		public string Fullname => Firstname + " " + Lastname;

		[JsonProperty("injuries"), OneToMany(CascadeOperations = CascadeOperation.All)]
		public List<Injury> Injuries { get; set; }

		[Ignore]
		public int Age
		{
			get
			{
				if (!Birthday.HasValue)
					return 0;

				// Starts one year short and adds it back once this year's birthday has been
				// reached. Example: born month 6 day 15, and today is month 6 day 14 of a year 24
				// later. That gives 24 - 1 = 23, and the day is not yet reached, so the age is 23;
				// a day later it becomes 24. Returns 0 when there is no birthday.
				int yearsPassed = DateTime.Today.Year - Birthday.Value.Year - 1;
				if (DateTime.Today.Month > Birthday.Value.Month ||
					 (DateTime.Today.Month == Birthday.Value.Month && DateTime.Today.Day >= Birthday.Value.Day))
				{
					yearsPassed++;
				}

				return yearsPassed;
			}
		}

		public override string ToString()
		{
			var name = Firstname + " " + Lastname;
			// Each pair of spaces becomes one, for example when a first name ends in a space.
			return name.Replace("  "," ");
		}
	}

	public class Club : IModel
	{
		[JsonProperty("id"), PrimaryKey, AutoIncrement]
		public int ID { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("teams"), OneToMany(CascadeOperations = CascadeOperation.All)]
		public List<Team> Teams { get; set; }

		/// <summary>
		/// Foreign key stored on the club, pointing at the User row of its physio practice.
		/// </summary>
		[ForeignKey(typeof(User), Name = "PhysioPractice")]
		public int PhysioPracticeID { get; set; }

		[JsonProperty("physio_practice"), OneToOne(CascadeOperations = CascadeOperation.All)]
		public User PhysioPractice { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}

	public class Team : IModel
	{
		[JsonProperty("id"), PrimaryKey, AutoIncrement]
		public int ID { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		/// <summary>
		/// Only inserts cascade to trainers. The list is initialised empty.
		/// </summary>
		[JsonProperty("trainer"), OneToMany(CascadeOperations = CascadeOperation.CascadeInsert)]
		public List<User> Trainers { get; set; } = new List<User>();

		[JsonProperty("club_id")]
		public int ClubID { get; set; }

		[JsonProperty("days"), OneToMany(CascadeOperations = CascadeOperation.All)]
		public List<TrainingDay> TrainingDays { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}

	public class TrainingDay : IModel
	{
		private string _Day;

		[JsonProperty("id"), PrimaryKey, AutoIncrement]
		public int ID { get; set; }

		[JsonProperty("team_id")]
		public int TeamID { get; set; }

		[JsonProperty("begin")]
		public DateTime Begin { get; set; }

		[JsonProperty("end")]
		public DateTime End { get; set; }

		[JsonProperty("team"), Ignore]
		public Team TrainingTeam { get; set; }

		[JsonProperty("day")]
		public string Day
		{
			get
			{
				return _Day;
			}
			set
			{
				_Day = value;
				// Setting Day also computes the stored DayOfWeek, so both stay in step whether set
				// from JSON or from code; DayOfWeek can still be set on its own.
				DayOfWeek = Helpers.DateHelper.GetDayOfWeek(value);
			}
		}
		public int DayOfWeek { get; set; }

		/// <summary>
		/// Computed from Begin and End and never stored.
		/// </summary>
		[Ignore]
		public TimeSpan Duration => End - Begin;

		public override string ToString()
		{
			return $"[TrainingDay: Begin={Begin}, End={End}, Day={Day}, ID={ID}, TeamID={TeamID}]";
		}

		/// <summary>
		/// Dates may come in with year 1; this moves them forward by 2000 years
		/// </summary>
		public void FixDates()
		{
			// Only year 1 is moved, and it lands in year 2001; any other year is left as it is.
			// Begin and End are checked separately.
			if (Begin.Year == 1)
			{
				Begin = Begin.AddYears(2000);
			}

			if(End.Year == 1)
			{
				End = End.AddYears(2000);
			}
		}
	}

	public class Injury : IModel
	{
		[JsonProperty("id"), PrimaryKey, AutoIncrement]
		public int ID { get; set; }

		[JsonProperty("begin")]
		public DateTime Begin { get; set; }

		/// <summary>
		/// Null while the injury is ongoing; InjuryService reports an injury as ended only when
		/// this has a value.
		/// </summary>
		[JsonProperty("end")]
		public DateTime? End { get; set; }

		[JsonProperty("can_play")]
		public bool CanPlay { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		/// <summary>
		/// Foreign key to User, which is what User.Injuries uses to load a user's injuries.
		/// </summary>
		[JsonProperty("user_id"), ForeignKey(typeof(User))]
		public int Player { get; set; }

		[JsonProperty("send_physio")]
		public int? Physio { get; set; }
	}

	public class RpeScore : IModel
	{
		[JsonProperty("id"), PrimaryKey, AutoIncrement]
		public int ID { get; set; }

		[JsonProperty("user_id")]
		public int UserID { get; set; }

		[JsonProperty("trainingday_id")]
		public int? TrainingDayID { get; set; }

		[JsonProperty("date"), Indexed]
		public DateTime Date { get; set; }

		[JsonProperty("score")]
		public int Score { get; set; }

		[JsonProperty("duration")]
		public int Duration { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		/// <summary>
		/// Both related objects come only from JSON; only their ids are stored.
		/// </summary>
		[JsonProperty("user"), Ignore]
		public User RPEUser { get; set; }

		[JsonProperty("training_day"), Ignore]
		public TrainingDay RPETrainingDay { get; set; }

		public override string ToString()
		{
			return $"[RpeScore: ID={ID}, UserID={UserID}, TrainingDayID={TrainingDayID}, Date={Date}, Score={Score}, Duration={Duration}, Description={Description}]";
		}
	}

	/// <summary>
	/// Marks a day of a year. It has no primary key, only indexes on both fields.
	/// </summary>
	public class Notification : IModel
	{
		[Indexed]
		public int DayOfYear { get; set; }

		[Indexed]
		public int Year { get; set; }
	}
}
