/*
 * Android screen that either registers a new account or edits the signed-in user's account, as a
 * player or as a trainer. OnCreate binds the views and wires their handlers. When the intent's
 * EditUser flag is set, it loads the current user through Load, which fills the fields and
 * resolves the user's team, club, trainer and training days. Club, team and trainer are picked in
 * that order from list dialogs, and picking a higher level clears lower picks that no longer
 * match. Submit validates according to the selected page, builds a User from the fields and
 * selections, and passes it to Register or UpdateUser, with the trainer for players or the
 * training-day list for trainers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using MijnSportpaspoort.Droid.Adapters;
using MijnSportpaspoort.Droid.Helpers;
using MijnSportpaspoort.Droid.Interfaces;
using MijnSportpaspoort.Droid.Views.Dialogs;
using MijnSportpaspoort.Exceptions;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Store.Models;
using Android.App;
using MijnSportpaspoort.Api;
using MijnSportpaspoort.Helpers;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace MijnSportpaspoort.Droid.Views.EditAccount
{
    /// <summary>
    /// Locked to portrait, and the soft keyboard starts hidden.
    /// </summary>
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class EditAccountActivity : BaseActivity
    {
        /// <summary>
        /// Intent extra key. When the boolean extra is true, OnCreate loads the current user into
        /// the form; otherwise the form starts blank for a new registration.
        /// </summary>
        public static readonly string EditUser = "edit";

        /// <summary>
        /// Backing field for FysioAsContact, so the "yes" option starts highlighted.
        /// </summary>
        private bool fysioAsContact = true;
        /// <summary>
        /// Starting date for the birth date picker on a new account. The label text is only written
        /// when the BirthDate setter runs, which happens in Load or after a pick.
        /// </summary>
        private DateTime birthDate = new DateTime(1980, 1, 1);

        /// <summary>
        /// All six dependencies are resolved from the static DI container in the constructor.
        /// </summary>
        private readonly IUserService userService;
        private readonly IUserRepository userRepository;
        private readonly IClubService clubService;
        private readonly ITeamRepository teamRepository;
        private readonly ITrainingDaysRepository trainingDaysRepository;
        private readonly IClubRepository clubRepository;

        /// <summary>
        /// Club and team adapters are rebuilt each time their list dialog opens. The selection
        /// callbacks read from these fields.
        /// </summary>
        private GenericAdapter<Club> clubAdapter;
        private GenericAdapter<Team> teamAdapter;
        private TrainingDayAdapter trainingDayAdapter;

        private LinearLayout llUserType;

        private EditText tvPassword;

        private TextView tvTrainerLabel;
        private TextView tvPlayerLabel;
        private TextView tvClubs;
        private ImageView ivClubs;
        private TextView tvTeams;
        private ImageView ivTeams;
        private TextView tvTrainers;
        private ImageView ivTrainers;
        private TextView tvBirthDate;
        private FrameLayout flTrainers;

        private AppCompatTextView tvYourFysio;
        private LinearLayout llYesNoContact;
        private LinearLayout llTrainingDaysContainer;
        private TextView tvFysioContactYes;
        private TextView tvFysioContactNo;

        private Button btnSubmit;
        private ImageView ivAddTraining;
        private ListView lvTrainingdays;
        private EditText tvTelephone;

        private TextView txtHeader;
        private AccountPage accountPage;
        /// <summary>
        /// Current selections form a chain of club, team and trainer. Submit reads currentTeam and
        /// currentTrainer, and the click handlers clear lower levels when a higher one changes.
        /// </summary>
        private Club currentClub;
        private Team currentTeam;
        private User currentTrainer;
        /// <summary>
        /// Set by Load in edit mode and by a successful Register. Editing depends on it.
        /// </summary>
        private User currentUser;
        private TextView conditionsText;
        private Switch conditionsSwitch;

        /// <summary>
        /// Setting the page also restyles the two labels and shows or hides the player-only and
        /// trainer-only sections.
        /// </summary>
        public AccountPage AccountPage
        {
            get => accountPage;
            set
            {
                accountPage = value;
                SwitchCurrentAccountPage(value);
            }
        }

        /// <summary>
        /// Setting the value also recolours the yes/no options. Submit sends it as NotifyPhysio.
        /// </summary>
        public bool FysioAsContact
        {
            get => fysioAsContact;
            set
            {
                fysioAsContact = value;
                switchFysioAsContact(value);
            }
        }

        /// <summary>
        /// True only for a loaded user with a positive ID. A null user or ID 0 counts as
        /// registration, and the same rule decides whether OnBackPressed returns to the login
        /// screen.
        /// </summary>
        private bool Editing => currentUser != null && currentUser.ID > 0;

        public EditAccountActivity()
        {
            userService = DI.Container.GetInstance<IUserService>();
            clubRepository = DI.Container
                .GetInstance<IClubRepository>();
            clubService = DI.Container
                .GetInstance<IClubService>();
            teamRepository = DI.Container
                .GetInstance<ITeamRepository>();
            userRepository = DI.Container
                .GetInstance<IUserRepository>();
            trainingDaysRepository = DI.Container
                .GetInstance<ITrainingDaysRepository>();
        }

        /// <summary>
        /// async void: OnCreate returns to Android at the first await, and loading the user for
        /// editing finishes afterwards.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // Replaces the process VM policy with one built from an empty builder, so no VM checks
            // or penalties are configured.
            StrictMode.VmPolicy.Builder builder =
                new StrictMode.VmPolicy.Builder();
            StrictMode.SetVmPolicy(builder.Build());

            base.OnCreate(savedInstanceState);
            // BindFields must run after SetContentView, because FindViewById only finds views in
            // the inflated layout. The handlers below need the bound fields.
            SetContentView(Resource.Layout.activity_edit_account);
            BindFields();
            tvBirthDate.Click += BirthDate_Click;
            tvTrainerLabel.Click +=
                (b, e) => { AccountPage = AccountPage.Trainer; };
            tvPlayerLabel.Click +=
                (b, e) => { AccountPage = AccountPage.Player; };
            tvClubs.Click += Clubs_List_Click;
            ivClubs.Click += Clubs_List_Click;
            tvTeams.Click += Teams_List_Click;
            ivTeams.Click += Teams_List_Click;
            tvTrainers.Click += Trainers_List_Click;
            ivTrainers.Click += Trainers_List_Click;
            tvFysioContactNo.Click += (b, e) => { FysioAsContact = false; };
            tvFysioContactYes.Click += (b, e) => { FysioAsContact = true; };
            btnSubmit.Click += Submit_Click;
            ivAddTraining.Click += IvAddTrainingOnClick;
            conditionsText.Click += ConditionsText_Click;

            // Applies the initial look for the fields' starting values, because the property
            // setters have not run yet.
            SwitchCurrentAccountPage(accountPage);
            switchFysioAsContact(fysioAsContact);

            // The adapter starts empty. Its ListChanged event resizes the list view whenever its
            // contents change.
            trainingDayAdapter =
                new TrainingDayAdapter(this, new List<TrainingDay>());
            trainingDayAdapter.ListChanged += UpdateTrainingdaysListView;
            RunOnUiThread(() =>
            {
                lvTrainingdays.Adapter = trainingDayAdapter;
            });

            // Only edit mode loads data. Registration keeps the blank form.
            if (Intent != null && Intent.GetBooleanExtra(EditUser, false))
            {
                await EditCurrentUser();
            }
        }

        /// <summary>
        /// Reads the signed-in user from the repository and fills the form with it.
        /// </summary>
        private async Task EditCurrentUser()
        {
            User user = await userRepository.CurrentUser();
            await Load(user);
        }

        /// <summary>
        /// Opens the privacy URL in whatever app handles ACTION_VIEW for that URI.
        /// </summary>
        private void ConditionsText_Click(object sender, EventArgs e)
        {
            Android.Net.Uri uri = Android.Net.Uri.Parse(Client.PrivacyURL);
            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        /// <summary>
        /// During registration, going back returns to the login screen. When editing, the activity
        /// just closes.
        /// </summary>
        public override void OnBackPressed()
        {
            if (currentUser == null || currentUser.ID == 0)
                StartActivity(new Intent(this, typeof(LoginView)));
            Finish();
        }

        /// <summary>
        /// Copies the user's fields into the form. A missing birthday becomes today. In edit mode
        /// it also resolves team, club, trainer and training days, and hides the parts only needed
        /// for registration.
        /// </summary>
        private async Task Load(User user)
        {
            currentUser = user;
            BirthDate = user.Birthday.HasValue
                ? user.Birthday.Value
                : DateTime.Now;
            FirstName = user.Firstname;
            Surname = user.Lastname;
            Email = user.Email;
            Telephone = user.Telephone;
            FysioAsContact = user.NotifyPhysio;

            if (Editing)
            {
                txtHeader.Text = "ACCOUNT BEWERKEN";
                // Order matters: the club is looked up from the team, and SelectFirstTrainer and
                // LoadTrainingDaysFromTeam both read currentTeam.
                currentTeam = await teamRepository
                    .GetTeamFromUser(currentUser);
                currentClub = await clubRepository.GetClubFromTeam(currentTeam);
                await SelectFirstTrainer();
                tvClubs.Text = currentClub.Name;
                tvTeams.Text = currentTeam.Name;
                // async void, so not awaited. The training days may appear after Load has
                // finished.
                LoadTrainingDaysFromTeam();
                // Any Type other than "player" is shown as the trainer page.
                AccountPage = currentUser.Type == "player"
                    ? AccountPage.Player
                    : AccountPage.Trainer;
                llUserType.Visibility = ViewStates.Gone;
                // In edit mode the password fields are optional. validateCommonfields only checks
                // them when one is filled.
                tvPassword.Hint = "WIJZIG WACHTWOORD";
                btnSubmit.Text = "WIJZIGEN";
                conditionsText.Visibility = conditionsSwitch.Visibility =
                    ViewStates.Gone;
            }
        }

        /// <summary>
        /// Stamps the day with the current team's ID, which IvAddTrainingOnClick has already
        /// checked is set, then adds it and resizes the list.
        /// </summary>
        private void AddTrainingDay(TrainingDay day)
        {
            day.TeamID = currentTeam.ID;
            ((TrainingDayAdapter)lvTrainingdays.Adapter).Add(day);
            UpdateTrainingdaysListView();
        }

        /// <summary>
        /// Sets the list view's height explicitly so that all rows are laid out. The height is
        /// count × 2dp plus count × btnSize pixels, rounded up. Example: 3 days, density 2, btnSize
        /// 96px gives 12 + 288 = 300px.
        /// </summary>
        private void UpdateTrainingdaysListView()
        {
            RunOnUiThread(() =>
            {
                var value = TypedValue.ApplyDimension(
                    ComplexUnitType.Dip,
                    ((TrainingDayAdapter)lvTrainingdays.Adapter)
                    .Count * 2,
                    Resources.DisplayMetrics);
                value +=
                    Resources.GetDimensionPixelSize(Resource.Dimension.btnSize)
                    * ((TrainingDayAdapter)lvTrainingdays.Adapter).Count;
                lvTrainingdays.LayoutParameters.Height =
                    (int)Math.Ceiling(value);
                ((TrainingDayAdapter)lvTrainingdays.Adapter)
                    .NotifyDataSetChanged();
            });
        }

        /// <summary>
        /// async void with no team check beyond the early return. It replaces the adapter's list on
        /// the UI thread first, so the resize that follows uses the new count.
        /// </summary>
        private async void LoadTrainingDaysFromTeam()
        {
            if (currentTeam == null)
                return;
            var trainingDays =
                await trainingDaysRepository.GetDaysFromTeam(currentTeam);
            RunOnUiThread(() =>
            {
                ((TrainingDayAdapter)lvTrainingdays.Adapter)
                    .Update(trainingDays);
            });
            UpdateTrainingdaysListView();
        }

        /// <summary>
        /// Opens the add-training dialog. A team must be chosen first, because AddTrainingDay
        /// stamps its ID onto the new day.
        /// </summary>
        private void IvAddTrainingOnClick(object sender, EventArgs e)
        {
            Keyboard.Hide(this);

            if (currentTeam == null)
            {
                Toast.MakeText(this,
                    "Kies eerst een team",
                    ToastLength.Short).Show();
                return;
            }

            EditTrainingdayDialog dialog =
                EditTrainingdayDialog.NewInstance(0);
            // Days already in the list are passed as unusable, so the dialog cannot add a second
            // entry for the same day.
            dialog.NonUsableDays =
                ((TrainingDayAdapter)lvTrainingdays.Adapter)
                .List.Select(m => m.Day)
                .ToList();

            // Seven used days means every weekday already has an entry, so no dialog is shown.
            if (dialog.NonUsableDays.Count == 7)
            {
                AlertDialogHelper.ShowConfirmDialog(this, "Trainingsdagen",
                    "U heeft alle trainingsdagen al ingevuld",
                    DialogType.Info);
                return;
            }

            // Turns the dialog's day and times into a TrainingDay, deriving DayOfWeek from the
            // chosen day.
            dialog.TrainingDaySelected += (o, args) =>
                AddTrainingDay(new TrainingDay
                {
                    Begin = args.Begin,
                    Day = args.Day,
                    DayOfWeek = DateHelper.GetDayOfWeek(args.Day),
                    End = args.End
                });
            dialog.Show(SupportFragmentManager, "dialog");
        }

        private void BirthDate_Click(object sender, EventArgs e)
        {
            Keyboard.Hide(this);
            // Android's date picker counts months from 0, hence Month - 1 going in and Month + 1
            // coming out. Example: 15 March is passed as month 2, and a pick of month 2 becomes
            // March again.
            new DatePickerDialog(this, (o, args) => BirthDate =
                    new DateTime(args.Year, args.Month + 1,
                        args.DayOfMonth),
                BirthDate.Year, BirthDate.Month - 1, BirthDate.Day).Show();
        }

        private async void Submit_Click(object sender, EventArgs e)
        {
            Keyboard.Hide(this);
            // The page and edit state are captured before any await. Register assigns currentUser,
            // which would make Editing true by the time the final branch runs.
            var trainer = accountPage == AccountPage.Trainer;
            var editing = Editing;
            // Trims the email and writes it back to the field before validation, so the check and
            // the saved value both use the trimmed text.
            Email = Email.Trim();
            if (trainer && !validateTrainerFields())
                return;

            if (!trainer && !validatePlayerFields())
                return;

            // currentTeam is non-null here because validation rejects a missing team. Conditions
            // is always true: new accounts cannot pass validation without the switch checked, and
            // edit mode skips the check.
            var newUser = new User
            {
                Firstname = FirstName,
                Lastname = Surname,
                Email = Email,
                TeamID = currentTeam.ID,
                NotifyPhysio = FysioAsContact,
                Birthday = BirthDate,
                Telephone = Telephone,
                Type = AccountPage == AccountPage.Player ? "player" : "trainer",
                Conditions = true
            };
            // Shows the loading state for the service call. The finally block clears it on success
            // and on both error paths.
            IsLoading = true;
            try
            {
                if (Editing)
                {
                    // Players are saved with their chosen trainer and get their notifications
                    // reset. Trainers are saved with the adapter's current training-day list
                    // instead.
                    if (newUser.Type == "player")
                    {
                        await userService.UpdateUser(newUser, Password,
                            currentTeam,
                            currentTrainer);
                        await DI.Container
                            .GetInstance<INotificationService>()
                            .ResetNotifications(this);
                    }
                    else
                        await userService.UpdateUser(newUser, Password,
                            currentTeam,
                            ((TrainingDayAdapter)lvTrainingdays.Adapter).List);
                }
                else
                {
                    if (newUser.Type == "player")
                    {
                        // The returned user becomes currentUser. After this, Editing reports true.
                        currentUser = await userService.Register(newUser,
                            Password, currentTeam, currentTrainer);
                        await DI.Container
                            .GetInstance<INotificationService>()
                            .ResetNotifications(this);
                    }
                    else
                        currentUser = await userService.Register(newUser,
                            Password, currentTeam,
                            ((TrainingDayAdapter)lvTrainingdays.Adapter).List);
                }
            }
            catch (UserAlreadyExists)
            {
                // A duplicate email gets its own message. Any other exception shows a generic one.
                // Both return, so the success dialog and Finish do not run.
                AlertDialogHelper.ShowConfirmDialog(this, "E-mail adres bestaat al",
                    "Er bestaat al een gebruiker met dit e-mail adres. Gebruik de wachtwoord-vergeten functie als u uw wachtwoord bent vergeten.",
                    DialogType.Alert);
                return;
            }
            catch (Exception)
            {
                AlertDialogHelper.ShowConfirmDialog(this, "Er is iets mis gegaan",
                    "Er is een onbekende fout opgetreden tijdens het aanmaken van het account. Probeer het later nog eens.", DialogType.Alert);
                return;
            }
            finally
            {
                IsLoading = false;
            }

            // After registration, an info dialog opens and its confirm action goes to the login
            // screen. After an edit, the activity closes.
            if (!editing)
            {
                AlertDialogHelper.ShowConfirmDialog(this, "Account aangemaakt",
                    "U ontvangt binnenkort een link in uw e-mail waarmee u uw account kunt activeren.", DialogType.Info, () => StartActivity(typeof(LoginView)));
            }
            else
            {
                Finish();
            }
        }

        /// <summary>
        /// Caches the views used across handlers. The name, email and password fields are looked up
        /// on demand by their properties instead.
        /// </summary>
        private void BindFields()
        {
            tvPassword = FindViewById<EditText>(Resource.Id.etPassword);
            tvTrainerLabel = FindViewById<TextView>(Resource.Id.tvTrainer);
            tvPlayerLabel = FindViewById<TextView>(Resource.Id.tvPlayer);
            tvClubs = FindViewById<TextView>(Resource.Id.tvClubs);
            ivClubs = FindViewById<ImageView>(Resource.Id.ivClubs);
            tvTeams = FindViewById<TextView>(Resource.Id.tvTeams);
            ivTeams = FindViewById<ImageView>(Resource.Id.ivTeams);
            tvTrainers = FindViewById<TextView>(Resource.Id.tvTrainers);
            ivTrainers = FindViewById<ImageView>(Resource.Id.ivTrainers);
            tvBirthDate = FindViewById<TextView>(Resource.Id.tvBirthDate);
            flTrainers = FindViewById<FrameLayout>(Resource.Id.flTrainers);
            tvYourFysio =
                FindViewById<AppCompatTextView>(Resource.Id.tvYourFysio);
            llYesNoContact =
                FindViewById<LinearLayout>(Resource.Id.llYesNoContact);
            llTrainingDaysContainer =
                FindViewById<LinearLayout>(
                    Resource.Id.llTrainingDaysContainer);
            tvFysioContactYes =
                FindViewById<AppCompatTextView>(Resource.Id.tvFysioContactYes);
            tvFysioContactNo =
                FindViewById<AppCompatTextView>(Resource.Id.tvFysioContactNo);
            btnSubmit = FindViewById<Button>(Resource.Id.btnSubmit);
            ivAddTraining = FindViewById<ImageView>(Resource.Id.ivAddTraining);
            lvTrainingdays = FindViewById<ListView>(Resource.Id.lvTrainingdays);
            llUserType = FindViewById<LinearLayout>(Resource.Id.llUserType);
            tvTelephone = FindViewById<EditText>(Resource.Id.tvTelephone);
            txtHeader = FindViewById<TextView>(Resource.Id.txtHeader);
            conditionsText =
                FindViewById<TextView>(Resource.Id.conditionText);
            conditionsSwitch =
                FindViewById<Switch>(Resource.Id.conditionsSwitch);
        }

        private void SwitchCurrentAccountPage(AccountPage value)
        {
            // The selected page's label is red and the other is dark grey.
            tvTrainerLabel.SetTextColor(
                value == AccountPage.Trainer
                    ? ContextCompat.GetColorStateList(this, Resource.Color.red)
                    : ContextCompat.GetColorStateList(this,
                        Resource.Color.greydark));
            tvPlayerLabel.SetTextColor(value == AccountPage.Player
                ? ContextCompat.GetColorStateList(this,
                    Resource.Color.red)
                : ContextCompat.GetColorStateList(this,
                    Resource.Color.greydark));
            var trainer = value == AccountPage.Trainer;
            // The trainer page hides birth date, telephone, physio choice and trainer picker, and
            // shows the training-day section. The player page does the reverse.
            tvBirthDate.Visibility = tvTelephone.Visibility =
                tvYourFysio.Visibility =
                    llYesNoContact.Visibility = flTrainers.Visibility =
                        (trainer ? ViewStates.Gone : ViewStates.Visible);
            llTrainingDaysContainer.Visibility =
                trainer ? ViewStates.Visible : ViewStates.Gone;
        }

        private void switchFysioAsContact(bool value)
        {
            // Highlights whichever of yes/no matches the value in red, and the other in dark grey.
            tvFysioContactYes.SetTextColor(
                value
                    ? ContextCompat.GetColorStateList(this, Resource.Color.red)
                    : ContextCompat.GetColorStateList(this,
                        Resource.Color.greydark));
            tvFysioContactNo.SetTextColor(!value
                ? ContextCompat.GetColorStateList(this,
                    Resource.Color.red)
                : ContextCompat.GetColorStateList(this,
                    Resource.Color.greydark));
        }

        /// <summary>
        /// Fetches the club list on every click and shows it in a dialog. Choosing a club sets
        /// currentClub and its label.
        /// </summary>
        private async void Clubs_List_Click(object sender, EventArgs e)
        {
            Keyboard.Hide(this);

            IsLoading = true;

            var clubs = await clubService.FetchClubs();

            clubAdapter = new GenericAdapter<Club>(this, clubs);

            IsLoading = false;

            new AlertDialog.Builder(this)
                .SetTitle("CLUBS")
                .SetAdapter(clubAdapter, (o, args) =>
                {
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            IsLoading = true;
                            currentClub = clubAdapter[args.Which];
                            tvClubs.Text = currentClub.Name;

                            // If the team belongs to another club, the team and trainer selections
                            // and their labels are reset to placeholders, so Submit cannot send a
                            // team from the wrong club.
                            if (currentTeam != null && currentTeam.ClubID !=
                                currentClub.ID)
                            {
                                currentTeam = null;
                                currentTrainer =
                                    null;
                                tvTrainers.Text = "TRAINERS";
                                tvTeams.Text = "TEAMS";
                            }
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            IsLoading = false;
                        }
                    }
                    );
                })
                .Create()
                .Show();
        }

        /// <summary>
        /// Needs a club first. Loads that club's teams and shows them in a dialog.
        /// </summary>
        private async void Teams_List_Click(object sender, EventArgs e)
        {
            Keyboard.Hide(this);

            if (currentClub == null)
            {
                Toast.MakeText(this,
                    "Selecteer eerst een club",
                    ToastLength.Short).Show();
                return;
            }

            IsLoading = true;

            var teams = await teamRepository.GetTeamsFromClub(currentClub);

            teamAdapter = new GenericAdapter<Team>(this, teams);

            RunOnUiThread(() =>
            {
                IsLoading = false;

                if (teamAdapter != null)
                    new AlertDialog.Builder(this)
                        .SetTitle("TEAMS")
                        .SetAdapter(teamAdapter, (o, args) =>
                        {
                            try
                            {
                                IsLoading = true;
                                // Choosing a team reloads its training days and clears the trainer
                                // if the trainer's TeamID points elsewhere.
                                currentTeam = teamAdapter[args.Which];
                                tvTeams.Text = currentTeam.Name;
                                LoadTrainingDaysFromTeam();

                                if (currentTrainer != null && currentTrainer
                                    .TeamID != currentTeam.ID)
                                {
                                    currentTrainer = null;
                                    tvTrainers.Text = "TRAINERS";
                                }
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                IsLoading =
                                    false;
                            }
                        })
                        .Create()
                        .Show();
            });
        }

        /// <summary>
        /// Auto-selects a trainer only when the team has exactly one. With zero or several,
        /// currentTrainer stays as it was, and a player must pick one before validation passes.
        /// </summary>
        private async Task SelectFirstTrainer()
        {
            var trainers =
                await userRepository.GetTrainersFromTeam(
                    currentTeam);

            if (trainers.Count == 1)
            {
                currentTrainer = trainers.First();
                // This path labels the trainer with Fullname, while the trainer dialog uses
                // ToString().
                tvTrainers.Text = currentTrainer.Fullname;
            }
        }

        /// <summary>
        /// Needs a team first. Loads that team's trainers and lets the user pick one for a player
        /// account.
        /// </summary>
        private async void Trainers_List_Click(object sender, EventArgs e)
        {
            Keyboard.Hide(this);

            if (currentTeam == null)
            {
                Toast.MakeText(this,
                    "Selecteer eerst een team",
                    ToastLength.Short).Show();
                return;
            }

            IsLoading = true;

            var trainers =
                await userRepository.GetTrainersFromTeam(currentTeam);
            var trainerAdapter = new GenericAdapter<User>(this, trainers);

            RunOnUiThread(() =>
            {
                IsLoading = false;

                if (trainerAdapter != null)
                    new AlertDialog.Builder(this)
                        .SetTitle("TRAINERS")
                        .SetAdapter(trainerAdapter, (o, args) =>
                        {
                            try
                            {
                                IsLoading = true;
                                currentTrainer =
                                    trainerAdapter[args.Which];
                                tvTrainers.Text = currentTrainer.ToString();
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                IsLoading = false;
                            }
                        })
                        .Create()
                        .Show();
            });
        }

        #region Input fields

        /// <summary>
        /// The text properties look up their EditText on each access. Getters return an empty
        /// string when the view is not found, but setters do not check.
        /// </summary>
        private string FirstName
        {
            get
            {
                var editText = FindViewById<EditText>(Resource.Id.etFirstName);
                return editText != null ? editText.Text : string.Empty;
            }
            set => FindViewById<EditText>(Resource.Id.etFirstName)
                .Text = value;
        }

        private string Email
        {
            get
            {
                var editText = FindViewById<EditText>(Resource.Id.etEmail);
                return editText != null ? editText.Text : string.Empty;
            }
            set => FindViewById<EditText>(Resource.Id.etEmail).Text = value;
        }

        /// <summary>
        /// Uses the field cached by BindFields instead of a lookup.
        /// </summary>
        private string Telephone
        {
            get => tvTelephone.Text;
            set => tvTelephone.Text = value;
        }

        private string Surname
        {
            get
            {
                var editText = FindViewById<EditText>(Resource.Id.etSurname);
                return editText != null ? editText.Text : string.Empty;
            }
            set => FindViewById<EditText>(Resource.Id.etSurname).Text = value;
        }

        /// <summary>
        /// The setter also writes the label as dd-MM-yyyy. Example: 5 March 1990 shows as
        /// "05-03-1990".
        /// </summary>
        private DateTime BirthDate
        {
            get => birthDate;
            set
            {
                birthDate = value;
                FindViewById<TextView>(Resource.Id.tvBirthDate).Text =
                    birthDate.ToString("dd-MM-yyyy");
            }
        }

        private string Password
        {
            get
            {
                var editText = FindViewById<EditText>(Resource.Id.etPassword);
                return editText != null ? editText.Text : string.Empty;
            }
            set
            {
                FindViewById<EditText>(Resource.Id.etPassword).Text = value;
            }
        }

        private string PasswordRe
        {
            get
            {
                var editText =
                    FindViewById<EditText>(Resource.Id.etPasswordRe);
                return editText != null ? editText.Text : string.Empty;
            }
            set =>
                FindViewById<EditText>(Resource.Id.etPasswordRe).Text = value;
        }
        #endregion

        /// <summary>
        /// Checks run in order: first name, last name, email, password, club, team, and conditions.
        /// The first failure shows a toast and returns false.
        /// </summary>
        private bool validateCommonfields()
        {
            if (!validateEditText(FirstName, Validators.NotEmpty,
                "Voornaam niet ingevuld"))
                return false;

            if (!validateEditText(Surname, Validators.NotEmpty,
                "Achternaam niet ingevuld"))
                return false;

            if (!validateEditText(Email, Validators.Email,
                "E-mail niet ingevuld"))
                return false;

            // New accounts always need a valid, matching password. In edit mode both fields may
            // stay empty, in which case UpdateUser receives an empty Password.
            if (!Editing || Editing && (Password.Length > 0 ||
                                        PasswordRe.Length > 0))
            {
                if (!validateEditText(Password, Validators.Password,
                    "Wachtwoord minimaal 6 karakters"))
                    return false;

                if (Password != PasswordRe)
                {
                    Toast.MakeText(this,
                        "Wachtwoord bevestiging komt niet overeen",
                        ToastLength.Short).Show();
                    return false;
                }
            }

            if (currentClub == null)
            {
                Toast.MakeText(this, "Selecteer een club",
                    ToastLength.Short).Show();
                return false;
            }

            if (currentTeam == null)
            {
                Toast.MakeText(this, "Selecteer een team",
                    ToastLength.Short).Show();
                return false;
            }

            // The conditions switch is only required for new accounts, because Load hides it in
            // edit mode.
            if (!conditionsSwitch.Checked && !Editing)
            {
                Toast.MakeText(this, "U dient de voorwaarden te accepteren",
                    ToastLength.Short).Show();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Players must pass the common checks and also have a trainer selected.
        /// </summary>
        private bool validatePlayerFields()
        {
            if (!validateCommonfields())
                return false;
            if (currentTrainer == null)
            {
                Toast.MakeText(this,
                    "Selecteer een trainer",
                    ToastLength.Short).Show();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Trainers only need the common checks. An empty training-day list is accepted.
        /// </summary>
        private bool validateTrainerFields()
        {
            if (!validateCommonfields())
                return false;
            return true;
        }

        /// <summary>
        /// Runs the given predicate on the value. On failure it shows the message as a short toast
        /// and returns false.
        /// </summary>
        private bool validateEditText(string value, Func<string, bool> validation, string errorMessage)
        {
            if (!validation.Invoke(value))
            {
                Toast.MakeText(this,
                    errorMessage,
                    ToastLength.Short).Show();
                return false;
            }

            return true;
        }
    }
}
