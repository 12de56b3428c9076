/*
 * Sends injury reports and injury endings to the server and keeps each returned Injury in the
 * local store. Reporting lets exceptions reach the caller, while ending an injury turns any
 * failure into false.
 */
using System;
using MijnSportpaspoort.Interfaces.ApiEndpoints;
using MijnSportpaspoort.Interfaces.Repositories;
using MijnSportpaspoort.Interfaces.Services;
using MijnSportpaspoort.Store.Models;
using System.Threading.Tasks;

namespace MijnSportpaspoort.Services
{
    public class InjuryService : IInjuryService
    {
        IInjury InjuryEndpoint;
        IInjuryRepository InjuryRepository;
        IUserService UserService;

        public InjuryService(IInjury injuryEndpoint, IInjuryRepository injuryRepository, IUserService userService)
        {
            InjuryEndpoint = injuryEndpoint;
            InjuryRepository = injuryRepository;
            UserService = userService;
        }

		public async Task<Injury> ReportInjury(bool canPlay)
		{
            // No description is sent as an empty string rather than null.
            return await ReportInjury(canPlay, String.Empty);
		}

        public async Task<Injury> ReportInjury(bool canPlay, string description)
        {
            var Injury = await InjuryEndpoint.ReportInjury(canPlay, description);
            await InjuryRepository.Insert(Injury);
            return Injury;
        }

        public async Task<bool> EndInjury()
        {
            try
            {
                Injury Injury = await InjuryEndpoint.EndInjury();
                await InjuryRepository.Insert(Injury);
                // True only when the server's record carries an end date; a record that is still
                // open counts as not ended.
                return Injury.End.HasValue;
            }
            catch(Exception)
            {
                return false;
            }
        }
    }
}
