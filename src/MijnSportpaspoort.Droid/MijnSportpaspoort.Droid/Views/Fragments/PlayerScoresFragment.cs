/*
 * Shows one player's EMI scores for a trainer. CurrentUser must be set before the view is created,
 * because OnCreateView reads its name and OnActivityCreated loads scores by its ID.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using MijnSportpaspoort.Droid.Adapters;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Droid.Views.Fragments
{
    /// <summary>
    /// Shows the EMI scores of one player of the trainer's team.
    /// </summary>
    class PlayerScoresFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Taken from the container at construction, since this fragment is not registered in DI
        /// and has no injecting constructor.
        /// </summary>
        private readonly IRpeService rpeService = DI.Container.GetInstance<IRpeService>();
        private RecyclerView rvScores;

        /// <summary>
        /// Required: a null value throws in OnCreateView.
        /// </summary>
        public User CurrentUser { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_player_scores, container, false);
            view.FindViewById<TextView>(Resource.Id.tvName).Text = CurrentUser.Fullname;
            rvScores = view.FindViewById<RecyclerView>(Resource.Id.rvScores);
            rvScores.SetLayoutManager(new LinearLayoutManager(Activity));
            return view;
        }

        /// <summary>
        /// The lifecycle runs OnCreateView first, so rvScores is set. The list stays empty until
        /// the await completes.
        /// </summary>
        public override async void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            var scores = await rpeService.GetScoresTrainer(CurrentUser.ID);
            rvScores.SetAdapter(new RpeLogRecyclerViewAdapter(rpeService, scores));
        }
    }
}
