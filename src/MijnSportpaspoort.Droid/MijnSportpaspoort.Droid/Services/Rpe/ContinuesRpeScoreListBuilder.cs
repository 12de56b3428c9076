/*
 * Builds a dated list of RPE scores. The list starts at the range's begin date and then visits
 * each scheduled training day up to today. A date gets the stored score that matches it, or an
 * empty RpeScore when none does. Build steps through the team's training days in a circular order,
 * starting from the one on the begin weekday, and each step jumps forward to that day's weekday.
 * Matched scores are removed from the passed-in list as they are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MijnSportpaspoort.Extensions;
using MijnSportpaspoort.Helpers;
using MijnSportpaspoort.Store.Models;
using MijnSportpaspoort.Store.Repositories;

namespace MijnSportpaspoort.Services.Rpe
{
    public class ContinuesRpeScoreListBuilder
    {
        private readonly RpeRange Range; 
        private List<RpeScore> Scores;
        private List<TrainingDay> TrainingDays;
        /// <summary>
        /// Build fills this in place and Scores shrinks as it runs, so one instance serves a single
        /// Build.
        /// </summary>
        private readonly List<RpeScore> Result = new List<RpeScore>(); 
        private int CurrentDay;
        
        public ContinuesRpeScoreListBuilder(RpeRange range, List<RpeScore> scores, List<TrainingDay> trainingDays)
        {
            Range = range;
            Scores = scores; 
            TrainingDays = trainingDays;
        }

        /// <summary>
        /// Debug method
        /// </summary>
        private void Dump()
        {
            foreach (var day in TrainingDays)
            {
                System.Diagnostics.Debug.WriteLine(day.DayOfWeek);
            }

            foreach (var score in Scores)
            {
                System.Diagnostics.Debug.WriteLine(score.Date);
            }
        }
        
        public List<RpeScore> Build()
        {
            var currentDate = Range.Begin;

            // No training days, or a range start still at the default DateTime (year 1), gives an
            // empty list.
            if (TrainingDays.Count == 0 || currentDate.Year == 1)
            {
                return Result;
            }

            DetermStartingPoint();

            var now = DateTime.Now.WithoutTime();

            while (currentDate <= now)
            {
                var score = FindScore(currentDate);

                if (score == null)
                {
                    score = new RpeScore { Date = currentDate};
                }
                
                Result.Add(score);

                currentDate = DetermNextTrainingDay(currentDate);
            }

            return Result; 
        }

        private DateTime DetermNextTrainingDay(DateTime from)
        {      
            var day = GetNextTrainingDay();
            var dayOfWeek = DateHelper.GetDayOfWeek(day.Day);
            var dayOfWeekCurrent = DateHelper.GetDayOfWeek(from);

            // Weekday indexes run from Monday 0 to Sunday 6. Wednesday (2) to Friday (4) adds 2
            // days, Wednesday to Monday (0) adds 0 + 7 - 2 = 5, and the same weekday adds 7.
            if (dayOfWeek > dayOfWeekCurrent)
            {
                return from.AddDays(dayOfWeek - dayOfWeekCurrent);
            }

            return from.AddDays(dayOfWeek + (7 - dayOfWeekCurrent));
        }

        private TrainingDay GetNextTrainingDay()
        {
            CurrentDay++; 
            // Wraps back to the first training day after the last one, which gives a repeating
            // weekly cycle.
            if (CurrentDay >= TrainingDays.Count)
                CurrentDay = 0;

            return TrainingDays[CurrentDay];
        }

        private void DetermStartingPoint()
        {
            int dayOfWeek = DateHelper.GetDayOfWeek(Range.Begin);

            CurrentDay = 0;

            // If no training day matches the begin weekday, CurrentDay ends at Count, and the
            // first GetNextTrainingDay call wraps it to 0.
            while (CurrentDay < TrainingDays.Count)
            {
                if (TrainingDays[CurrentDay].DayOfWeek == dayOfWeek)
                {
                    return; 
                }
                CurrentDay++;
            }
        }

        /// <summary>
        /// Find a RPE Score based on the date 
        /// </summary>
        private RpeScore FindScore(DateTime date)
        {
            for (int i = 0; i < Scores.Count; i++)
            {
                // Uses exact DateTime equality, time of day included. The first match is removed,
                // so any further scores with the same date are never used.
                if (Scores[i].Date == date)
                {
                    var model = Scores[i]; 
                    Scores.RemoveAt(i);
                    return model;
                }
            }

            return null;
        }
    }
}
