/*
 * Exercises the user service for a signed-in account: changing the password, uploading an avatar,
 * refreshing the user and resetting the password. Each test signs in first with SignIn.As. Success
 * paths use the async service through SignIn.Called, and refusals use the sync service and are
 * read with SignIn.Error.
 */
using System.IO;
using Android.Graphics;
using com.cyrodor.wallet.sdk;
using Newtonsoft.Json.Linq;
using Xunit;

namespace WalletTests
{
    public class UserTests
    {
        static UserServiceAndroid Users => UserServiceAndroid.GetInstance();

        static UserServiceAsyncAndroid Async => UserServiceAsyncAndroid.GetInstance();

        [Fact]
        public void ChangePassword_TakesTheOldOne()
        {
            SignIn.As("eve@example.test", "Autumn-2024");

            // A wrong current password is refused with 403 before the real change is made.
            Assert.Equal(403, SignIn.Error(Users.ChangePassword("eve@example.test", "wrong", "Spring-2025")));
            Assert.True((bool) SignIn.Data(SignIn.Called(cb => Async.ChangePassword("eve@example.test", "Autumn-2024", "Spring-2025", cb))));

            // After the change the old password no longer logs in, and the new one signs in as id
            // "2007".
            Assert.Equal(403, SignIn.Error(SignIn.Auth.Login("eve@example.test", "Autumn-2024")));
            Assert.Equal("2007", SignIn.As("eve@example.test", "Spring-2025"));
            // Changing a different account's password while signed in as this user gets 403.
            Assert.Equal(403, SignIn.Error(Users.ChangePassword("ann@example.test", "Spring-2024", "x")));
        }

        [Fact]
        public void UpdateAvatar_UploadsItAndTellsWhenItIsDownloaded()
        {
            var id = SignIn.As("ann@example.test", "Spring-2024");
            var path = Path.Combine(Wallet.Root, "avatar.png");
            // An 8x8 ARGB image compressed to PNG gives a real file, and the using block closes it
            // before the upload reads it.
            using (var file = File.Create(path))
                Bitmap.CreateBitmap(8, 8, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Png, 100, file);
            var downloaded = new Callback();
            Async.RegisterAvatarDownloadedEvent(downloaded);

            Assert.True((bool) SignIn.Data(SignIn.Called(cb => Async.UpdateAvatar(2001, path, cb))));

            // The downloaded event must report the signed-in id returned by SignIn.As.
            Assert.Equal(id, downloaded.Next());
            Async.UnRegisterAvatarDownloadedEvent();
            var avatar = (string) SignIn.Data(SignIn.Called(cb => Async.GetActiveUser(cb)))["AvatarPath"];
            // The bytes at the active user's AvatarPath must equal the uploaded file.
            Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(avatar));
            // An avatar for user 2004, not the signed-in 2001, is refused with 403.
            Assert.Equal(403, SignIn.Error(Users.UpdateAvatar(2004, path)));
        }

        [Fact]
        public void RefreshAll_GivesTheUserAsTheServerHasIt()
        {
            SignIn.As("ann@example.test", "Spring-2024");

            var user = SignIn.Data(SignIn.Called(cb => Async.RefreshAll("ann@example.test", cb)));

            Assert.Equal("2001", (string) user["Id"]);
            Assert.Equal("+15550101", (string) user["Phone"]);
        }

        [Fact]
        public void ResetPassword_MailsANewOneAndEndsTheSignIn()
        {
            SignIn.As("finn@example.test", "Finn-2024");

            Assert.True((bool) SignIn.Data(SignIn.Called(cb => Async.ResetPassword("finn@example.test", cb))));

            // After the reset, RefreshAll gets 403, which shows the sign-in has ended.
            Assert.Equal(403, SignIn.Error(Users.RefreshAll()));
            // The regex takes the hex digits after "password is " in the mail sent to the address,
            // and signing in with them yields id "2008".
            Assert.Equal("2008", SignIn.As("finn@example.test", SignIn.Sent("finn@example.test", "(?<=password is )[0-9a-f]+")));
            // An unknown address gives 404.
            Assert.Equal(404, SignIn.Error(Users.ResetPassword("nobody@example.test")));
        }
    }
}
