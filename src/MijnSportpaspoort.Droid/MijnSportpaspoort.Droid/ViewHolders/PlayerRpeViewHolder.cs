/*
 * Caches the avatar, name and role views of a player row once per holder, so binding code can fill
 * them without repeated lookups. CurrentUser is a public field that is not set here.
 */
using Android.Views;
using Android.Widget;
using MijnSportpaspoort.Helpers;
using Android.Support.V7.Widget;

namespace MijnSportpaspoort.Droid.ViewHolders
{
    public class PlayerRpeViewHolder : RecyclerView.ViewHolder
    {
        public ImageView playerAvatar;
        public TextView playerName;
        public TextView playerRole;

        public Store.Models.User CurrentUser;

        public PlayerRpeViewHolder(View itemView) : base(itemView)
        {
            playerAvatar = itemView.FindViewById<ImageView>(Resource.Id.ivAvatar);
            playerName = itemView.FindViewById<TextView>(Resource.Id.tvPlayerName);
            playerRole = itemView.FindViewById<TextView>(Resource.Id.tvPlayerRole);
        }
    }
}
