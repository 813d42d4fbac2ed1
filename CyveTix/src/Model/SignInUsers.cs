/*
 * What the platform's Google and Apple sign-in hand to LoginViewModel.
 */
namespace CyveTix.Model
{
    /// <summary>
    /// Three plain text properties with no checks; any may be null if left unset.
    /// </summary>
    public class GoogleUser
    {
        public string Id { get; set; }

        public string Email { get; set; }

        public string FullName { get; set; }
    }

    /// <summary>
    /// Adds token and code text to the identity; none of it is checked or parsed here.
    /// </summary>
    public class AppleUser
    {
        public string UserIdentifier { get; set; }

        public string Email { get; set; }

        public string FullName { get; set; }

        public string IdentityToken { get; set; }

        public string IdentityTokenOld { get; set; }

        public string AuthorizationCode { get; set; }

        public string AppleAppAudience { get; set; }
    }
}
