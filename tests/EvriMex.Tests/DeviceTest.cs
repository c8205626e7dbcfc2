// Drives the app through the device stand-in (stubs/Device), as a user would, against the web
// service replacement: each test boots the app in a data folder of its own.
using System;
using System.IO;
using Device;
using Xunit;

namespace EvriMex.Tests
{
    [Collection(ApiServer.Collection)]
    public abstract class DeviceTest : IDisposable
    {
        protected readonly string Data = Path.Combine(Path.GetTempPath(), "evrimex-test-" + Guid.NewGuid().ToString("N"));
        private Host _phone;

        /// <summary>Starts the app (again) in this test's data folder and waits for what is expected.</summary>
        protected string Boot(string expected)
        {
            _phone?.Dispose();
            _phone = new Host(Data);
            return Expect(expected);
        }

        /// <summary>Runs the command, then waits until the screen shows each expected text.</summary>
        protected string Do(string command, params string[] expected)
        {
            var screen = _phone.Run(command);
            Assert.False(screen.StartsWith("error:"), screen);
            return Expect(expected);
        }

        protected string Expect(params string[] expected)
        {
            var screen = _phone.WaitFor(s => Array.TrueForAll(expected, s.Contains));
            Assert.DoesNotContain("crash", screen);
            Assert.True(Array.TrueForAll(expected, screen.Contains), string.Join(", ", expected) + " not all in:\n" + screen);
            return screen;
        }

        public void Dispose()
        {
            _phone?.Dispose();
        }
    }
}
