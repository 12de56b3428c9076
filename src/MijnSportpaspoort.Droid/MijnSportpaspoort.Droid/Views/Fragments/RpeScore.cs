/*
 * Lets a player record an EMI score for today. A score is picked from a dialog built from the
 * service's range. The minutes are checked before anything is sent. The submit result then decides
 * between an error dialog, an advice dialog or just returning to the profile.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using MijnSportpaspoort.Droid.Helpers;
using MijnSportpaspoort.Extensions;
using MijnSportpaspoort.Interfaces.Services;

namespace MijnSportpaspoort.Droid.Views.Fragments
{
    /// <summary>
    /// Lets the player enter today's EMI score.
    /// </summary>
    class RpeScore : Android.Support.V4.App.Fragment
    {
        private readonly IRpeService rpeService;
        private TextView tvScore;
        private EditText etMinutes;
        private EditText etDescription;
        /// <summary>
        /// -1 means no score has been picked yet; any value picked from the dialog is 0 or more.
        /// </summary>
        private int score = -1;

        public RpeScore(IRpeService rpeService)
        {
            this.rpeService = rpeService;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_rpe_score, container, false);
            tvScore = view.FindViewById<TextView>(Resource.Id.tvScore);
            etMinutes = view.FindViewById<EditText>(Resource.Id.etMinutes);
            etDescription = view.FindViewById<EditText>(Resource.Id.etDescription);

            tvScore.Click += TvScore_Click;
            view.FindViewById<Button>(Resource.Id.btnSubmit).Click += BtnSubmit_Click;

            return view;
        }

        private void TvScore_Click(object sender, EventArgs e)
        {
            // Each entry is its index plus the state title, so the third state is shown as "2 - "
            // followed by its title and submits score 2.
            string[] items = rpeService.GetRange().Select((state, i) => $"{i} - {state.Title}").ToArray();
            new Android.App.AlertDialog.Builder(Activity)
                .SetTitle("EMI SCORE")
                .SetItems(items, (o, args) =>
                {
                    // The tapped index becomes the score, in the same numbering as the labels.
                    score = args.Which;
                    tvScore.Text = items[args.Which];
                })
                .Show();
        }

        private async void BtnSubmit_Click(object sender, EventArgs e)
        {
            Keyboard.Hide(Activity);

            // Blocks submission until a score has been chosen from the dialog.
            if (score < 0)
            {
                Toast.MakeText(Activity, "Kies een EMI score", ToastLength.Short).Show();
                return;
            }

            // Rejects empty or non-numeric text and any value of zero or below; "45" passes, while
            // "0" and "" do not.
            if (!int.TryParse(etMinutes.Text, out int minutes) || minutes <= 0)
            {
                Toast.MakeText(Activity, "Aantal minuten niet ingevuld", ToastLength.Short).Show();
                return;
            }

            var activity = (MainActivity)Activity;
            activity.IsLoading = true;
            // Submits today's date at midnight, so entries on the same day share one date. It
            // passes no ID.
            var result = await rpeService.Submit(DateTime.Now.WithoutTime(), score, minutes, etDescription.Text, null);
            activity.IsLoading = false;

            // A null inserted model counts as a failed save; returning keeps the form open for
            // another try.
            if (result.insertedModel == null)
            {
                AlertDialogHelper.ShowConfirmDialog(activity, "Fout",
                    "Er is iets mis gegaan bij het opslaan van uw EMI score. Probeer het opnieuw", DialogType.Alert);
                return;
            }

            var change = result.changeModel;
            // Advice is shown only when there is a change record and the advice differs between
            // the old and new scores.
            if (change != null && rpeService.AdviceChanged(change.OldScore, change.NewScore))
            {
                AlertDialogHelper.ShowConfirmDialog(activity, "Advies", rpeService.GetAdvice(change.NewScore), DialogType.Info);
            }

            activity.OnBackPressed();
        }
    }
}
