// Stand-in for the csBCrypt library, which no registry here serves: the one member the profile
// code calls, handing the work on to the NuGet package BCrypt.Net-Next.
extern alias bcryptnet;

namespace csBCrypt
{
    public static class BCrypt
    {
        /// <summary>True when the clear text matches the bcrypt hash.</summary>
        public static bool VerifyPlaintext(string plaintext, string hash)
        {
            return bcryptnet::BCrypt.Net.BCrypt.Verify(plaintext, hash);
        }
    }
}
