/*
 * Starts the backend in process once for the whole "App" test collection and points the app at it,
 * so every test talks to a real API over loopback. The constructor gives the run a fresh temporary
 * config folder, binds the backend to port 0 and publishes its address before any test runs. Reset
 * then reloads backend data and clears the app's host, store and avatar before each test, and
 * Dispose stops the backend.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using Backend;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MijnSportpaspoort.Droid;
using MijnSportpaspoort.Interfaces.Services;
using Xunit;

namespace MijnSportpaspoort.Tests
{
    public class AppFixture : IDisposable
    {
        private readonly WebApplication Backend;

        public BackendData Data { get; }

        public AppFixture()
        {
            var folder = Path.Combine(Path.GetTempPath(), "sportpaspoort-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            Backend = Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            Backend.Start();
            // Port 0 is only turned into a real port once Start has bound it, so the URL is read
            // after Start.
            Environment.SetEnvironmentVariable("MIJNSPORTPASPOORT_API", Backend.Urls.First() + "/api/");
            Data = Backend.Services.GetRequiredService<BackendData>();
        }

        public async Task Reset()
        {
            AndroidHost.Reset();
            Data.Load();
            await DI.Container.GetInstance<IStoreService>().Clear();
            DI.Container.GetInstance<IUserService>().RemoveAvatarFromDisk();
        }

        public void Dispose()
        {
            Backend.StopAsync().Wait();
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
