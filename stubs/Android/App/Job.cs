// Stand-in for Android.App.Job: scheduled jobs are kept by the host (AndroidHost.Jobs, RunJobs).
using System;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Runtime;

namespace Android.App.Job
{
    public abstract class JobService : Service
    {
        protected JobService()
        {
        }

        protected JobService(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public abstract bool OnStartJob(JobParameters @params);

        public abstract bool OnStopJob(JobParameters @params);

        /// <summary>
        /// Only marks the parameters finished; unlike Android, it neither tells a scheduler nor
        /// reschedules the job when wantsReschedule is true.
        /// </summary>
        public void JobFinished(JobParameters @params, bool wantsReschedule)
        {
            @params.Finished = !wantsReschedule;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }

    public class JobParameters
    {
        internal bool Finished;
    }

    public class JobInfo
    {
        internal DateTime Scheduled = DateTime.Now;

        public int Id { get; private set; }
        public ComponentName Service { get; private set; }
        public long MinLatencyMillis { get; private set; }

        public override string ToString()
        {
            return $"job {Id} {Service.ClassName} due {Scheduled.AddMilliseconds(MinLatencyMillis):yyyy-MM-dd HH:mm}";
        }

        public class Builder
        {
            readonly JobInfo info = new JobInfo();

            public Builder(int jobId, ComponentName jobService)
            {
                info.Id = jobId;
                info.Service = jobService;
            }

            public Builder SetMinimumLatency(long minLatencyMillis)
            {
                info.MinLatencyMillis = minLatencyMillis;
                return this;
            }

            /// <summary>
            /// The deadline is ignored here; only the minimum latency sets when a job is due.
            /// </summary>
            public Builder SetOverrideDeadline(long maxExecutionDelayMillis) => this;

            public JobInfo Build()
            {
                info.Scheduled = DateTime.Now;
                return info;
            }
        }
    }

    public class JobScheduler
    {
        public const int ResultSuccess = 1;

        public int Schedule(JobInfo job)
        {
            for (int i = AndroidHost.Jobs.Count - 1; i >= 0; i--)
            {
                if (AndroidHost.Jobs[i].Id == job.Id)
                {
                    AndroidHost.Jobs.RemoveAt(i);
                }
            }
            AndroidHost.Jobs.Add(job);
            return ResultSuccess;
        }

        public void CancelAll()
        {
            AndroidHost.Jobs.Clear();
        }
    }
}
