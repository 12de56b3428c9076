#pragma warning disable 1591
// Hand-kept, in the style of the file Xamarin.Android generates.

namespace MijnSportpaspoort.Droid
{
    public partial class Resource
    {
        public partial class Color
        {
            public const int overlay = 0x7f020000;
            public const int black = 0x7f020001;
            public const int primaryYellowColor = 0x7f020002;
            public const int primaryTealColor = 0x7f020003;
            public const int red = 0x7f020004;
            public const int greydark = 0x7f020005;
        }

        public partial class Dimension
        {
            public const int btnSize = 0x7f020006;
        }

        public partial class Drawable
        {
            public const int BlueButtonActive = 0x7f020007;
            public const int GreenAdviceBox = 0x7f020008;
            public const int icon = 0x7f020009;
            public const int icon_default = 0x7f02000a;
            public const int ProfielSilhouet = 0x7f02000b;
            public const int RedAdviceBox = 0x7f02000c;
            public const int RedButtonActive = 0x7f02000d;
            public const int YellowAdviceBox = 0x7f02000e;
        }

        public partial class Id
        {
            public const int adviceLabel = 0x7f02000f;
            public const int btnAddInjury = 0x7f020010;
            public const int btnLogin = 0x7f020011;
            public const int btnReset = 0x7f020012;
            public const int btnRpeLog = 0x7f020013;
            public const int btnSubmit = 0x7f020014;
            public const int ciProfilePicture = 0x7f020015;
            public const int conditionsSwitch = 0x7f020016;
            public const int conditionText = 0x7f020017;
            public const int etDescription = 0x7f020018;
            public const int etEmail = 0x7f020019;
            public const int etFirstName = 0x7f02001a;
            public const int etMinutes = 0x7f02001b;
            public const int etPassword = 0x7f02001c;
            public const int etPasswordRe = 0x7f02001d;
            public const int etSurname = 0x7f02001e;
            public const int etUsername = 0x7f02001f;
            public const int flFragment = 0x7f020020;
            public const int flTrainers = 0x7f020021;
            public const int gvPlayerInfo = 0x7f020022;
            public const int gvTrainingDays = 0x7f020023;
            public const int ibRpeInfo = 0x7f020024;
            public const int imgAdviceBackground = 0x7f020025;
            public const int ivAddTraining = 0x7f020026;
            public const int ivAvatar = 0x7f020027;
            public const int ivBegin = 0x7f020028;
            public const int ivClubs = 0x7f020029;
            public const int ivDay = 0x7f02002a;
            public const int ivEnd = 0x7f02002b;
            public const int ivRemoveTraining = 0x7f02002c;
            public const int ivTeams = 0x7f02002d;
            public const int ivTrainers = 0x7f02002e;
            public const int llBargraph = 0x7f02002f;
            public const int llTrainingDaysContainer = 0x7f020030;
            public const int llUserType = 0x7f020031;
            public const int llYesNoContact = 0x7f020032;
            public const int lvTrainingdays = 0x7f020033;
            public const int mainLayout = 0x7f020034;
            public const int playerRpeRecyclerView = 0x7f020035;
            public const int rlAdvice = 0x7f020036;
            public const int rvRpeLog = 0x7f020037;
            public const int rvScores = 0x7f020038;
            public const int swCanPlay = 0x7f020039;
            public const int text1 = 0x7f02003a;
            public const int trainerlinearLayout = 0x7f02003b;
            public const int tvAboutRpe = 0x7f02003c;
            public const int tvBegin = 0x7f02003d;
            public const int tvBirthDate = 0x7f02003e;
            public const int tvClubs = 0x7f02003f;
            public const int tvCreateAccount = 0x7f020040;
            public const int tvDate = 0x7f020041;
            public const int tvDay = 0x7f020042;
            public const int tvDescription = 0x7f020043;
            public const int tvEmiLabel = 0x7f020044;
            public const int tvEnd = 0x7f020045;
            public const int tvForgottenPassword = 0x7f020046;
            public const int tvFysioContactNo = 0x7f020047;
            public const int tvFysioContactYes = 0x7f020048;
            public const int tvKey = 0x7f020049;
            public const int tvName = 0x7f02004a;
            public const int tvNoRpeData = 0x7f02004b;
            public const int tvPlayer = 0x7f02004c;
            public const int tvPlayerName = 0x7f02004d;
            public const int tvPlayerRole = 0x7f02004e;
            public const int tvRpeScore = 0x7f02004f;
            public const int tvScore = 0x7f020050;
            public const int tvSpelerHeader = 0x7f020051;
            public const int tvTeams = 0x7f020052;
            public const int tvTelephone = 0x7f020053;
            public const int tvTrainer = 0x7f020054;
            public const int tvTrainers = 0x7f020055;
            public const int tvTrainingDay = 0x7f020056;
            public const int tvTrainingTime = 0x7f020057;
            public const int tvTypeLabel = 0x7f020058;
            public const int tvUserName = 0x7f020059;
            public const int tvValue = 0x7f02005a;
            public const int tvYourFysio = 0x7f02005b;
            public const int txtHeader = 0x7f02005c;
            public const int vwColor = 0x7f02005d;
            public const int vwInjurySeperator = 0x7f02005e;
            public const int vwRpeLogSeperator = 0x7f02005f;
        }

        public partial class Layout
        {
            public const int activity_edit_account = 0x7f020060;
            public const int activity_forgot_password = 0x7f020061;
            public const int activity_login = 0x7f020062;
            public const int activity_main = 0x7f020063;
            public const int fragment_about_rpe = 0x7f020064;
            public const int fragment_add_injury = 0x7f020065;
            public const int fragment_player_scores = 0x7f020066;
            public const int fragment_rpe_log = 0x7f020067;
            public const int fragment_rpe_score = 0x7f020068;
            public const int li_info = 0x7f020069;
            public const int li_player_rpe = 0x7f02006a;
            public const int li_rpe_scores = 0x7f02006b;
            public const int li_training_day = 0x7f02006c;
            public const int li_training_trainingday = 0x7f02006d;
            public const int player_profile = 0x7f02006e;
            public const int spinner_item = 0x7f02006f;
            public const int v_edit_training = 0x7f020070;
        }
    }
}
