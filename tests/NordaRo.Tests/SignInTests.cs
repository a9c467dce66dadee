/*
 * Server-free checks of two helpers used in sign-in and settings: the lowercase-hex MD5 behind the
 * check code and the Crypt round trip used for the stored Url setting.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using WPF_GF;
using Xunit;

namespace NordaRo.Tests
{
    public class SignInTests
    {
        [Fact]
        public void CheckCodeIsLowerHexMd5OfCheckCodeAndRand()
        {
            // The text has the same shape SignIn hashes. The expected value is .NET's MD5 over
            // UTF-8 in lowercase hex, so Public_Class.MD5 must match both the encoding and the
            // letter case.
            string rand = Public_Class.GetRandomString(10, true, true, true, false, "");
            string text = "platformCheckCode=YOUR_PLATFORM_CHECK_CODE&rand=" + rand;
            string expected = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
            Assert.Equal(10, rand.Length);
            Assert.Equal(expected, Public_Class.MD5(text));
            // Pins the MD5 digest of empty input.
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", Public_Class.MD5(""));
        }

        [Fact]
        public void SettingsRoundTripThroughCrypt()
        {
            // The stored form must differ from the input, be uppercase hex and decrypt back. A
            // null input to decrypt and an empty input to encrypt each give an empty string.
            string url = "http://127.0.0.1:5080";
            string stored = Crypt.GfEnCrypt("CRYPT_KEY_PLACEHOLDER", url);
            Assert.NotEqual(url, stored);
            Assert.Matches("^[0-9A-F]+$", stored);
            Assert.Equal(url, Crypt.GfDeCrypt("CRYPT_KEY_PLACEHOLDER", stored));
            Assert.Equal("", Crypt.GfDeCrypt("CRYPT_KEY_PLACEHOLDER", null));
            Assert.Equal("", Crypt.GfEnCrypt("CRYPT_KEY_PLACEHOLDER", ""));
            // An empty key falls back to the default key on both sides.
            Assert.Equal(url, Crypt.GfDeCrypt("", Crypt.GfEnCrypt("", url)));
        }
    }
}
