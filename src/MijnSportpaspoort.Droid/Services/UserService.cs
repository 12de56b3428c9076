/*
 * Manages the signed-in user's session: login, registration, profile updates, terms acceptance,
 * avatars on disk and logout. Server replies go through ProcessUpdate or ProcessRegisteredUser,
 * which store any returned club and user in the local repositories. Login then refreshes RPE or
 * stress data according to the user type. Avatars live under the platform storage folder, the
 * user's own as avatar.jpg and other users' as avatars/{id}.jpg, and Logout removes both before
 * clearing every table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MijnSportpaspoort.Exceptions;
using MijnSportpaspoort.Helpers;
using MijnSportpaspoort.Interfaces.ApiEndpoints;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Services
{
    public class UserService : IUserService
    {
        readonly IUserRepository Repository;
        readonly IClubRepository ClubRepository;
        readonly IStoreService StoreService;
        readonly ITrainingDaysRepository TrainingDaysRepository;
        readonly IRpeService RpeService;

        readonly IUserData UserDataEndpoint;
        readonly IUser UserEndpoint;

        /// <summary>
        /// Path of the signed-in user's own avatar; a new Platform is created on each read.
        /// </summary>
        public string AvatarFilename => Path.Combine(new Platform().StorageFolder, "avatar.jpg");

        public UserService(IUserRepository repository, IClubRepository clubRepository, IUser userEndpoint, IStoreService storeService, IUserData userData, ITrainingDaysRepository trainingDaysRepository, Interfaces.Services.IRpeService rpeService)
        {
            Repository = repository;
            ClubRepository = clubRepository;
            UserEndpoint = userEndpoint;
            StoreService = storeService;
            UserDataEndpoint = userData;
            TrainingDaysRepository = trainingDaysRepository;
            RpeService = rpeService;
        }

        public async Task Logout()
        {
            // Files are removed first, then the database is emptied through StoreService.Clear.
            RemoveAvatarFromDisk();
            await StoreService.Clear();
        }

		public async Task RefreshData()
		{
            var response = await UserDataEndpoint.GetUserData();
            await ProcessUpdate(response);
		}

        async Task<User> ProcessUpdate(Api.Endpoints.CustomResponses.UserUpdateResponse response)
        {
			// Loaded first so its token survives, because the update reply carries no token of its
			// own.
			var User = await CurrentUser();

			if (response.Club != null)
			{
				// The club and its children are replaced before the user record, and the returned
				// teams' stored training days are then deleted.
				await ClubRepository.InsertOrReplaceWithChildren(new List<Club> { response.Club });

                if(response.Club.Teams != null)
                {
                    await TrainingDaysRepository.DeleteFromTeams(response.Club.Teams);
                }
			}

			if (response.User != null)
			{
				// We get no token back, just keep our current token
				response.User.Token = User.Token;
				await Repository.InsertOrReplaceWithChildren(new List<Interfaces.IModel> { response.User });
			}
			else{
                await Repository.InsertOrReplaceWithChildren(new List<Interfaces.IModel> { response.User });
			}

			// Falls back to the previously stored user when the reply had none.
			return response.User ?? User;
		}

		public async Task<User> UpdateUser(User user, string password, Team team, User trainer)
        {
            var response = await UserDataEndpoint.Update(user, password, team, trainer);
            return await ProcessUpdate(response);
        }

        public async Task<User> UpdateUser(User user, string password, Team team, List<TrainingDay> trainingDays)
        {
            var response = await UserDataEndpoint.Update(user, password, team, trainingDays);
            return await ProcessUpdate(response);
        }

		public async Task<User> Login(string username, string password)
        {
            try
            {
                var response = await UserEndpoint.Login(username, password);

                // A missing reply or user becomes an exception, which reaches the caller like any
                // endpoint error.
                if (response == null || response.User == null)
                    throw new Exception("User is null");

                if (response.Club != null)
                {
                    await ClubRepository.InsertOrReplaceWithChildren(new List<Club> { response.Club });
                }

                await Repository.InsertOrReplaceWithChildren(new List<Interfaces.IModel> { response.User });

                // Only the exact string "trainer" selects the team stress refresh. Every other
                // type gets the personal RPE data followed by the player stress data. Both paths
                // run only after the user is stored.
                if (response.User.Type == "trainer")
                {
                    await RpeService.RefreshTeamStressData();
                }
                else
                {
                    await RpeService.RefreshData();
                    await RpeService.RefreshPlayerStressData();
                }

                return response.User;
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        public async Task<User> CurrentUser()
        {
            return await Repository.CurrentUser();
        }

        public async Task<bool> ForgotPassword(string username)
        {
            try
            {
                // Any failure, network or otherwise, reads as false.
                return await UserEndpoint.ForgotPassword(username);
            }
            catch(Exception)
            {
                return false;
            }
        }

        public async Task<User> Register(User user, string password, Team team, User trainer)
        {
            try
            {
                var register = await UserEndpoint.Register(user, password, team, trainer);
                return await ProcessRegisteredUser(register);
            }
            catch (UserAlreadyExists e)
            {
                // UserAlreadyExists is passed on so callers can tell it apart. Every other failure
                // returns null, as does a reply without a user.
                throw e;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<User> Register(User user, string password, Team team, List<TrainingDay> trainingDays)
        {
            try
            {
                var register = await UserEndpoint.Register(user, password, team, trainingDays);
                return await ProcessRegisteredUser(register);
            }
            catch (UserAlreadyExists e)
            {
                throw e;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private async Task<User> ProcessRegisteredUser(Api.Endpoints.CustomResponses.RegisterResponse register)
        {
            if (register == null || register.User == null)
                return null;

            if (register.Club != null)
            {
                await ClubRepository.InsertOrReplaceWithChildren(new List<Club> { register.Club });
            }

            // Uses plain Insert rather than the cascading insert used after login.
            await Repository.Insert(register.User);

            return register.User;
        }

        public bool HasAvatar()
        {
            return File.Exists(AvatarFilename);
        }

        public async Task<bool> UploadAvatar()
        {
            // Throws when no own avatar file exists, so callers should check HasAvatar first or
            // expect the exception.
            if (!HasAvatar())
                throw new Exception("There is nothing to upload");

            // The whole file is read into memory and sent as one byte array.
            return await UserDataEndpoint.UploadAvatar(File.ReadAllBytes(AvatarFilename));
        }

        public async Task<bool> DownloadAvatar()
        {
            // Clears the user's own avatar and every cached user avatar before downloading. An
            // empty reply therefore leaves no avatar on disk and returns false.
            RemoveAvatarFromDisk();

            var data = await UserDataEndpoint.GetAvatar();

            if(data == null || data.Length == 0)
            {
                return false;
            }

            // FileMode.Create creates the file or overwrites an existing one.
            using (FileStream file = new FileStream(AvatarFilename, FileMode.Create))
            {
                 await file.WriteAsync(data, 0, data.Length);
            }

            return true;
        }

        public async Task<string> GetAvatarFromUser(int userID)
        {
            var filename = GetAvatarFilenameForUser(userID);
            // A cached file is returned without a request. Failed downloads are not remembered, so
            // each later call tries again.
            if (File.Exists(filename))
            {
                return filename;
            }

            // The download runs on the thread pool, and the caller still awaits its result.
            var success = await Task.Run(async () => {
                return await DownloadAvatar(userID);
            });

            if (success)
                return filename;

            // An empty string signals that no avatar is available.
            return String.Empty;
        }

        private async Task<bool> DownloadAvatar(int userID)
        {
            try
            {
                var data = await UserDataEndpoint.GetAvatar(userID);

                // A body whose first byte is '{' is treated as not an image, and nothing is saved.
                if (data == null || data.Length == 0 || data[0] == '{' )
                {
                    return false;
                }

                var path = GetAvatarStorageFolder();
                // The avatars folder is created on first use.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                
                var avatarFilename = GetAvatarFilenameForUser(userID);
                
                using (FileStream file = new FileStream(avatarFilename, FileMode.Create))
                {
                    await file.WriteAsync(data, 0, data.Length);
                }
                return true;
            }
            catch(Exception)
            {
                // Any failure, including file errors, reports false instead of throwing.
                return false;
            }
        }

        /// <summary>
        /// Returns the avatars content folder
        /// </summary>
        /// <value>The avatar path.</value>
        public string GetAvatarStorageFolder()
        {
            return Path.Combine(new Platform().StorageFolder, "avatars/");
        }

        public string GetAvatarFilenameForUser(int userID)
        {
            // The folder path already ends in '/', so the id is appended by concatenation, and
            // Path.Combine with a single element returns it unchanged. For id 42 this gives the
            // storage folder followed by avatars/42.jpg.
            return Path.Combine(new string[] { GetAvatarStorageFolder() + userID.ToString() + ".jpg" });
        }

        public void RemoveAvatarFromDisk()
        {
            if (HasAvatar())
            {
                File.Delete(AvatarFilename);
            }

            var path = GetAvatarStorageFolder();

            // Nothing more to remove when no user avatar was ever cached.
            if (!Directory.Exists(path))
            {
                return;
            }

            // Also from users
            string[] files = Directory.GetFiles(path, "*.jpg", SearchOption.TopDirectoryOnly);
            // Only top-level .jpg files are deleted; the folder itself stays.
            foreach (var file in files)
            {
                File.Delete(file);
            }
        }

        public async Task<bool> UpdateConditions(bool condition)
        {
            // Only acceptance goes to the server; passing false throws before any request is made.
            if (condition == false)
                throw new Exception("U dient de voorwaarden te accepteren");

            var res = await UserDataEndpoint.UpdateConditions(condition);
            // The local user changes only after the server confirms, so a failed request leaves
            // the stored flag as it was.
            if(res){
                // Update local data
                var user = await CurrentUser();
                user.Conditions = condition;
                await Repository.Insert(user);
            }
            return res;
        }
    }
}
