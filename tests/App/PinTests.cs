/*
 * Drives the PIN screen on a fresh device: after a login with code 7, each Start brings the app up
 * on PINActivity, where the first code typed is kept and later codes are compared with it. Start
 * empties the app's process-wide statics, so each restart acts like a new process on the same data
 * folder.
 */
using System;
using Xunit;

namespace Melsalor.Tests.App
{
    /// <summary>
    /// A2: the first code entered after a restart becomes the PIN; later a wrong one is refused and the right one lets in.
    /// </summary>
    public class PinTests : IDisposable
    {
        /// <summary>
        /// A plain AppDevice with no user and no preset PIN, unlike the one from
        /// AppProcess.SignedIn.
        /// </summary>
        readonly AppDevice phone = new AppDevice();

        public void Dispose() { phone.Dispose(); }

        [Fact]
        public void TheFirstCodeBecomesThePinAndOnlyThePinLetsTheUserInLater()
        {
            phone.Run("type txtLoginCode 7", "tap btnLogin");

            phone.Start();
            Assert.Contains("(PINActivity)", phone.Screen);
            phone.Run("type passcode_input 4711");
            Assert.DoesNotContain("(PINActivity)", phone.Screen);

            phone.Start();
            phone.Run("type passcode_input 1111");
            // The screen is read once, so both checks look at the same dump taken after the wrong
            // code.
            string refused = phone.Screen;
            Assert.Contains("(PINActivity)", refused);
            Assert.Contains("Falscher Code", refused);
            phone.Run("type passcode_input 4711");
            // The right code after a refusal leads on to the to-do list.
            Assert.Contains("(Todo)", phone.Screen);
        }

        [Fact]
        public void AnotherPinServiceIsToldTheResultOfTheCodeEnteredForIt()
        {
            phone.Run("type txtLoginCode 7", "tap btnLogin");
            phone.Start();
            phone.Run("type passcode_input 4711");

            bool? told = null;
            // A second PinComponentService asks for the PIN; its callback records the result it is
            // given and returns true, and the code typed next answers this request.
            new global::Melsalor.Services.PinComponentService(phone.Device.Context).ValidatePin(phone.Device.TopActivity, permitted => { told = permitted; return true; });
            phone.Run("type passcode_input 4711");
            Assert.True(told);
        }
    }
}
