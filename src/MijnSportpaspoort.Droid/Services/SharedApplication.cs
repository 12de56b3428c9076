/*
 * Abstract base whose subclasses supply how notifications get registered, asynchronously.
 */
using System.Threading.Tasks;

namespace MijnSportpaspoort.Services
{
    public abstract class SharedApplication
    {
        public abstract Task RegisterNotifications();
    }
}
