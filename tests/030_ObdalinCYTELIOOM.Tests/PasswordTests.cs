/*
 * Tests the User password API against a data provider that records every saved object and each
 * switch of the default session. Each test builds a user with a known login and licence code and
 * calls SetPassword, ResetPassword or ChangePassword. It then recomputes the expected hash with
 * Hex and compares it with User.Password. Failing calls are checked for their exact exception
 * message, and for leaving nothing saved and the session untouched.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Obdalin.CYTELIO.OM.Global;
using Xunit;

namespace Obdalin.CYTELIO.OM.Tests
{
    /// <summary>
    /// User passwords are stored as SHA1(licence code + upper-case password + login), upper-case hex.
    /// </summary>
    public class PasswordTests
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so Install runs before each test,
        /// ahead of any assertion that reads Saved or DefaultSessionSwitches.
        /// </summary>
        private readonly FakeDataProvider _provider = FakeDataProvider.Install();

        /// <summary>
        /// Hashes the UTF-8 bytes of the text and joins the bytes as two upper-case hex digits
        /// each, so SHA1's 20 bytes give 40 characters and MD5's 16 bytes give 32.
        /// </summary>
        private static string Hex(HashAlgorithm algorithm, string text)
        {
            return string.Concat(algorithm.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("X2")));
        }

        private static User NewUser()
        {
            // The licence code and the login are the two parts that wrap the password in every
            // expected hash below.
            return new User { Login = "jdoe", Licence = new Licence { Code = "L042" } };
        }

        [Fact]
        public void SetPassword_stores_the_salted_hash_and_saves_in_the_default_session()
        {
            var user = NewUser();

            user.SetPassword("Secret1", "Secret1");

            // The expected input is the licence code, then the upper-cased password, then the
            // login, giving "L042SECRET1jdoe".
            Assert.Equal(Hex(SHA1.Create(), "L042" + "SECRET1" + "jdoe"), user.Password);
            Assert.Same(user, _provider.Saved.Single());
            // Exactly one save happens, with the default session switched on before it and off
            // after it.
            Assert.Equal(new[] { true, false }, _provider.DefaultSessionSwitches);
        }

        [Fact]
        public void ResetPassword_hashes_the_MD5_of_the_new_password()
        {
            var user = NewUser();

            // ResetPassword uses the MD5 hex of the password as typed, not upper-cased, in place
            // of the password part.
            user.ResetPassword("Secret1");

            string md5 = Hex(MD5.Create(), "Secret1");
            Assert.Equal(Hex(SHA1.Create(), "L042" + md5 + "jdoe"), user.Password);
            // Unlike SetPassword, a reset is not saved.
            Assert.Empty(_provider.Saved);
        }

        [Fact]
        public void Without_a_licence_the_hash_has_no_licence_code()
        {
            var user = new User { Login = "jdoe" };
            user.SetPassword("pw", "pw");
            // With no Licence set, the hash input starts directly with the upper-cased password.
            Assert.Equal(Hex(SHA1.Create(), "PW" + "jdoe"), user.Password);
        }

        [Fact]
        public void ChangePassword_accepts_the_old_password_in_any_case()
        {
            var user = NewUser();
            user.SetPassword("Secret1", "Secret1");

            // Succeeds because the old password is upper-cased before hashing, so "SECRET1" and
            // "Secret1" give the same hash.
            user.ChangePassword("SECRET1", "Other2");

            Assert.Equal(Hex(SHA1.Create(), "L042" + "OTHER2" + "jdoe"), user.Password);
            // One save comes from SetPassword and one from ChangePassword.
            Assert.Equal(2, _provider.Saved.Count);
        }

        [Fact]
        public void ChangePassword_refuses_a_wrong_old_password_and_keeps_the_hash()
        {
            var user = NewUser();
            user.SetPassword("Secret1", "Secret1");
            var stored = user.Password;

            // A mismatch throws a plain Exception, so Assert.Throws matches the exact type.
            var ex = Assert.Throws<Exception>(() => user.ChangePassword("wrong", "Other2"));

            Assert.Equal("Old password does not match", ex.Message);
            Assert.Equal(stored, user.Password);
            // Only the save from the initial SetPassword remains.
            Assert.Single(_provider.Saved);
        }

        [Theory]
        [InlineData("", "", "Password cannot be empty")]
        [InlineData("a", "b", "Confirmation password does not match")]
        public void SetPassword_refuses_an_empty_or_unconfirmed_password(string password, string confirm, string message)
        {
            var user = NewUser();
            // Both checks run before any hashing, saving or session switch.
            var ex = Assert.Throws<Exception>(() => user.SetPassword(password, confirm));
            Assert.Equal(message, ex.Message);
            Assert.Empty(_provider.Saved);
            Assert.Empty(_provider.DefaultSessionSwitches);
        }
    }
}
