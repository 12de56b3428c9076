/*
 * Lists the signed-in player's EMI scores. The dependencies come through the constructor, from DI.
 * After the activity is created, the fragment finds the current user, then their team, then the
 * team's score overview, and fills the list from it.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using MijnSportpaspoort.Droid.Adapters;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Interfaces.Services;

namespace MijnSportpaspoort.Droid.Views.Fragments
{
    /// <summary>
    /// Shows the player's EMI scores, a row for every training day.
    /// </summary>
    class RpeLog : Android.Support.V4.App.Fragment
    {
        private readonly IRpeService rpeService;
        private readonly IUserRepository userRepository;
        private readonly ITeamRepository teamRepository;
        /// <summary>
        /// Assigned in OnCreateView, which the lifecycle runs before OnActivityCreated uses it.
        /// </summary>
        private RecyclerView rvRpeLog;

        public RpeLog(IRpeService rpeService, IUserRepository userRepository, ITeamRepository teamRepository)
        {
            this.rpeService = rpeService;
            this.userRepository = userRepository;
            this.teamRepository = teamRepository;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_rpe_log, container, false);
            rvRpeLog = view.FindViewById<RecyclerView>(Resource.Id.rvRpeLog);
            rvRpeLog.SetLayoutManager(new LinearLayoutManager(Activity));
            return view;
        }

        public override async void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // The inner await runs first: the current user is needed before the team can be looked
            // up.
            var team = await teamRepository.GetTeamFromUser(await userRepository.CurrentUser());
            // Scores are fetched per team, not per user; the service decides which rows to return.
            var scores = await rpeService.GetScoreOverview(team);
            // The adapter is only set once loading finishes, so the list shows nothing until then.
            rvRpeLog.SetAdapter(new RpeLogRecyclerViewAdapter(rpeService, scores));
        }
    }
}
