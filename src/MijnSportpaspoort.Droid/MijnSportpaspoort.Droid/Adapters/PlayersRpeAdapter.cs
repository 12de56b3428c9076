/*
 * A RecyclerView adapter that shows one row per user, with their name and their latest EMI score.
 * Clicks are passed to the supplied handler along with the user that the row currently shows.
 * Avatars load asynchronously after binding, and a result is dropped if the row has since been
 * rebound to a different user.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using MijnSportpaspoort.Droid.Helpers;
using MijnSportpaspoort.Droid.ViewHolders;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Droid.Adapters
{
    /// <summary>
    /// The trainer's players with their last training's EMI score.
    /// </summary>
    class PlayersRpeAdapter : RecyclerView.Adapter
    {
        private readonly List<User> users;
        private readonly EventHandler<User> click;
        /// <summary>
        /// Resolved from the container when the adapter is constructed, not injected.
        /// </summary>
        private readonly IUserService userService = DI.Container.GetInstance<IUserService>();

        public PlayersRpeAdapter(List<User> users, EventHandler<User> click)
        {
            this.users = users;
            this.click = click;
        }

        public override int ItemCount => users.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.li_player_rpe, parent, false);
            PlayerRpeViewHolder vh = new PlayerRpeViewHolder(itemView);
            // Attached once per view holder. It reads vh.CurrentUser at click time, so after
            // recycling it reports whichever user the row shows then.
            itemView.Click += (sender, e) => click(this, vh.CurrentUser);
            return vh;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            PlayerRpeViewHolder vh = holder as PlayerRpeViewHolder;
            User user = users[position];

            vh.CurrentUser = user;
            vh.playerName.Text = user.Fullname;
            // A null LastTraining shows "GEEN SCORE". Otherwise the text has the form "EMI " +
            // score, then the date as dd-MM-yyyy.
            vh.playerRole.Text = user.LastTraining == null ? "GEEN SCORE" :
                $"EMI {user.LastTraining.Score} - {user.LastTraining.Date:dd-MM-yyyy}";
            // Resets to the silhouette first, so a recycled row does not keep the previous user's
            // avatar while the new one loads.
            vh.playerAvatar.SetImageResource(Resource.Drawable.ProfielSilhouet);
            SetAvatar(vh, user);
        }

        /// <summary>
        /// Runs without being awaited; OnBindViewHolder returns before the avatar arrives.
        /// </summary>
        private async void SetAvatar(PlayerRpeViewHolder vh, User user)
        {
            string filename = await userService.GetAvatarFromUser(user.ID);
            // While the filename was being fetched, the holder may have been rebound to another
            // user. The reference check stops that user's row from getting this avatar.
            if (!string.IsNullOrEmpty(filename) && vh.CurrentUser == user)
            {
                await Bitmaps.SetImageViewBitmap(vh.playerAvatar, filename);
            }
        }
    }
}
