/*
 * Result of submitting an RPE score: the stored score, an optional RPE value and an advice flag.
 */
using MijnSportpaspoort.Store.Models;

namespace MijnSportpaspoort.Api.Endpoints.CustomResponses
{
    public class RPEResponse
    {
        public float? RPE { get; set; }

        public bool GiveAdvice { get; set; }

        public RpeScore Score { get; set; }
    }
}
