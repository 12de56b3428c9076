/*
 * Drives the profile screen of the signed-in user. Once the activity exists, it loads the user and
 * then the team, club, first trainer and training days derived from that user. From these it fills
 * two grid adapters, an advice box, a weekly stress bar graph and the avatar. The loaded objects
 * stay in fields that the click handlers read later, so any handler that needs the team or the
 * user depends on the load having reached it. Users of type "player" get injury, EMI and log
 * controls, and other users get a team score list instead. The avatar flow runs UpdateAvatar, a
 * camera permission request when needed, the camera intent writing to CameraTempFile,
 * OnActivityResult, HandlePicture and then SetAvatar.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Lorsaro.Android.Bargraph;
using MijnSportpaspoort.Droid.Adapters;
using MijnSportpaspoort.Droid.Helpers;
using MijnSportpaspoort.Droid.Interfaces;
using MijnSportpaspoort.Droid.Views.Dialogs;
using MijnSportpaspoort.Helpers;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Interfaces.Repositories.WeekStress;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Api;
using MijnSportpaspoort.Services;
using MijnSportpaspoort.Store.Models;
using MijnSportpaspoort.Store.Models.Stress;
using Refractored.Controls;
using SQLite;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Net;

namespace MijnSportpaspoort.Droid.Views.Fragments
{
    /// <summary>
    /// Represents the user's profile view. Contains e.g. name, photo and club information.
    /// </summary>
    class PlayerProfile : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Request code for the edit screen started in EditProfile. OnActivityResult matches it and
        /// reloads all profile data when that screen returns, whatever its result code.
        /// </summary>
        private const int EditAccount = 666;
        /// <summary>
        /// Request code for the camera intent started in UpdateAvatar. Only this code with a
        /// Result.Ok result leads to HandlePicture.
        /// </summary>
        private const int TakePicture = 616;
        /// <summary>
        /// Assigned first in LoadPlayerData. checkConditions, BuildPlayerInfoAdapter and the type
        /// checks dereference it without a null check, so they may only run after this assignment.
        /// </summary>
        private User user;
        private Club club;
        private Team team;
        /// <summary>
        /// The first trainer returned for the team, or null when the list is empty. A null trainer
        /// simply has no cell in the player info grid.
        /// </summary>
        private User trainer;
        /// <summary>
        /// BuildTrainingOverviewAdapter iterates this list directly, so it must be assigned before
        /// that builder runs.
        /// </summary>
        private List<TrainingDay> days;
        /// <summary>
        /// Set only after an awaited LoadPlayerData returns, which makes OnActivityCreated load
        /// once per fragment instance.
        /// </summary>
        private bool hasLoaded = false;
        private bool hasInjury = false;
        /// <summary>
        /// Setting this property also restyles the injury button when it exists: true gives it the
        /// end-injury text on the red drawable, false the report text on the blue drawable. Before
        /// OnCreateView the button is null and only the field changes. The setter uses Context, so
        /// the fragment must be attached when it is called.
        /// </summary>
        public bool HasInjury { get => hasInjury; 
            set {
                hasInjury = value;
                if (btnAddInjury != null)
                {
                    btnAddInjury.Text = value ? "BLESSUREVRIJ MELDEN" : "BLESSURE MELDEN";
                    btnAddInjury.Background = value ? Context.GetDrawable(Resource.Drawable.RedButtonActive) : Context.GetDrawable(Resource.Drawable.BlueButtonActive);
                }
            } }
        private BarGraph bgRpeScores;
        private Button btnAddInjury;
        private Button btnRpeLog;
        private GridView gvPlayerInfo;
        private GridView gvTrainingDays;
        private ImageButton ibRpeInfo;
        private ImageView ciProfilePicture;
        private LinearLayout llBargraph;
        private LinearLayout trainerLinearLayout;
        private TextView tvRpeScore;
        private TextView tvTypeLabel;
        private TextView tvSpelerHeader;
        private TextView tvUserName;
        private View profileView;
        private View vwRpeLogSeperator;
        private View vwInjurySeperator;
        private TextView tvNoRpeData;
        private TextView tvEmiLabel;
        private TextView adviceLabel;
        private ImageView imgAdviceBackground;
        private RecyclerView playerRpeRecyclerView;
        private RelativeLayout rlAdvice;
        /// <summary>
        /// Path that the camera app writes into. It is recomputed from the activity's external
        /// pictures directory on each access. UpdateAvatar creates the file empty, and
        /// HandlePicture reads it and then deletes it.
        /// </summary>
        private string CameraTempFile => Activity.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures)?.ToString() + "/.mijnsportpaspoort.temp";
        private IUserService userService;
        private IUserRepository userRepository;
        private IClubService clubService;
        private IClubRepository clubRepository;
        private ITeamRepository teamRepository;
        private ITrainingDaysRepository trainingDaysRepository;
        private IInjuryRepository injuryRepository;
        private IInjuryService injuryService;
        private IRpeService rpeService;
        private IRpeRepository rpeRepository;
        private IWeekStressRepository weekStressRepository;
        /// <summary>
        /// Height handed to the bar graph's Info before each redraw. The graph reports the height
        /// it actually laid out through GraphDidLayout.
        /// </summary>
        private int GraphHeight = 300;

        /// <summary>
        /// Only stores the collaborators it is given. All loading waits for the lifecycle callbacks
        /// that follow.
        /// </summary>
        public PlayerProfile(IUserService userService, IUserRepository userRepository, ITeamRepository teamRepository, ITrainingDaysRepository trainingDaysRepository, IClubService clubService, IClubRepository clubRepository, IInjuryRepository injuryRepository, IRpeService rpeService, IRpeRepository rpeRepository, IInjuryService injuryService, IWeekStressRepository weekStressRepository)
        {
            this.rpeService = rpeService;
            this.rpeRepository = rpeRepository;
            this.userService = userService;
            this.userRepository = userRepository;
            this.teamRepository = teamRepository;
            this.trainingDaysRepository = trainingDaysRepository;
            this.clubService = clubService;
            this.clubRepository = clubRepository;
            this.injuryRepository = injuryRepository;
            this.injuryService = injuryService;
            this.weekStressRepository = weekStressRepository;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Builds a VM policy from a builder with no detections enabled and installs it,
            // replacing whatever VM policy was active in the process.
            StrictMode.VmPolicy.Builder builder = new StrictMode.VmPolicy.Builder();
            StrictMode.SetVmPolicy(builder.Build());
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view is inflated without attaching it to container, because the fragment manager
            // adds the view returned from OnCreateView itself.
            View view = inflater.Inflate(Resource.Layout.player_profile, container, false);

            profileView = view;
            ciProfilePicture = view.FindViewById<ImageView>(Resource.Id.ciProfilePicture);
            tvUserName = view.FindViewById<TextView>(Resource.Id.tvUserName);
            tvRpeScore = view.FindViewById<TextView>(Resource.Id.tvRpeScore);
            btnAddInjury = view.FindViewById<Button>(Resource.Id.btnAddInjury);
            btnRpeLog = view.FindViewById<Button>(Resource.Id.btnRpeLog);
            vwInjurySeperator = view.FindViewById<View>(Resource.Id.vwInjurySeperator);
            vwRpeLogSeperator = view.FindViewById<View>(Resource.Id.vwRpeLogSeperator);
            llBargraph = view.FindViewById<LinearLayout>(Resource.Id.llBargraph);
            trainerLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.trainerlinearLayout);
            gvPlayerInfo = view.FindViewById<GridView>(Resource.Id.gvPlayerInfo);
            gvTrainingDays = view.FindViewById<GridView>(Resource.Id.gvTrainingDays);
            ibRpeInfo = view.FindViewById<ImageButton>(Resource.Id.ibRpeInfo);
            tvTypeLabel = view.FindViewById<TextView>(Resource.Id.tvTypeLabel);
            tvSpelerHeader = view.FindViewById<TextView>(Resource.Id.tvSpelerHeader);
            tvNoRpeData = view.FindViewById<TextView>(Resource.Id.tvNoRpeData);
            tvEmiLabel = view.FindViewById<TextView>(Resource.Id.tvEmiLabel);
            adviceLabel = view.FindViewById<TextView>(Resource.Id.adviceLabel);
            imgAdviceBackground = view.FindViewById<ImageView>(Resource.Id.imgAdviceBackground);
            playerRpeRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.playerRpeRecyclerView);
            rlAdvice = view.FindViewById<RelativeLayout>(Resource.Id.rlAdvice);

            // Two-column layout for the team score list that LoadScores fills for users who are
            // not players.
            GridLayoutManager gridLayoutManager = new GridLayoutManager(Activity, 2);
            playerRpeRecyclerView.SetLayoutManager(gridLayoutManager);

            // The bar graph is built in code and placed in llBargraph. Its GraphDidLayout event
            // passes the height the graph needs, and that height is applied to the container as
            // full-width RelativeLayout parameters below the EMI label. The Below rule only takes
            // effect if llBargraph's parent is a RelativeLayout.
            bgRpeScores = new BarGraph(Activity);
            bgRpeScores.GraphDidLayout += (obj) =>
            {
                RelativeLayout.LayoutParams layoutParams = new RelativeLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, obj);
                layoutParams.AddRule(LayoutRules.Below, Resource.Id.tvEmiLabel);
                llBargraph.LayoutParameters = layoutParams;
            };
            bgRpeScores.Info.Title = "EMI SCORE";
            llBargraph.AddView(bgRpeScores);

            llBargraph.Click += delegate
            {

            };

            ciProfilePicture.Click += CiProfilePicture_Click;

            // Navigates through MainActivity.LoadFragment, so Activity must be a MainActivity. The
            // same cast is used for all navigation and for the loading flag in this class.
            ibRpeInfo.Click += delegate {
                ((MainActivity)Activity).LoadFragment(DI.Container.GetInstance<AboutRpe>());
            };

            // The lambda wraps TvRpeScore_ClickAsync because that method returns a Task, while the
            // Click event needs a void-returning handler.
            tvRpeScore.Click += (sender, e) =>
            {
                TvRpeScore_ClickAsync(sender, e);
            };

            btnAddInjury.Click += BtnAddInjury_Click;
            btnRpeLog.Click += BtnRpeLog_Click;
            gvPlayerInfo.ItemClick += GvPlayerInfo_ItemClick;

            return view;
        }

        /// <summary>
        /// The override is async void because it is a lifecycle callback. The base call comes
        /// first, then the one-time load. LoadPlayerData catches its own exceptions, so hasLoaded
        /// becomes true even after a load that ended in the error dialog.
        /// </summary>
        public override async void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            if (!hasLoaded)
            {
                await LoadPlayerData();
                hasLoaded = true;
            }
        }

        /// <summary>
        /// Fetches the data chain, then configures every view from it, and finally hands over to
        /// checkConditions and, for non-players, LoadScores. It is also rerun after the edit screen
        /// returns and from the conditions dialog. MainActivity.IsLoading is raised for the whole
        /// run and cleared in finally, whether the run succeeds or fails.
        /// </summary>
        private async Task LoadPlayerData()
        {
            ((MainActivity)Activity).IsLoading = true;

            try
            {
                // Each fetch needs the previous result: the team comes from the user, and the
                // club, trainers and days come from the team, so this order cannot be rearranged.
                user = await userService.CurrentUser();
                team = await teamRepository.GetTeamFromUser(user);
                club = await clubRepository.GetClubFromTeam(team);
                List<User> trainers = await userRepository.GetTrainersFromTeam(team);
                trainer = trainers.Count > 0 ? trainers[0] : null;
                days = await trainingDaysRepository.GetDaysFromTeam(team);

                tvUserName.Text = user.Fullname;
                // The two labels test different type strings. A type that is neither "trainer" nor
                // "player" therefore gets the plain "EMI SCORE" label and the trainer data
                // heading.
                tvEmiLabel.Text = user.Type == "trainer" ? "EMI SCORE TEAM" : "EMI SCORE";
                tvTypeLabel.Text = user.Type == "player" ? "SPORTER GEGEVENS" : "TRAINER GEGEVENS";
                // Assigning through the property restyles the injury button, which already exists
                // because OnCreateView ran earlier.
                HasInjury = await injuryRepository.HasInjury();

                // Stays 0 for non-players. Their grid has no injury cell, so the value is never
                // shown for them.
                int injuries = 0;
                if (user.Type == "player")
                {
                    trainerLinearLayout.Visibility = ViewStates.Gone;

                    injuries = await injuryRepository.Count();
                }

                PlayerInfoAdapter playerInfoAdapter = BuildPlayerInfoAdapter(user, trainer, club, team, injuries);
                // The adapter reports the height of one cell. The grid then gets a fixed height of
                // ceiling(count / 2) rows times that height, plus 10. For example, 5 cells at 120
                // px make 3 rows, so the height is 3 × 120 + 10 = 370 px, with a 20 dp bottom
                // margin converted to pixels.
                playerInfoAdapter.CellHeight += (height) =>
                {
                    // The count is read from gvPlayerInfo.Adapter when the event fires, which is
                    // the adapter assigned just below.
                    LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)Math.Ceiling(gvPlayerInfo.Adapter.Count / 2.0) * height + 10);
                    layoutParams.SetMargins(0, 0, 0, (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 20, Resources.DisplayMetrics));
                    gvPlayerInfo.LayoutParameters = layoutParams;
                };

                // The column count must match the divisor of 2 used in the height calculation
                // above.
                gvPlayerInfo.NumColumns = 2;
                gvPlayerInfo.Adapter = playerInfoAdapter;

                TrainingOverviewAdapter trainingOverviewAdapter = BuildTrainingOverviewAdapter();
                trainingOverviewAdapter.CellHeight += (height) =>
                {
                    // Same sizing with three columns and no extra 10. For example, 7 training days
                    // at 100 px make ceiling(7 / 3) = 3 rows, so the height is 300 px.
                    LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)Math.Ceiling(gvTrainingDays.Adapter.Count / 3.0) * height);
                    layoutParams.SetMargins(0, 0, 0, (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 20, Resources.DisplayMetrics));
                    gvTrainingDays.LayoutParameters = layoutParams;
                };

                gvTrainingDays.NumColumns = 3;
                gvTrainingDays.Adapter = trainingOverviewAdapter;

                // The log button and the score text are shown only to players. Each separator
                // copies the visibility of the control it accompanies.
                btnRpeLog.Visibility = user.Type == "player" ? ViewStates.Visible : ViewStates.Gone;
                tvRpeScore.Visibility = user.Type == "player" ? ViewStates.Visible : ViewStates.Gone;
                vwRpeLogSeperator.Visibility = tvRpeScore.Visibility;

                // The injury button needs both a player user and user.NotifyPhysio set to true.
                btnAddInjury.Visibility = user.NotifyPhysio && user.Type == "player" ?
                    ViewStates.Visible : ViewStates.Gone;
                vwInjurySeperator.Visibility = btnAddInjury.Visibility;

                // The graph and the avatar are awaited before checkConditions. checkConditions
                // reads user.Conditions, so it must come after the user fetch.
                await LoadRPEGraph();

                await SetAvatar();

                checkConditions();

                // Any type other than exactly "player" gets the team score list.
                if (user.Type != "player")
                {
                    await LoadScores();
                }
            }
            catch (Exception ex)
            {
                AlertDialogHelper.ShowConfirmDialog(Activity, "Fout",
                    "Er is iets misgegaan bij het laden van de gegevens. Probeer het later opnieuw.",
                    DialogType.Alert, null);
            }
            finally
            {
                ((MainActivity)Activity).IsLoading = false;
            }
        }

        /// <summary>
        /// Fills the team score list from the last match scores and sets the header date from the
        /// first entry. It has its own catch, so its failures show an alert here and never reach
        /// the catch in LoadPlayerData.
        /// </summary>
        private async Task LoadScores()
        {
            try
            {
                var scores = await rpeService.GetLastMatchScores();
                var adapter = new PlayersRpeAdapter(scores, (sender, e) =>
                {
                    // The score detail fragment is created directly rather than through
                    // DI.Container, and the tapped entry is handed over as its CurrentUser.
                    PlayerScoresFragment playerScoresFragment = new PlayerScoresFragment();
                    playerScoresFragment.CurrentUser = e;
                    ((MainActivity)Activity).LoadFragment(playerScoresFragment);
                });
                playerRpeRecyclerView.SetAdapter(adapter);
                playerRpeRecyclerView.RequestLayout();

                // Only the first entry is checked. If the list is empty or that entry has no
                // LastTraining, the header keeps its current text.
                if (scores.Any())
                {
                    Store.Models.RpeScore firstScore = scores.First().LastTraining;
                    if (firstScore != null)
                    {
                        tvSpelerHeader.Text = DateHelper.GetLongDate(firstScore.Date).ToUpper();
                    }
                }

            }
            catch (Exception ex)
            {
                AlertDialogHelper.ShowConfirmDialog(Activity, "Fout",
                    "Er is iets misgegaan bij het laden van de gegevens. Probeer het later opnieuw.",
                    DialogType.Alert, null);
            }
        }

        /// <summary>
        /// Shown only when user.Conditions is false, and it cannot be cancelled, so the user must
        /// pick one of the three buttons. Each button closes the dialog. The view button then
        /// starts LoadPlayerData without awaiting it, and that reload shows this dialog again if
        /// the fetched user still has Conditions false.
        /// </summary>
        private void checkConditions()
        {
            if(!user.Conditions)
            {
                Android.App.AlertDialog.Builder alertDialog = new Android.App.AlertDialog.Builder(Activity);
                alertDialog.SetTitle("Voorwaarden accepteren");
                alertDialog.SetCancelable(false);
                alertDialog.SetMessage("Om gebruik te maken van deze app, dient u de voorwaarden te accepteren.");

                alertDialog.SetNeutralButton("Voorwaarden bekijken", delegate
                {
                    var uri = Android.Net.Uri.Parse(Client.PrivacyURL);
                    var intent = new Intent(Intent.ActionView, uri);
                    StartActivity(intent);
                    LoadPlayerData();
                });

                // Declining logs the user out, opens LoginView and finishes the activity. The
                // loading flag is left raised because the activity is ending.
                alertDialog.SetNegativeButton("Niet akkoord", async delegate
                {
                    alertDialog.Dispose();
                    ((MainActivity)Activity).IsLoading = true;
                    await userService.Logout();
                    StartActivity(new Intent(Activity, typeof(LoginView)));
                    Activity.Finish();
                });

                // Accepting sets the local flag first and then sends it through UpdateConditions.
                // Only players also get their notifications reset. If any step throws,
                // LoadPlayerData re-fetches the user, and the dialog returns if the server copy
                // still lacks Conditions.
                alertDialog.SetPositiveButton("Akkoord", async delegate
                {
                    ((MainActivity)Activity).IsLoading = true;
                    try
                    {
                        user.Conditions = true;
                        await userService.UpdateConditions(user.Conditions);
                        if(user.Type == "player")
                        {
                            await DI.Container.GetInstance<INotificationService>().ResetNotifications(Activity);
                        }
                        alertDialog.Dispose();
                        ((MainActivity)Activity).IsLoading = false;
                    }
                    catch (Exception ex)
                    {
                        alertDialog.Dispose();
                        LoadPlayerData();
                        ((MainActivity)Activity).IsLoading = false;
                    }
                });
                alertDialog.Show();
            }
        }

        /// <summary>
        /// Only the "EMI" cell reacts to taps. Its displayed text is parsed back into a float, and
        /// the advice for that value is shown. Both the ToString in BuildPlayerInfoAdapter and
        /// float.TryParse use the current culture, so "6,5" or "6.5" round-trips in its own
        /// culture. Text that cannot be parsed ends the handler silently.
        /// </summary>
        private void GvPlayerInfo_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            KeyValuePair<string, string> item = ((PlayerInfoAdapter)gvPlayerInfo.Adapter)[e.Position];

            if (item.Key == "EMI")
            {
                float rpe = 0;
                if (!float.TryParse(item.Value, out rpe)) return;

                AlertDialogHelper.ShowConfirmDialog(Activity, "EMI", rpeService.GetAdvice(rpe), DialogType.Info, null);
            }
        }

        /// <summary>
        /// Creates the statistics list adapter.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="trainer">Trainer.</param>
        /// <param name="club">Club.</param>
        /// <param name="team">Team.</param>
        /// <param name="injuries">Injuries.</param>
        private PlayerInfoAdapter BuildPlayerInfoAdapter(User user, User trainer, Club club, Team team, int injuries)
        {
            // The order of Add calls sets the cell order in the grid. Optional cells are skipped
            // when their source object or name holder is null.
            PlayerInfoAdapter adapter = new PlayerInfoAdapter(Activity);

            if (user.Type == "player")
            {
                adapter.Add("LEEFTIJD", user.Age + " JAAR");
                if (club != null)
                {
                    adapter.Add("CLUB", club.Name);
                }
                adapter.Add("BLESSURE", injuries.ToString());
                if (team != null)
                {
                    adapter.Add("TEAM", team.Name);
                }
                if (club != null && club.PhysioPractice != null)
                {
                    adapter.Add("FYSIO", club.PhysioPractice.Fullname);
                }
                if (trainer != null)
                {
                    adapter.Add("TRAINER", trainer.Fullname);
                }
                // A null Rpe hides the advice box and adds no EMI cell. Any value at or below 0
                // displays as "0". Other values are rounded to two decimals, so 6.456 displays as
                // "6.46". The unrounded score chooses the advice text and colours.
                if (user.Rpe != null)
                {
                    float score = user.Rpe.Value;

                    adapter.Add("EMI", user.Rpe <= 0f ? "0" : Math.Round(score, 2).ToString());
                    var adviceColor = rpeService.GetAdviceColor(score);
                    var adviceTextColor = rpeService.GetAdviceTextColor(score);
                    rlAdvice.Visibility = ViewStates.Visible;
                    adviceLabel.Text = rpeService.GetAdvice(score);
                    Drawable backgroundImage = null;
                    // The advice box background is chosen by the green channel of the advice
                    // colour: 130 selects the yellow box, 187 the green box, and any other value
                    // the red box.
                    switch (adviceColor.Color.G)
                    {
                        case 130:
                            backgroundImage = Resources.GetDrawable(Resource.Drawable.YellowAdviceBox);
                            break;
                        case 187:
                            backgroundImage = Resources.GetDrawable(Resource.Drawable.GreenAdviceBox);
                            break;
                        default:
                            backgroundImage = Resources.GetDrawable(Resource.Drawable.RedAdviceBox);
                            break;
                    }
                    rlAdvice.SetBackgroundDrawable(backgroundImage);
                    // Only R, G and B are copied into the text colour. Color.Rgb makes the result
                    // fully opaque, whatever alpha the advice text colour had.
                    adviceLabel.SetTextColor(Android.Graphics.Color.Rgb(adviceTextColor.R, adviceTextColor.G, adviceTextColor.B));
                }
                else
                {
                    rlAdvice.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                // Non-players get only the club and team cells, and no advice box.
                rlAdvice.Visibility = ViewStates.Gone;
                if (club != null)
                {
                    adapter.Add("CLUB", club.Name);
                }

                if (team != null)
                {
                    adapter.Add("TEAM", team.Name);
                }
            }

            return adapter;
        }

        /// <summary>
        /// Adds one cell per training day, in the order of the days list. The label is the long
        /// weekday name converted from the short form, and the value is the time range, so Begin
        /// 19:00 and End 20:30 give "19:00 - 20:30".
        /// </summary>
        private TrainingOverviewAdapter BuildTrainingOverviewAdapter()
        {
            TrainingOverviewAdapter adapter = new TrainingOverviewAdapter(Activity);

            foreach (TrainingDay day in days)
            {
                string base_description = day.Begin.ToString("HH:mm");
                base_description = base_description + " - ";

                base_description = base_description + day.End.ToString("HH:mm");
                adapter.Add(DateHelper.ConvertShortToLongWeekDay(day.Day), base_description);
            }
            return adapter;
        }

        /// <summary>
        /// Builds the weekly stress graph. Every weekday that occurs in any week becomes one bar
        /// slot, in sorted index order. Each week becomes a dataset with one point per slot, and
        /// null fills the days it lacks, so point positions line up with the Bars list. For
        /// example, week A with day indexes 1 and 3 and week B with 3 and 6 give daylist [1, 3, 6].
        /// A becomes [stress, stress, null] and B becomes [null, stress, stress].
        /// </summary>
        private async Task LoadRPEGraph()
        {
            List<int> daylist = new List<int>();
            List<DataSet> dataList = new List<DataSet>();

            bool addWeekStressIncrease = false;

            try
            {
                List<WeekStress> weeks = await weekStressRepository.GetWeeks();

                // With no weeks, the no-data text replaces the graph and the method returns before
                // the bars are cleared or the graph is redrawn.
                if(weeks.Count == 0)
                {
                    tvNoRpeData.Visibility = ViewStates.Visible;
                    llBargraph.Visibility = ViewStates.Gone;
                    return;
                }

                foreach (WeekStress WeekStress in weeks)
                {
                    foreach (Store.Models.Stress.Day day in WeekStress.Days)
                    {
                        int dayIndex = DateHelper.GetDayOfWeek(day.Date);
                        if (!daylist.Contains(dayIndex))
                        {
                            daylist.Add(dayIndex);
                        }
                    }
                }
                daylist.Sort();

                foreach (WeekStress rpeWeek in weeks)
                {
                    DataSet dataset = new DataSet() { Label = "WEEK " + rpeWeek.Week };
                    foreach (int day in daylist)
                    {
                        // Find returns the first day whose weekday index matches. If a week holds
                        // two dates with the same index, only the earlier one in its list is
                        // plotted.
                        var rpeDay = rpeWeek.Days.Find(aDay => DateHelper.GetDayOfWeek(aDay.Date) == day);
                        if (rpeDay != null)
                        {
                            dataset.dataPoints.Add(new DataPoint() { BarIdentifier = day, Value = rpeDay.Stress });
                        } else
                        {
                            dataset.dataPoints.Add(null);
                        }
                    }
                    // A nonzero Increase appends an extra point with identifier 99, carrying the
                    // week's Average and a rounded percentage label. Math.Round rounds halves to
                    // even, so 12.6 gives "+13%", -4.4 gives "-4%" and 2.5 gives "+2%". The test
                    // uses the unrounded value, so an Increase of 0.4 still adds a point, labelled
                    // "0%".
                    if (rpeWeek.Increase !=0)
                    {
                        addWeekStressIncrease = true;
                        int intIncrease = (int)Math.Round(rpeWeek.Increase);

                        var label = $"{(intIncrease > 0 ? "+" : string.Empty)}{intIncrease.ToString()}%";

                        dataset.dataPoints.Add(new DataPoint() { BarIdentifier = 99, Value = rpeWeek.Average, Label = label});
                    }

                    dataList.Add(dataset);
                }
            }
            catch (Exception ex)
            {
                AlertDialogHelper.ShowConfirmDialog(Activity, "Fout",
                    "Er is iets misgegaan bij het laden van de gegevens. Probeer het later opnieuw.",
                    DialogType.Alert, null);
            }

            // Bars are cleared before they are re-added, so a repeated load after editing the
            // profile does not duplicate them.
            bgRpeScores.Info.Bars.Clear();
            foreach (int day in daylist)
            {
                // ElementAt(day) uses the weekday index as a position in DayNames. The enumeration
                // order of DayNames must therefore match the numbering of GetDayOfWeek, or the
                // bars get the wrong labels.
                bgRpeScores.Info.Bars.Add(
                    new Bar()
                    {
                        Identifier = day,
                        Color = ChartColors.FromDayOfWeek(day),
                        Label = DateHelper.DayNames.ElementAt(day).Value
                    }
                );
            }

            // The white average bar is added only when at least one week produced a point with
            // identifier 99. Weeks without an increase simply have no point for it.
            if (addWeekStressIncrease)
            {
                bgRpeScores.Info.Bars.Add(
                    new Bar()
                    {
                        Identifier = 99,
                        Color = Android.Graphics.Color.Rgb(255, 255, 255),
                        Label = "Gem. weekinspanning",
                    }
                );
            }

            bgRpeScores.Info.Height = GraphHeight;
            bgRpeScores.DataSets = dataList;

            // HACK: Invalidating properly with sizes is apparently
            // solved using a delay - https://forums.xamarin.com/discussion/8223/size-is-0x0-during-onlayout-was-this-always-the-case
            View.PostDelayed(async () =>
            {
                // The redraw runs on the UI thread 300 ms after posting. It uses the fragment's
                // View, so it needs a created view at that point.
                await bgRpeScores.ReDraw();
            }, 300);
        }

        private void BtnRpeLog_Click(object sender, EventArgs e)
        {
            ((MainActivity)Activity).LoadFragment(DI.Container.GetInstance<RpeLog>());
        }

        /// <summary>
        /// Applies three checks in order, each answering with its own toast: a score already exists
        /// for today, there is no team, or there is no training today. Only when all three pass
        /// does it open the RpeScore fragment. The team check also fails while the first load has
        /// not yet assigned team.
        /// </summary>
        private async Task TvRpeScore_ClickAsync(object sender, EventArgs e)
        {
            Store.Models.RpeScore score = await rpeRepository.GetScore(DateTime.Now);
            if (score != null)
            {
                Toast.MakeText(Activity, "U heeft voor vandaag al een EMI score gegeven.", ToastLength.Short).Show();
                return;
            }

            if (team == null)
            {
                Toast.MakeText(Activity, "U heeft nog geen team informatie.", ToastLength.Short).Show();
                return;
            }

            TrainingDay day = await DI.Container.GetInstance<ITrainingDaysRepository>().FindTrainingForDate(team, DateTime.Now);
            if (day == null)
            {
                Toast.MakeText(Activity, "U heeft vandaag geen training of wedstrijd.", ToastLength.Short).Show();
                return;
            }

            ((MainActivity)Activity).LoadFragment(DI.Container.GetInstance<RpeScore>());
        }

        /// <summary>
        /// The button toggles on HasInjury: with an active injury it ends it, and otherwise it
        /// opens the AddInjury fragment.
        /// </summary>
        private async void BtnAddInjury_Click(object sender, EventArgs e)
        {
            if (HasInjury)
            {
                await EndInjury();

            }
            else
            {
                ((MainActivity)Activity).LoadFragment(DI.Container.GetInstance<AddInjury>());
            }
        }

        /// <summary>
        /// First re-checks the repository. When there is no current injury, HasInjury is corrected
        /// to false and no dialog is shown. Otherwise, confirming the dialog calls the service.
        /// Success shows a toast and clears HasInjury on the UI thread. A false result or an
        /// exception shows an error alert, and the loading flag is cleared in every case.
        /// </summary>
        private async Task EndInjury()
        {
            Injury injury = await injuryRepository.GetCurrentInjury();
            if (injury == null)
            {
                HasInjury = false;
                return;
            }
            AlertDialogHelper.ShowCancellableDialog(Activity, "Blessure beëindigen", "Kunt u weer met de groep mee doen?", DialogType.Info, async () =>
            {
                ((MainActivity)Activity).IsLoading = true;
                try
                {
                    bool success = await injuryService.EndInjury();
                    if (success)
                    {
                        ((MainActivity)Activity).RunOnUiThread(() =>
                        {
                            Toast.MakeText(Activity, "Uw blessuremelding is beëindigd.", ToastLength.Short).Show();
                            HasInjury = false;
                        });
                    }
                    else
                    {
                        ((MainActivity)Activity).RunOnUiThread(() =>
                        {
                            AlertDialogHelper.ShowConfirmDialog(Activity, "Fout",
                                "Er is iets mis gegaan bij het afmelden van uw blessure. Probeer het opnieuw",
                                DialogType.Alert, null);
                        });
                    }
                }
                catch (Exception ex)
                {
                    AlertDialogHelper.ShowConfirmDialog(Activity, "Fout",
                        "Er is iets mis gegaan bij het afmelden van uw blessure. Probeer het opnieuw",
                        DialogType.Alert, null);
                }
                finally
                {
                    ((MainActivity)Activity).IsLoading = false;
                }
            }, null);
        }

        /// <summary>
        /// The options array order must match the case numbers: 0 edits the profile, 1 sets the
        /// photo and 2 logs out. Index 3, the cancel entry, matches no case and only closes the
        /// list.
        /// </summary>
        private void CiProfilePicture_Click(object sender, EventArgs e)
        {
            string[] options = new string[] { "Profiel bewerken", "Foto instellen", "Uitloggen", "Annuleren" };
            var alertDialog = new AlertDialog.Builder(Activity);
            alertDialog.SetItems(options, (alert, clickEventArgs) =>
            {
                switch (clickEventArgs.Which)
                {
                    case 0:
                        EditProfile();
                        break;

                    case 1:
                        UpdateAvatar();
                        break;

                    case 2:
                        Logout();
                        break;
                }
            });

            alertDialog.Show();
        }

        /// <summary>
        /// The EditUser extra is set to true. The result comes back in OnActivityResult under the
        /// EditAccount request code.
        /// </summary>
        private void EditProfile()
        {
            Intent intent = new Intent(Activity, typeof(Views.EditAccount.EditAccountActivity));
            intent.PutExtra(Views.EditAccount.EditAccountActivity.EditUser, true);
            StartActivityForResult(intent, PlayerProfile.EditAccount);
        }

        /// <summary>
        /// Because the method is async void, each awaited handler finishes before
        /// base.OnActivityResult runs. Request codes not listed here go straight to the base call.
        /// </summary>
        public override async void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            switch (requestCode)
            {
                case TakePicture:
                    if (resultCode == (int)Result.Ok)
                    {
                        await HandlePicture();
                    }
                    break;
                case PlayerProfile.EditAccount:
                    await LoadPlayerData();
                    break;
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// After confirmation the user is logged out, LoginView is started and this activity is
        /// finished. The loading flag stays raised because the activity is ending.
        /// </summary>
        private void Logout()
        {
            AlertDialogHelper.ShowCancellableDialog(Activity, "Uitloggen", "Weet u zeker dat u wilt uitloggen",
                DialogType.Alert, async () =>
                {
                    ((MainActivity)Activity).IsLoading = true;
                    await userService.Logout();

                    StartActivity(new Intent(Activity, typeof(LoginView)));
                    Activity.Finish();
                }, null);
        }

        /// <summary>
        /// Backs up the current avatar, fixes the orientation of the captured file in place,
        /// downscales it into AvatarFilename within 750 × 750, uploads it and shows it. Any failure
        /// moves the backup back over AvatarFilename and shows a toast. The backup and the temp
        /// file are deleted in finally in every case.
        /// </summary>
        private async Task HandlePicture()
        {
            // Without a temp file there is nothing to process, and the loading flag is never
            // raised.
            if (!System.IO.File.Exists(CameraTempFile))
            {
                return;
            }

            // Stays empty when the user had no avatar, which tells the catch and finally blocks
            // that there is no backup to restore or delete.
            var OldAvatar = "";
            ((MainActivity)Activity).IsLoading = true;
            try
            {
                if (userService.HasAvatar())
                {
                    OldAvatar = userService.AvatarFilename + ".bak";
                    // A stale backup is deleted first because File.Copy without overwrite throws
                    // when the target already exists.
                    if (System.IO.File.Exists(OldAvatar)) {
                        System.IO.File.Delete(OldAvatar);
                    }
                    System.IO.File.Copy(userService.AvatarFilename, OldAvatar);
                }
                
                await Bitmaps.FixOrientation(CameraTempFile);
                // A false result is turned into an exception so that it follows the same restore
                // path as thrown errors.
                bool down_scaled = await Bitmaps.DownscaleBitmap(CameraTempFile, 750, 750, userService.AvatarFilename);
                if (!down_scaled)
                {
                    throw new Exception("Could not downscale image");
                }
                await userService.UploadAvatar();
                await SetAvatar();
            }
            catch (Exception ex)
            {
                //restore old image
                if (!string.IsNullOrEmpty(OldAvatar) && System.IO.File.Exists(OldAvatar))
                {
                    // File.Move throws when its destination exists, so the partly written avatar
                    // is removed before the backup is moved back.
                    if (System.IO.File.Exists(userService.AvatarFilename))
                    {
                        System.IO.File.Delete(userService.AvatarFilename);
                    }
                    System.IO.File.Move(OldAvatar, userService.AvatarFilename);
                }
                Toast.MakeText(Activity, "De app kon je foto helaas niet verwerken. Probeer het opnieuw.", ToastLength.Short).Show();
            }
            finally
            {
                // After a restore, Move has already consumed the backup. After a success, the
                // backup is still present and is deleted here.
                if (!string.IsNullOrEmpty(OldAvatar) && System.IO.File.Exists(OldAvatar))
                {
                    System.IO.File.Delete(OldAvatar);
                }
                if (System.IO.File.Exists(CameraTempFile))
                {
                    System.IO.File.Delete(CameraTempFile);
                }
                ((MainActivity)Activity).IsLoading = false;
            }
        }

        /// <summary>
        /// Request code for the camera permission request. OnRequestPermissionsResult compares
        /// against it.
        /// </summary>
        const int CameraPermission = 611;

        /// <summary>
        /// Only the first grant result is read, since UpdateAvatar requests a single permission. A
        /// grant reruns UpdateAvatar, which now passes its permission check. A denial does nothing.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == CameraPermission && grantResults.Length > 0 && grantResults[0] == global::Android.Content.PM.Permission.Granted)
            {
                UpdateAvatar();
            }

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// On API 23 and later, a missing camera permission triggers a request and the method
        /// returns, and the flow resumes in OnRequestPermissionsResult. Otherwise the temp file is
        /// recreated empty and shared through the FileProvider authority PackageName +
        /// ".fileprovider". The camera app can then write the capture into it, which
        /// OnActivityResult picks up under TakePicture.
        /// </summary>
        private void UpdateAvatar()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M && Activity.CheckSelfPermission(Android.Manifest.Permission.Camera) != global::Android.Content.PM.Permission.Granted)
            {
                RequestPermissions(new[] { Android.Manifest.Permission.Camera }, CameraPermission);
                return;
            }

            // Deleting first discards any leftover image from an earlier attempt. The using block
            // closes the stream that File.Create opens.
            if (System.IO.File.Exists(CameraTempFile)) {
                System.IO.File.Delete(CameraTempFile);
            }
            using(System.IO.File.Create(CameraTempFile)) { };
            
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            // ResolveActivity returns null when no installed app handles image capture. In that
            // case the user gets a toast instead of the intent.
            if (intent.ResolveActivity(Activity.PackageManager) != null)
            {
                if (CameraTempFile != null) {
                    Android.Net.Uri uri = Android.Support.V4.Content.FileProvider.GetUriForFile(Activity, Activity.PackageName + ".fileprovider", new Java.IO.File(CameraTempFile));
                    intent.PutExtra(MediaStore.ExtraOutput, uri);
                }
                StartActivityForResult(intent, TakePicture);
            }
            else
            {
                Toast.MakeText(Activity, "Mijn Sportpaspoort kan de camera app helaas niet starten.", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Takes the avatar and assigns it to the ImageView
        /// </summary>
        /// <returns>The avatar.</returns>
        private async Task SetAvatar()
        {
            bool AvatarSet = false;
            if (userService.HasAvatar())
            {
                try
                {
                    await Bitmaps.SetImageViewBitmap(ciProfilePicture, userService.AvatarFilename);
                    AvatarSet = true;
                }
                catch (Exception ex)
                {
                    
                }
            }
            if (!AvatarSet)
            {
                ciProfilePicture.SetImageResource(Resource.Drawable.ProfielSilhouet);
            }
        }
    }
}
